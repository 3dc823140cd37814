using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// The gesture hint icons: one child per gesture, named after its TallenorGestureType.
/// </summary>
public class GameGesturePanel : MonoBehaviour
{
	/// <summary>
	/// Shows the icons of the given gestures and hides the others; null hides all.
	/// </summary>
	public void ResetShowedGestureTypes(TallenorGestureType[] pGestureTypes)
	{
		foreach(Transform tIcon in transform)
		{
			bool tShow = false;
			if(pGestureTypes != null)
			{
				foreach(TallenorGestureType tType in pGestureTypes)
				{
					if(tType != TallenorGestureType.None && tIcon.name == tType.ToString()) tShow = true;
				}
			}
			tIcon.gameObject.SetActive(tShow);
		}
	}

	public void HideGestureIcon(TallenorGestureType pGestureType)
	{
		Transform tIcon = transform.FindChild(pGestureType.ToString());
		if(tIcon != null) tIcon.gameObject.SetActive(false);
	}
}
