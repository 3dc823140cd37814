using System.Collections;
using UnityEngine;

/// <summary>
/// The face button (Role_Plastic): tapped, or on the first run, it opens the popup of face
/// presets, one SelectFaceButton each. Choosing a preset keeps it in GameData and puts it on
/// the character; choosing, or Back, closes the popup.
/// </summary>
public class GameUISelectFaceButton : MonoBehaviour
{
	public delegate void OnSelectFacePopupFinished();
	public event OnSelectFacePopupFinished onSelectFacePopupFinished;

	public GameObject selectFacePopup;

	void OnClick()
	{
		ShowSelectFacePopup();
	}

	public void ShowSelectFacePopup()
	{
		selectFacePopup.SetActive(true);
		foreach(SelectFaceButton tFace in selectFacePopup.GetComponentsInChildren<SelectFaceButton>())
		{
			tFace.Selected = tFace.gameSelectFaceType == GameData.SharedData.SelectedFaceType;
			UIEventListener.Get(tFace.gameObject).onClick = OnFaceClicked;
		}
	}

	private void OnFaceClicked(GameObject pFace)
	{
		GameData.SharedData.SelectedFaceType = pFace.GetComponent<SelectFaceButton>().gameSelectFaceType;
		GameData.SharedData.HasUpdateCharacterInfo = false;
		StartCoroutine(UpdateCharacterInfo());
		ClosePopup();
	}

	/// <summary>
	/// True when the popup was open and Back closed it.
	/// </summary>
	public bool ProcessBackEvent()
	{
		if(!selectFacePopup.activeSelf) return false;
		ClosePopup();
		return true;
	}

	private void ClosePopup()
	{
		selectFacePopup.SetActive(false);
		if(onSelectFacePopupFinished != null) onSelectFacePopupFinished();
	}

	/// <summary>
	/// Puts the chosen preset on the character once, after it was chosen, as soon as its face
	/// can take it.
	/// </summary>
	public IEnumerator UpdateCharacterInfo()
	{
		if(GameData.SharedData.HasUpdateCharacterInfo) yield break;
		GameData.SharedData.HasUpdateCharacterInfo = true;
		while(GameFaceController.SharedController == null || GameFaceController.SharedController.mPlayStatus != GameFaceController.PlayStatus.Playing)
		{
			yield return null;
		}
		GameFaceController.SharedController.ChangeToSelectFaceMode();
	}
}
