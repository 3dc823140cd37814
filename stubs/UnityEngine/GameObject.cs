// Stand-in for the Unity engine (UnityEngine.GameObject): the object tree with names, tags,
// layers, active state and components; Find and FindWithTag over the live scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component> ();
		internal bool mActiveSelf = true;
		internal bool mIsAsset;       // a prefab template: never in the scene, gets no messages
		internal bool mHeld;          // a copy being built by Instantiate: no messages yet
		internal bool mKeepOnLoad;
		readonly Transform mTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string pName)
		{
			name = pName;
			mIsAsset = UnityHost.BuildingAsset;
			mTransform = new Transform ();
			mTransform.mGameObject = this;
			mComponents.Add (mTransform);
			if (!mIsAsset)
				UnityHost.sRoots.Add (this);
		}

		internal static GameObject CreateInactiveClone (GameObject pSource, Transform pParent)
		{
			var tGo = new GameObject (pSource.name) { tag = pSource.tag, layer = pSource.layer, mActiveSelf = pSource.mActiveSelf, mHeld = pParent == null };
			Transform tSource = pSource.transform;
			tGo.mTransform.mLocalPosition = tSource.mLocalPosition;
			tGo.mTransform.mLocalRotation = tSource.mLocalRotation;
			tGo.mTransform.mLocalScale = tSource.mLocalScale;
			if (pParent != null)
				tGo.mTransform.SetParent (pParent, false);
			return tGo;
		}

		internal void Activate ()
		{
			mHeld = false;
			if (activeInHierarchy)
				transform.PropagateActive (true);
		}

		public Transform transform { get { return mTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy {
			get {
				if (!mActiveSelf || mIsAsset || mHeld || mDestroyed)
					return false;
				Transform tParent = mTransform.parent;
				return tParent == null || tParent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool pValue)
		{
			if (pValue == mActiveSelf)
				return;
			bool tWasActive = activeInHierarchy;
			mActiveSelf = pValue;
			if (tWasActive != activeInHierarchy)
				mTransform.PropagateActive (!tWasActive);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type pType)
		{
			Component tComponent = AddComponentSilently (pType);
			if (activeInHierarchy && tComponent is MonoBehaviour tBehaviour)
				tBehaviour.Wake ();
			return tComponent;
		}

		internal Component AddComponentSilently (Type pType)
		{
			var tComponent = (Component)Activator.CreateInstance (pType, true);
			tComponent.mGameObject = this;
			mComponents.Add (tComponent);
			return tComponent;
		}

		public T GetComponent<T> ()
		{
			foreach (Component tComponent in mComponents)
				if (tComponent is T tFound)
					return tFound;
			return default(T);
		}

		public T[] GetComponents<T> () { return mComponents.FindAll (tComponent => tComponent is T).ConvertAll (tComponent => (T)(object)tComponent).ToArray (); }

		public T GetComponentInChildren<T> ()
		{
			T[] tFound = GetComponentsInChildren<T> (false);
			return tFound.Length > 0 ? tFound [0] : default(T);
		}

		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool pIncludeInactive)
		{
			var tList = new List<T> ();
			CollectInChildren (this, pIncludeInactive, tList);
			return tList.ToArray ();
		}

		static void CollectInChildren<T> (GameObject pGo, bool pIncludeInactive, List<T> pList)
		{
			if (!pIncludeInactive && !pGo.activeInHierarchy)
				return;
			foreach (Component tComponent in pGo.mComponents)
				if (tComponent is T tFound)
					pList.Add (tFound);
			foreach (Transform tChild in pGo.transform)
				CollectInChildren (tChild.gameObject, pIncludeInactive, pList);
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform tTrans = mTransform; tTrans != null; tTrans = tTrans.parent)
				if (tTrans.gameObject.activeInHierarchy) {
					T tFound = tTrans.gameObject.GetComponent<T> ();
					if (tFound != null)
						return tFound;
				}
			return default(T);
		}

		// Calls the method of that name, with the value or with none, on each behaviour here.
		public void SendMessage (string pMethodName, object pValue)
		{
			foreach (Component tComponent in mComponents.ToArray ())
				if (tComponent is MonoBehaviour tBehaviour)
					UnityHost.SendMessageWithValue (tBehaviour, pMethodName, pValue);
		}

		/// <summary>
		/// Only each object's own name is compared, so a path such as "Parent/Child", which Unity's
		/// Find follows down the hierarchy, matches nothing here unless an object is named exactly
		/// that.
		/// </summary>
		public static GameObject Find (string pName)
		{
			foreach (GameObject tGo in UnityHost.SceneObjects (false))
				if (tGo.name == pName)
					return tGo;
			return null;
		}

		/// <summary>
		/// A tag that no object here carries gives null, whereas Unity throws when the tag is not
		/// defined in the project and gives null only for a defined tag that no active object has.
		/// </summary>
		public static GameObject FindWithTag (string pTag)
		{
			foreach (GameObject tGo in UnityHost.SceneObjects (false))
				if (tGo.tag == pTag)
					return tGo;
			return null;
		}

		internal override void DestroyNow ()
		{
			if (mDestroyed)
				return;
			if (activeInHierarchy)
				mTransform.PropagateActive (false);
			mDestroyed = true;
			foreach (Transform tChild in mTransform.Children ())
				tChild.gameObject.DestroyNow ();
			foreach (Component tComponent in mComponents.ToArray ())
				tComponent.DestroyNow ();
			mTransform.DetachForDestroy ();
			UnityHost.sRoots.Remove (this);
		}
	}
}
