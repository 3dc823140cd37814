using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// Settings and helpers every part of the game shares.
	/// </summary>
	public static class TallenorGlobalDefs
	{
		/// <summary>
		/// Whether music and sounds play; the controller sets it at start.
		/// </summary>
		public static bool Settings_MusicIsOn { get; set; }

		public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
		{
			return AddChild(pParent, null, pPrefab);
		}

		/// <summary>
		/// A copy of the prefab under pParent, keeping the prefab's local placement; null when
		/// there is no prefab.
		/// </summary>
		public static GameObject AddChild(GameObject pParent, string pName, GameObject pPrefab)
		{
			if(pPrefab == null) return null;
			GameObject tChild = Object.Instantiate(pPrefab) as GameObject;
			if(pName != null) tChild.name = pName;
			tChild.transform.SetParent(pParent.transform, false);
			tChild.layer = pParent.layer;
			return tChild;
		}

		public static IEnumerator CleanUnusedAssets()
		{
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
}
