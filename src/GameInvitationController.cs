using System;
using UnityEngine;

/// <summary>
/// The invitations to the dance party on the map. A new day brings one invitation as a daily
/// present, shown in a popup whose "Button - Accept" goes to the party and which Back closes.
/// The party's map button shows the invitation card while invitations are left, else the time
/// until the next present.
/// </summary>
public class GameInvitationController : MonoBehaviour
{
	public delegate void OnInvitationFinished();
	public event OnInvitationFinished onInvitationFinished;

	public GameObject invitationPopup;

	private GameObject mInvitationParentObject;
	private bool mDailyPresentIsProcessing;

	/// <summary>
	/// The map button that shows the card ("Sprite - Invitation Card") or the time left
	/// ("Label - Remain Time").
	/// </summary>
	public GameObject InvitationParentObject
	{
		set { mInvitationParentObject = value; }
	}

	public bool DailyPresentIsProcessing
	{
		get { return mDailyPresentIsProcessing; }
	}

	public void Init()
	{
		mDailyPresentIsProcessing = false;
		invitationPopup.SetActive(false);
		UIEventListener.Get(invitationPopup.transform.FindChild("Button - Accept").gameObject).onClick = OnAcceptClicked;
	}

	public void ShowInvitationCardOrRemainTime()
	{
		UpdateInvitationCardOrRemainTime();
	}

	public void UpdateInvitationCardOrRemainTime()
	{
		if(mInvitationParentObject == null) return;
		GameData tData = GameData.SharedData;
		bool tHasInvitation = tData.InvitationHasRemainingTimes && !tData.InvitationTimesLimitationIsReleased;
		bool tWaitsForPresent = !tData.InvitationHasRemainingTimes;
		mInvitationParentObject.transform.FindChild("Sprite - Invitation Card").gameObject.SetActive(tHasInvitation);
		GameObject tRemainTime = mInvitationParentObject.transform.FindChild("Label - Remain Time").gameObject;
		tRemainTime.SetActive(tWaitsForPresent);
		if(tWaitsForPresent)
		{
			tRemainTime.GetComponent<UILabel>().text = (DateTime.Today.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");
		}
	}

	void Update()
	{
		if(mInvitationParentObject != null && !GameData.SharedData.InvitationHasRemainingTimes)
		{
			UpdateInvitationCardOrRemainTime();
		}
	}

	/// <summary>
	/// Called while the map is idle: once the controller asks for it (at start and on resume),
	/// a day that has passed since the last present gives an invitation and shows it.
	/// </summary>
	public void CheckDailyPresentAndSwitchToPlayStatus()
	{
		GameMainController tController = GameMainController.SharedController;
		if(!tController.ShouldCheckDailyPresent) return;
		tController.ShouldCheckDailyPresent = false;
		GameData tData = GameData.SharedData;
		int tDays = tData.DailyPresentIntervalDays;
		tData.DailyPresentSaveDate();
		if(tDays <= 0 || tData.InvitationTimesLimitationIsReleased) return;
		tData.InvitationAddRemainingTimes(1);
		tData.SaveRecord();
		UpdateInvitationCardOrRemainTime();
		mDailyPresentIsProcessing = true;
		invitationPopup.SetActive(true);
		tController.ShowScreenMask(true);
	}

	private void OnAcceptClicked(GameObject pButton)
	{
		ClosePresent();
		if(onInvitationFinished != null) onInvitationFinished();
	}

	public void ProcessBackEvent()
	{
		ClosePresent();
	}

	private void ClosePresent()
	{
		if(!mDailyPresentIsProcessing) return;
		mDailyPresentIsProcessing = false;
		invitationPopup.SetActive(false);
		GameMainController.SharedController.ShowScreenMask(false);
	}
}
