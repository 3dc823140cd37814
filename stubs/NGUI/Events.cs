// Stand-in for NGUI's event side: UICamera delivers a touch to an object as the OnPress and
// OnClick messages, and UIEventListener hands them on to the delegates set on it.
using UnityEngine;

public static class UICamera
{
	public static void Notify (GameObject pGo, string pFuncName, object pObj)
	{
		if (pGo != null && pGo.activeInHierarchy)
			pGo.SendMessage (pFuncName, pObj);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject pGo);
	public delegate void BoolDelegate (GameObject pGo, bool pState);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick () { if (onClick != null) onClick (gameObject); }

	void OnPress (bool pIsPressed) { if (onPress != null) onPress (gameObject, pIsPressed); }

	public static UIEventListener Get (GameObject pGo)
	{
		return pGo.GetComponent<UIEventListener> () ?? pGo.AddComponent<UIEventListener> ();
	}
}
