using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A full-screen widget that covers the game in a colour; its collider, when on, keeps
	/// touches from what lies below.
	/// </summary>
	public class TallenorUIScreenMask : MonoBehaviour
	{
		public Color MaskColor
		{
			get { return GetComponent<UIWidget>().color; }
			set { GetComponent<UIWidget>().color = value; }
		}

		public bool ColliderEnabled
		{
			set
			{
				BoxCollider tCollider = GetComponent<BoxCollider>();
				if(tCollider != null) tCollider.enabled = value;
			}
		}

		/// <summary>
		/// Fades on unscaled time, so the mask also fades in over a paused game.
		/// </summary>
		public IEnumerator FadeMask(Color pToColor, float pDuration)
		{
			Color tFrom = MaskColor;
			for(float tTime = 0f; tTime < pDuration; tTime += Time.unscaledDeltaTime)
			{
				float tFactor = tTime / pDuration;
				MaskColor = new Color(Mathf.Lerp(tFrom.r, pToColor.r, tFactor), Mathf.Lerp(tFrom.g, pToColor.g, tFactor),
					Mathf.Lerp(tFrom.b, pToColor.b, tFactor), Mathf.Lerp(tFrom.a, pToColor.a, tFactor));
				yield return null;
			}
			MaskColor = pToColor;
		}
	}
}
