// Stand-in for the Unity engine (UnityEngine.Transform): parent and children, local and world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		readonly List<Transform> mChildren = new List<Transform> ();
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;

		internal Transform () { }

		public Transform parent {
			get { return mParent; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform pParent, bool pWorldPositionStays)
		{
			if (pParent == mParent)
				return;
			Vector3 tPosition = position;
			Quaternion tRotation = rotation;
			Vector3 tScale = lossyScale;
			bool tWasActive = gameObject.activeInHierarchy;
			if (mParent != null)
				mParent.mChildren.Remove (this);
			else
				UnityHost.sRoots.Remove (gameObject);
			mParent = pParent;
			if (mParent != null)
				mParent.mChildren.Add (this);
			else if (!gameObject.mIsAsset)
				UnityHost.sRoots.Add (gameObject);
			if (pWorldPositionStays) {
				position = tPosition;
				rotation = tRotation;
				Vector3 tParentScale = mParent != null ? mParent.lossyScale : Vector3.one;
				mLocalScale = new Vector3 (tScale.x / tParentScale.x, tScale.y / tParentScale.y, tScale.z / tParentScale.z);
			}
			if (tWasActive != gameObject.activeInHierarchy)
				PropagateActive (!tWasActive);
		}

		internal void PropagateActive (bool pActive)
		{
			foreach (Component tComponent in gameObject.mComponents.ToArray ())
				if (pActive && tComponent is Animation tAnimation)
					tAnimation.AutoPlay ();
				else if (tComponent is MonoBehaviour tBehaviour) {
					if (pActive)
						tBehaviour.Wake ();
					else
						tBehaviour.Sleep ();
				}
			foreach (Transform tChild in Children ())
				if (tChild.gameObject.mActiveSelf)
					tChild.PropagateActive (pActive);
		}

		internal Transform[] Children () { return mChildren.ToArray (); }

		internal void DetachForDestroy ()
		{
			if (mParent != null)
				mParent.mChildren.Remove (this);
			mDestroyed = true;
		}

		/// <summary>
		/// Destroying a Transform does nothing in this stub, with no message. Unity refuses it and
		/// logs an error telling the caller to destroy the game object instead.
		/// </summary>
		internal override void DestroyNow () { }

		public Transform root { get { return mParent == null ? this : mParent.root; } }

		public IEnumerator GetEnumerator () { return Children ().GetEnumerator (); }

		/// <summary>
		/// Only the names of direct children are compared here, so a path such as "a/b" finds
		/// nothing in this stub. Unity's FindChild, like Find, follows such a path down the
		/// hierarchy.
		/// </summary>
		public Transform FindChild (string pName)
		{
			foreach (Transform tChild in mChildren)
				if (tChild.name == pName)
					return tChild;
			return null;
		}

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }

		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }

		public Vector3 localEulerAngles {
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler (value); }
		}

		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale (mParent.lossyScale, mLocalScale); } }

		public Quaternion rotation {
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse (mParent.rotation) * value; }
		}

		public Vector3 position {
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint (mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint (value); }
		}

		public Vector3 TransformPoint (Vector3 pPoint) { return position + rotation * Vector3.Scale (lossyScale, pPoint); }

		Vector3 InverseTransformPoint (Vector3 pPoint)
		{
			Vector3 tLocal = Quaternion.Inverse (rotation) * (pPoint - position);
			Vector3 tScale = lossyScale;
			return new Vector3 (tLocal.x / tScale.x, tLocal.y / tScale.y, tLocal.z / tScale.z);
		}

		public void Rotate (float pX, float pY, float pZ) { mLocalRotation = mLocalRotation * Quaternion.Euler (pX, pY, pZ); }

		public void Rotate (Vector3 pEulerAngles) { Rotate (pEulerAngles.x, pEulerAngles.y, pEulerAngles.z); }

		public void LookAt (Transform pTarget) { rotation = Quaternion.LookRotation (pTarget.position - position); }
	}
}
