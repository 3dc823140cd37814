// Stand-in for the Unity engine (UnityEngine.Object): names, the "destroyed equals null" rule,
// Destroy at the end of the frame, and Instantiate of a prefab as a fresh copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		readonly int mId = ++sNextId;
		internal bool mDestroyed;

		public string name { get; set; }

		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		static bool IsNull (Object pObject) { return ReferenceEquals (pObject, null) || pObject.mDestroyed; }

		public static implicit operator bool (Object pObject) { return !IsNull (pObject); }

		public static bool operator == (Object pA, Object pB)
		{
			if (IsNull (pA) || IsNull (pB))
				return IsNull (pA) && IsNull (pB);
			return ReferenceEquals (pA, pB);
		}

		public static bool operator != (Object pA, Object pB) { return !(pA == pB); }

		public override bool Equals (object pOther) { return pOther is Object tOther ? this == tOther : pOther == null && IsNull (this); }

		public override int GetHashCode () { return mId; }

		// Unity destroys at the end of the current frame; the object stays usable until then.
		public static void Destroy (Object pObject)
		{
			if (!IsNull (pObject))
				UnityHost.QueueDestroy (pObject);
		}

		internal virtual void DestroyNow () { mDestroyed = true; }

		public static void DontDestroyOnLoad (Object pObject)
		{
			GameObject tGo = pObject as GameObject ?? (pObject as Component)?.gameObject;
			if (tGo != null)
				tGo.transform.root.gameObject.mKeepOnLoad = true;
		}

		public static Object Instantiate (Object pOriginal) { return CloneObject (pOriginal); }

		public static Object Instantiate (Object pOriginal, Vector3 pPosition, Quaternion pRotation)
		{
			Object tClone = CloneObject (pOriginal);
			Transform tTrans = (tClone as GameObject)?.transform ?? (tClone as Component)?.transform;
			if (tTrans != null) {
				tTrans.position = pPosition;
				tTrans.rotation = pRotation;
			}
			return tClone;
		}

		static Object CloneObject (Object pOriginal)
		{
			if (IsNull (pOriginal))
				throw new ArgumentException ("The Object you want to instantiate is null.");
			Component tComponent = pOriginal as Component;
			GameObject tSourceGo = pOriginal as GameObject ?? tComponent?.gameObject;
			if (tSourceGo == null)
				return CloneAsset (pOriginal);

			var tMap = new Dictionary<Object, Object> ();
			GameObject tRoot = CloneTree (tSourceGo, null, tMap);
			tRoot.name = tSourceGo.name + "(Clone)";
			foreach (var tPair in tMap)
				if (tPair.Key is Component tSource && !(tSource is Transform))
					CopyFields (tSource, tPair.Value, tMap);
			tRoot.Activate ();
			return tComponent != null ? tMap [tComponent] : tRoot;
		}

		static GameObject CloneTree (GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap)
		{
			GameObject tGo = GameObject.CreateInactiveClone (pSource, pParent);
			pMap [pSource] = tGo;
			pMap [pSource.transform] = tGo.transform;
			foreach (Component tSource in pSource.mComponents)
				if (!(tSource is Transform))
					pMap [tSource] = tGo.AddComponentSilently (tSource.GetType ());
			foreach (Transform tChild in pSource.transform)
				CloneTree (tChild.gameObject, tGo.transform, pMap);
			return tGo;
		}

		static Object CloneAsset (Object pOriginal)
		{
			var tClone = (Object)Activator.CreateInstance (pOriginal.GetType (), true);
			CopyFields (pOriginal, tClone, new Dictionary<Object, Object> ());
			tClone.name = pOriginal.name + "(Clone)";
			return tClone;
		}

		// Copies what Unity serializes: public fields and [SerializeField] ones, with references
		// inside the copied tree pointed at their copies.
		static void CopyFields (object pSource, object pTarget, Dictionary<Object, Object> pMap)
		{
			for (Type tType = pSource.GetType (); tType != null && tType != typeof(Object); tType = tType.BaseType) {
				foreach (FieldInfo tField in tType.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool tSerialized = (tField.IsPublic && !tField.IsNotSerialized) || tField.IsDefined (typeof(SerializeField), false);
					if (tSerialized && !tField.IsInitOnly)
						tField.SetValue (pTarget, CopyValue (tField.GetValue (pSource), pMap));
				}
			}
		}

		static object CopyValue (object pValue, Dictionary<Object, Object> pMap)
		{
			if (pValue is Object tObject)
				return pMap.TryGetValue (tObject, out Object tMapped) ? tMapped : tObject;
			if (pValue is Array tArray) {
				Array tCopy = Array.CreateInstance (tArray.GetType ().GetElementType (), tArray.Length);
				for (int i = 0; i < tArray.Length; i++)
					tCopy.SetValue (CopyValue (tArray.GetValue (i), pMap), i);
				return tCopy;
			}
			if (pValue is IList tList && pValue.GetType ().IsGenericType && pValue.GetType ().GetGenericTypeDefinition () == typeof(List<>)) {
				var tCopy = (IList)Activator.CreateInstance (pValue.GetType ());
				foreach (object tItem in tList)
					tCopy.Add (CopyValue (tItem, pMap));
				return tCopy;
			}
			// Any other value is shared by reference between original and clone here. Unity copies
			// an instance of a plain serializable class by value, and leaves a field whose type it
			// does not serialize, such as a Dictionary, at the clone's own initial value.
			return pValue;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string pMenuName) { }
	}
}
