/*
 * Drives the map and the scene switches it leads to, through the whole booted game. EnterMap
 * presses Next on the home screen. EnterMapAgain first sets isFristOpenGame, so the first-run face
 * picker and tutorials stay away. Tests change the record before entering, because the map reads
 * locks, invitations and the daily present when it is shown. Printed captures console output to
 * check ad, interstitial and web-page calls that leave no objects behind. LeaveScene calls the
 * protected PlayEnd by reflection to finish a scene once a switch has been requested.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The map and the scene switch it leads to (P1-P10, B2, B3, M1, S1 in JOBS.md).
public class MapTests : GameTest
{
	/// <summary>
	/// The 4 seconds cover the loading screen. The cast throws if the current scene manager is not
	/// the map's.
	/// </summary>
	static GameMapSceneManager EnterMap ()
	{
		Tap ("Common_Next");
		UnityHost.Run (4f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		return (GameMapSceneManager)Scene;
	}

	// A player who has been through the first-run tutorials.
	static GameMapSceneManager EnterMapAgain ()
	{
		GameData.SharedData.isFristOpenGame = 1;
		return EnterMap ();
	}

	/// <summary>
	/// The sprite name on the named object's UISprite, which is where the map shows locks.
	/// </summary>
	static string SpriteOf (string pName) { return GameObject.Find (pName).GetComponent<UISprite> ().spriteName; }

	[Fact]
	public void NextEntersTheMapThroughTheLoadingScreen ()
	{
		Tap ("Common_Next");
		UILabel tPercent = GameObject.Find ("Label - Percent").GetComponent<UILabel> ();
		// Right after the tap the switch is still running. The percent label changes within 1.5
		// seconds and reads 100% by 4.5.
		Assert.False (Controller.SceneSwitchTransitionFinished);
		string tShown = tPercent.text;
		UnityHost.Run (1.5f);
		Assert.NotEqual (tShown, tPercent.text);
		UnityHost.Run (3f);
		Assert.Equal ("100%", tPercent.text);
		Assert.Null (GameObject.Find ("UI Root (2D) - Transition(Clone)"));
		Assert.True (Controller.SceneSwitchTransitionFinished);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		// Once the switch ends, the transition UI and the home scene's manager are both gone.
		Assert.Null (GameObject.Find ("scene_manager_main"));
	}

	[Fact]
	public void LocksComeFromTheRecord ()
	{
		// Photo is released and the last invitation is spent, so Prince shows as locked, with the
		// remaining-time label instead of the card.
		GameData.SharedData.ReleaseSceneAllowEnter (new[] { GameSceneId.Photo }, true);
		GameData.SharedData.InvitationAddRemainingTimes (-1);
		EnterMapAgain ();
		Assert.Equal ("map_spa_locked", SpriteOf ("Map_SPA"));
		Assert.Equal ("map_photo", SpriteOf ("Map_Photo"));
		Assert.Equal ("map_prince_locked", SpriteOf ("Map_Prince"));
		Assert.Equal ("map_role", SpriteOf ("Map_Role"));
		Assert.False (GameObject.Find ("Map_Prince").transform.FindChild ("Sprite - Invitation Card").gameObject.activeSelf);
		Assert.True (GameObject.Find ("Map_Prince").transform.FindChild ("Label - Remain Time").gameObject.activeSelf);
	}

	[Fact]
	public void FirstRunChoosesAFaceThenTheTutorialsAndSavesTheFlag ()
	{
		EnterMap ();
		Assert.True (GameObject.Find ("Popup - Select Face").activeSelf);
		// Picking Face3 stores it right away and opens the first tutorial.
		Tap ("Face3");
		Assert.Equal (GameSelectFaceType.Face3, GameData.SharedData.SelectedFaceType);
		Assert.NotNull (GameObject.Find ("PopupTutorial(Clone)"));
		Assert.Equal (GameTutorialType.Tutorial_1, GameObject.Find ("PopupTutorial(Clone)").GetComponent<GameUITutorialPopupData> ().TutorialType);

		// Tutorial 1 leads to SelectPlace. Coming back to the map then shows tutorial 2.
		Tap ("Tutorial_GoDance");
		UnityHost.Run (5f);
		Assert.Equal (GameSceneId.SelectPlace, Controller.CurSceneId);
		Back ();
		UnityHost.Run (4f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		Assert.Equal (GameTutorialType.Tutorial_2, GameObject.Find ("PopupTutorial(Clone)").GetComponent<GameUITutorialPopupData> ().TutorialType);

		Tap ("Tutorial_Colse");
		Assert.Null (GameObject.Find ("PopupTutorial(Clone)"));
		// Closing the last tutorial writes the flag to PlayerPrefs and to playerprefs.txt in the
		// test's data folder.
		Assert.Equal (1, PlayerPrefs.GetInt ("isFristOpenGame"));
		Assert.Contains ("isFristOpenGame", File.ReadAllText (Path.Combine (mDataFolder, "playerprefs.txt")));
	}

	[Fact]
	public void BackClosesPopupsFirstThenReturnsHome ()
	{
		// Back closes the popups in turn, newest first: the retaus popup, then the face picker.
		// Only then does it leave the map for home.
		GameData.SharedData.CanShowRetausPopup = true;
		EnterMapAgain ();
		Assert.NotNull (GameObject.Find ("common_retaus(Clone)"));
		Back ();
		Assert.Null (GameObject.Find ("common_retaus(Clone)"));
		Tap ("Role_Plastic");
		Assert.True (GameObject.Find ("Popup - Select Face").activeSelf);
		Back ();
		Assert.Null (GameObject.Find ("Popup - Select Face"));
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		Back ();
		UnityHost.Run (4f);
		Assert.Equal (GameSceneId.Main, Controller.CurSceneId);
	}

	[Fact]
	public void PinchAndDragStayWithinTheClamps ()
	{
		EnterMapAgain ();
		Transform tMap = GameObject.Find ("Map").transform;
		// A 2000 pinch is clamped at scale 2.
		FingerGestures.Instance.Pinch (new Vector2 (683, 384), 2000f);
		UnityHost.Run (0.5f);
		Assert.Equal (2f, tMap.localScale.x, 3);
		FingerGestures.Instance.Drag (new Vector2 (683, 384), new Vector2 (5000f, -5000f), 1);
		UnityHost.Run (0.5f);
		// At twice the size the map overhangs the screen by half its size on each side.
		Assert.Equal (683f, tMap.localPosition.x, 1);
		Assert.Equal (-384f, tMap.localPosition.y, 1);
		// Pinching back the same amount is clamped at scale 1.
		FingerGestures.Instance.Pinch (new Vector2 (683, 384), -2000f);
		UnityHost.Run (0.5f);
		Assert.Equal (1f, tMap.localScale.x, 3);
		// Using the pinch gesture marks its hint icon as used in the record.
		Assert.True (GameData.SharedData.GestureIconIsUsed (GameSceneId.Map, RenreRia.GlobalCommon.TallenorGestureType.Pinch));
	}

	[Fact]
	public void AreaButtonZoomsOntoItThenSwitchesBehindAnInterstitial ()
	{
		EnterMapAgain ();
		Vector3 tButton = GameObject.Find ("Map_SPA").transform.localPosition;
		Transform tMap = GameObject.Find ("Map").transform;
		string tLog = Printed (() => {
			// The 3.6 seconds cover the zoom alone; the switch completes 4 seconds later.
			Tap ("Map_SPA");
			UnityHost.Run (3.6f);
		});
		Assert.Equal (3f, tMap.localScale.x, 3);
		// At scale 3 the map is shifted so the button sits at the centre: x = -3 × button.x.
		Assert.Equal (-3f * tButton.x, tMap.localPosition.x, 1);
		UnityHost.Run (4f);
		Assert.Equal (GameSceneId.Spa, Controller.CurSceneId);
		// The interstitial's line may be printed just after the switch, so 0.1 seconds more of
		// output is added.
		Assert.Contains ("location shown sceneTransitions", tLog + Printed (() => UnityHost.Run (0.1f)));

	}

	// The scene ends its play, as each scene does once it has chosen where to go.
	static void LeaveScene ()
	{
		// PlayEnd is non-public, so reflection is used to find it on the base scene manager type.
		typeof(RenreRia.SceneManagement.TallenorSceneManagerBase).GetMethod ("PlayEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke (Scene, null);
		UnityHost.Run (5f);
	}

	[Fact]
	public void ReturningGoesBackThroughTheHistoryOrToTheMap ()
	{
		// With no scene before the map, a return lands on the map.
		Controller.WillReturnPrevScene ();
		LeaveScene ();
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		// Set before returning to the map, as in EnterMapAgain.
		GameData.SharedData.isFristOpenGame = 1;
		Controller.WillSwitchNextScene (GameSceneId.Photo);
		LeaveScene ();
		Controller.WillReturnPrevScene ();
		LeaveScene ();
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		// Map → Main, then a return comes back to the map.
		Controller.WillSwitchNextScene (GameSceneId.Main);
		LeaveScene ();
		Controller.WillReturnPrevScene ();
		LeaveScene ();
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
	}

	[Fact]
	public void NoInterstitialOnceAdsAreRemoved ()
	{
		// Ads are removed before entering. The 8 seconds cover the zoom and the switch, and
		// nothing about sceneTransitions may be printed.
		GameData.SharedData.RemoveAds ();
		EnterMapAgain ();
		string tLog = Printed (() => {
			Tap ("Map_SPA");
			UnityHost.Run (8f);
		});
		Assert.Equal (GameSceneId.Spa, Controller.CurSceneId);
		Assert.DoesNotContain ("sceneTransitions", tLog);
	}

	[Fact]
	public void ForParentsOpensOnlyBehindThePassedGate ()
	{
		EnterMapAgain ();
		string tLog = Printed (() => {
			Tap ("Main_ForParents");
			// A failed gate answer opens nothing, so the page's name is never printed.
			NativePlugins.ParentalGate.Answer (false);
			UnityHost.Run (0.2f);
		});
		Assert.DoesNotContain ("For Parents", tLog);
		tLog = Printed (() => {
			Tap ("Main_TermsOfUse");
			NativePlugins.ParentalGate.Answer (true);
			UnityHost.Run (0.2f);
		});
		Assert.Contains ("Web page opened: Terms of Use", tLog);
	}

	[Fact]
	public void DailyPresentGivesAnInvitationThatLeadsToTheParty ()
	{
		GameData tData = GameData.SharedData;
		tData.InvitationAddRemainingTimes (-1);
		// Yesterday's date and its check value are stored under hashed keys, so entering the map
		// grants today's present.
		string tYesterday = DateTime.Today.AddDays (-1).ToShortDateString ();
		PlayerPrefs.SetString ("daily_present_last_date".GetHashCode ().ToString (), tYesterday);
		PlayerPrefs.SetString ("daily_present_last_date_verification".GetHashCode ().ToString (), (tData.EncryptionPrefix + tYesterday).GetHashCode ().ToString ());
		EnterMapAgain ();

		Assert.True (GameObject.Find ("Popup - Invitation").activeSelf);
		// The present brings the spent invitation back from 0 to 1 and resets the interval to 0
		// days.
		Assert.Equal (1, tData.InvitationRemainingTimes);
		Assert.Equal (0, tData.DailyPresentIntervalDays);
		Tap ("Button - Accept");
		UnityHost.Run (8f);
		Assert.Equal (GameSceneId.SelectPlace, Controller.CurSceneId);
	}

	[Fact]
	public void SelectPlaceOffersThePartyInTheMiniStoreWhenNoInvitationIsLeft ()
	{
		// With no invitation left, Next in SelectPlace opens the mini store, showing only the
		// dance product.
		GameData.SharedData.InvitationAddRemainingTimes (-1);
		EnterMapAgain ();
		Tap ("Map_Prince");
		UnityHost.Run (8f);
		Assert.Equal (GameSceneId.SelectPlace, Controller.CurSceneId);
		Tap ("Common_Next");
		GameObject tStore = GameObject.Find ("common_mini_store(Clone)");
		Assert.True (tStore.transform.FindChild ("SceneLimitation_Dance").gameObject.activeSelf);
		Assert.False (tStore.transform.FindChild ("Unlock_All").gameObject.activeSelf);

		// A purchase closes the mini store, and Back is the scene's again.
		NativePlugins.StoreBilling.RecordPurchase (GamePluginManager.ShareManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Dance));
		// The purchase was recorded first, so Buy succeeds and closes the store. The following
		// Back then belongs to the scene and leads to the map.
		Tap ("SceneLimitation_Dance/Button - Buy");
		UnityHost.Run (0.5f);
		Assert.Null (GameObject.Find ("common_mini_store(Clone)"));
		Assert.False (Controller.ScreenPopupIsShowing);
		Back ();
		UnityHost.Run (8f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
	}
}
