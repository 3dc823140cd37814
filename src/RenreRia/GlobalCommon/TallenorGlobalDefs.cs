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

		public static GameObject AddChild(this GameObject pParent, GameObject pPrefab)
		{
			return AddChild(pParent, null, pPrefab);
		}

		/// <summary>
		/// A copy of the prefab under pParent, keeping the prefab's local placement; null when
		/// there is no prefab.
		/// </summary>
		public static GameObject AddChild(this GameObject pParent, string pName, GameObject pPrefab)
		{
			if(pPrefab == null) return null;
			GameObject tChild = Object.Instantiate(pPrefab) as GameObject;
			if(pName != null) tChild.name = pName;
			tChild.transform.SetParent(pParent.transform, false);
			tChild.layer = pParent.layer;
			return tChild;
		}

		/// <summary>
		/// Shows as much of the texture as fits the widget's shape, centred, without stretching.
		/// </summary>
		public static void NormalizeUITextureUVRect(UITexture pTexture)
		{
			if(pTexture.mainTexture == null) return;
			Vector3 tScale = pTexture.transform.localScale;
			float tWidgetAspect = pTexture.width * tScale.x / (pTexture.height * tScale.y);
			float tTextureAspect = (float)pTexture.mainTexture.width / pTexture.mainTexture.height;
			float tWidth = Mathf.Min(1f, tWidgetAspect / tTextureAspect);
			float tHeight = Mathf.Min(1f, tTextureAspect / tWidgetAspect);
			pTexture.uvRect = new Rect((1f - tWidth) / 2f, (1f - tHeight) / 2f, tWidth, tHeight);
		}

		/// <summary>
		/// The component on the object or the nearest of its parents.
		/// </summary>
		public static T FindInParents<T>(GameObject pGo) where T : Component
		{
			for(Transform tTrans = pGo.transform; tTrans != null; tTrans = tTrans.parent)
			{
				T tFound = tTrans.GetComponent<T>();
				if(tFound != null) return tFound;
			}
			return null;
		}

		/// <summary>
		/// The nearest object with a collider under that screen point, on a layer the mask shows.
		/// </summary>
		public static GameObject PickObject(Camera pCamera, Vector2 pScreenPos, int pCullingMask)
		{
			RaycastHit tHit;
			Ray tRay = pCamera.ScreenPointToRay(new Vector3(pScreenPos.x, pScreenPos.y, 0f));
			return Physics.Raycast(tRay, out tHit, Mathf.Infinity, pCullingMask) ? tHit.collider.gameObject : null;
		}

		/// <summary>
		/// The world point under a screen point at depth pZ.
		/// </summary>
		public static Vector3 GetWorldPos(Camera pCamera, Vector2 pScreenPos, float pZ)
		{
			Vector3 tWorld = pCamera.ScreenToWorldPoint(new Vector3(pScreenPos.x, pScreenPos.y, 0f));
			return new Vector3(tWorld.x, tWorld.y, pZ);
		}

		/// <summary>
		/// The same angle between -180 and 180 degrees.
		/// </summary>
		public static float WrapAngle(float pAngle)
		{
			pAngle %= 360f;
			if(pAngle > 180f) pAngle -= 360f;
			if(pAngle < -180f) pAngle += 360f;
			return pAngle;
		}

		public static IEnumerator CleanUnusedAssets()
		{
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
}
