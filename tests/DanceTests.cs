/*
 * Plays the SelectPlace scene and the dance the way a player would: taps and back presses, beat
 * buttons picked up as they appear, and long runs of the simulated clock across the chart.
 * NextBeat hands out beats in order by remembering in mSeenBeats every button it has returned, so
 * repeated calls yield successive beats; LoseADance clears that set so that a restarted dance is
 * scanned afresh. Asserts read shown panels, label texts, animation names, time scale and saved
 * data, covering the difficulty choice, scoring and combos, anger after misses, pause and resume,
 * a win with its results board, and a loss with try again.
 */
using System.Collections.Generic;
using System.IO;
using NativePlugins;
using UnityEngine;
using Xunit;

// SelectPlace and the dance (S1, N1-N6 in JOBS.md), from the start's boot scene. The Beginner
// chart has beats at 6, 9, 12, 15 and 18 seconds and later; a beat button shows a second before
// its beat and its show ends 0.6 seconds after it.
public class DanceTests : GameTest
{
	/// <summary>
	/// Holds buttons by reference; one stays in the set after it is destroyed, so NextBeat never
	/// returns a beat twice in one dance.
	/// </summary>
	readonly HashSet<DanceSceneButtonClick> mSeenBeats = new HashSet<DanceSceneButtonClick> ();

	// Through SelectPlace into the dance; the entrance ends on the difficulty chooser.
	static void EnterDance (int pFirstOpen = 1)
	{
		EnterFromMap ("Map_Prince", GameSceneId.SelectPlace);
		GameData.SharedData.isFristOpenGame = pFirstOpen;
		Tap ("Common_Next");
		UnityHost.Run (10f);
		Assert.Equal (GameSceneId.Dance, Controller.CurSceneId);
	}

	static Transform DanceUi { get { return GameObject.FindWithTag ("UI_Root").transform.FindChild ("UI Root (2D)"); } }

	/// <summary>
	/// Uses activeSelf, so a child counts as shown even while a parent of it is inactive.
	/// </summary>
	static bool Shown (string pName) { return DanceUi.FindChild (pName).gameObject.activeSelf; }

	static string Text (string pName) { return GameObject.Find (pName).GetComponent<UILabel> ().text; }

	static Animation Player { get { return GameObject.FindWithTag ("Player").GetComponent<Animation> (); } }

	// Frames until a beat button not seen before shows.
	DanceSceneButtonClick NextBeat ()
	{
		// Looks before each frame, so a button already present is returned without stepping; the
		// 3000-frame bound turns a beat that never comes into a failure.
		for (int i = 0; i < 3000; i++) {
			foreach (DanceSceneButtonClick tBeat in UnityHost.SceneComponents<DanceSceneButtonClick> ())
				if (mSeenBeats.Add (tBeat))
					return tBeat;
			UnityHost.Frame (UnityHost.FrameTime);
		}
		throw new Xunit.Sdk.XunitException ("No beat button came.");
	}

	static void Press (DanceSceneButtonClick pBeat)
	{
		// Press and release are sent at the same instant, with no simulated time between them.
		UICamera.Notify (pBeat.gameObject, "OnPress", true);
		UICamera.Notify (pBeat.gameObject, "OnPress", false);
	}

	[Fact]
	public void SelectPlaceNextEntersTheDanceWhereThreeDressedDancersMakeTheirEntrance ()
	{
		EnterFromMap ("Map_Prince", GameSceneId.SelectPlace);
		Tap ("Common_Next");
		UnityHost.Run (2f);
		Assert.Equal (GameSceneId.Dance, Controller.CurSceneId);
		Assert.NotNull (GameObject.FindWithTag ("DanceScene"));
		Assert.True (Player.IsPlaying ("entrance01"));
		for (int i = 1; i < 3; i++) {
			GameObject tRival = GameObject.Find ("stooge " + i);
			// Rivals stooge 1 and stooge 2 stand at x 1.35 - 0.9i, that is 0.45 and -0.45, and
			// play entrance02 and entrance03.
			Assert.Equal (1.35f - 0.9f * i, tRival.transform.position.x, 3);
			Assert.True (tRival.GetComponent<Animation> ().IsPlaying ("entrance0" + (i + 1)));
			Assert.NotEmpty (tRival.GetComponentsInChildren<SkinnedMeshRenderer> ());
		}
		// After 10 s in all, the chooser is shown and the map button hidden.
		UnityHost.Run (8f);
		Assert.True (Shown ("UI Panel - Popup DanceHardSelect"));
		Assert.False (Shown ("UI - Sprite Button (map)"));
	}

	[Fact]
	public void SelectPlaceBackReturnsToTheMap ()
	{
		EnterFromMap ("Map_Prince", GameSceneId.SelectPlace);
		Tap ("Common_Back");
		UnityHost.Run (8f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
	}

	[Fact]
	public void OnFirstOpenBeginnerTeachesFirstThenBeatsComeAndALossOffersOnlyTheMap ()
	{
		EnterDance (0);
		Assert.True (Shown ("UI Panel - Popup DanceHardSelect_Tutorial"));
		// On first open, Beginner brings the tutorial over a touch-blocking mask; closing it
		// removes both, and beats follow at upper left, then upper right.
		Tap ("Dance_Beginner");
		Assert.NotNull (GameObject.Find ("UI Panel - Popup DanceTutorial(Clone)"));
		Assert.True (Controller.MainScreenMask.GetComponent<BoxCollider> ().enabled);
		Tap ("Dance_Tutorial_Close");
		Assert.Null (GameObject.Find ("UI Panel - Popup DanceTutorial(Clone)"));
		Assert.False (Controller.MainScreenMask.GetComponent<BoxCollider> ().enabled);
		Assert.Equal (new Vector3 (-200f, 100f, 0f), NextBeat ().transform.localPosition);
		Assert.Equal (new Vector3 (200f, 100f, 0f), NextBeat ().transform.localPosition);

		// Left to run with no hits, the dance ends offering DanceContinue_01 and not
		// DanceContinue.
		UnityHost.Run (135f);
		Assert.True (Shown ("UI Panel - Popup DanceContinue_01"));
		Assert.False (Shown ("UI Panel - Popup DanceContinue"));
	}

	[Fact]
	public void MasterSkipsTheTutorialAndBringsTwoButtonBeats ()
	{
		EnterDance (0);
		// Master opens no tutorial; its third beat is one button of a DanceSceneButtonDoubleClick
		// parent with buttons at lower left and lower right, and the pair is gone 3 s later.
		Tap ("Dance_Master");
		Assert.Null (GameObject.Find ("UI Panel - Popup DanceTutorial(Clone)"));
		Assert.Equal (new Vector3 (-200f, 100f, 0f), NextBeat ().transform.localPosition);
		Assert.Equal (new Vector3 (200f, 100f, 0f), NextBeat ().transform.localPosition);
		DanceSceneButtonClick tFirst = NextBeat ();
		DanceSceneButtonDoubleClick tPair = tFirst.transform.parent.GetComponent<DanceSceneButtonDoubleClick> ();
		Assert.Equal (new Vector3 (-200f, -100f, 0f), tPair.mFirstButton.transform.localPosition);
		Assert.Equal (new Vector3 (200f, -100f, 0f), tPair.mSecondButton.transform.localPosition);
		UnityHost.Run (3f);
		Assert.True (tPair == null);
	}

	[Fact]
	public void ABeatScoresByItsTimingHitsInARowMakeAComboAndTheRankingFollowsTheScores ()
	{
		EnterDance ();
		Tap ("Dance_Beginner");
		DanceSceneButtonClick tBeat = NextBeat ();
		// Pressed a second after it shows, on its beat: Perfect, worth 3, and one hit makes no
		// combo yet.
		UnityHost.Run (1f);
		Press (tBeat);
		Assert.True (tBeat.mScorePerfect.activeSelf);
		Assert.Equal ("3", Text ("Label - Tallenor - Score"));
		Assert.False (Shown ("Sprite - Combo"));

		tBeat = NextBeat ();
		// Pressed as soon as it shows, a second early: Good, worth 1, so the score is 4 and two
		// hits in a row show combo 2.
		Press (tBeat);
		Assert.True (tBeat.mScoreGood.activeSelf);
		Assert.Equal ("4", Text ("Label - Tallenor - Score"));
		Assert.True (Shown ("Sprite - Combo"));
		Assert.Equal ("2", Text ("Label - Combo"));

		tBeat = NextBeat ();
		// Left 1.7 s, past the end of its show 1.6 s after it appears: a Miss adds nothing and
		// hides the combo.
		UnityHost.Run (1.7f);
		Assert.True (tBeat.mScoreMiss.activeSelf);
		Assert.Equal ("4", Text ("Label - Tallenor - Score"));
		Assert.False (Shown ("Sprite - Combo"));
		// From the top place (y 48) down, the scores do not rise.
		UnityHost.Run (0.5f);
		// Scores are keyed by label height so that they are read in place order whichever dancer
		// holds each place; a height with no label throws.
		var tScoreAt = new Dictionary<float, int> ();
		foreach (string tDancer in new[] { "Tallenor", "Dancer1", "Dancer2" })
			tScoreAt [GameObject.Find ("Label - " + tDancer).transform.localPosition.y] = int.Parse (Text ("Label - " + tDancer + " - Score"));
		Assert.True (tScoreAt [48f] >= tScoreAt [-9f] && tScoreAt [-9f] >= tScoreAt [-64f]);
	}

	[Fact]
	public void EveryBeatHitBeforeShowTimeShowsTheAllComboBadgeThere ()
	{
		EnterDance ();
		Tap ("Dance_Beginner");
		// All five beats from 6 to 18 s hit on time keep the combo; 41 s later the combo sprite
		// hides and the all-combo badge plays its show.
		for (int i = 0; i < 5; i++) {
			DanceSceneButtonClick tBeat = NextBeat ();
			UnityHost.Run (1f);
			Press (tBeat);
		}
		Assert.True (Shown ("Sprite - Combo"));
		UnityHost.Run (41f);
		Assert.False (Shown ("Sprite - Combo"));
		Assert.True (DanceUi.FindChild ("Sprite - AllCombo").GetComponent<Animation> ().IsPlaying ("Dance_UI_ShowAllCombo"));
	}

	[Fact]
	public void ThreeMissesInARowMakeThePlayerAngryWhileHerBeatsComeUnclickable ()
	{
		EnterDance ();
		// Sets the anger clip to 5 s, the length the later waits rely on; the third straight miss
		// makes her angry and hides her finger trail.
		Player.GetClip ("angery").length = 5f;
		Tap ("Dance_Beginner");
		NextBeat ();
		NextBeat ();
		NextBeat ();
		UnityHost.Run (1.7f);
		Assert.True (Player.IsPlaying ("angery"));
		Assert.False (GameObject.Find ("doll L Finger4").transform.FindChild ("TrailBox(Clone)").gameObject.activeSelf);

		DanceSceneButtonClick tBeat = NextBeat ();
		// Her next beat is an unclick sprite with a zero-size collider, so it cannot be touched,
		// and it is gone 1.7 s later.
		Assert.Equal ("unclick", tBeat.GetComponent<UISprite> ().spriteName);
		Assert.Equal (Vector3.zero, tBeat.GetComponent<BoxCollider> ().size);
		UnityHost.Run (1.7f);
		Assert.True (tBeat == null);

		// When the anger ends she joins the others' dance again.
		UnityHost.Run (2f);
		Assert.True (Player.IsPlaying ("dance01"));
		Assert.True (GameObject.Find ("doll L Finger4").transform.FindChild ("TrailBox(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void PauseHoldsTheDanceUntilContinueAndTheMapButtonLeavesUsingUpTheInvitation ()
	{
		EnterDance ();
		Tap ("Dance_Beginner");
		NextBeat ();
		Tap ("Dance_Pause");
		// Pause stops the clock: after 5 s of host time Time.time is unchanged and the one beat
		// shown is still there; Continue restores time scale 1 and clears the mask.
		Assert.Equal (0f, Time.timeScale);
		Assert.NotNull (GameObject.Find ("UI Panel - Popup DancePause(Clone)"));
		Assert.Equal (0.5f, Controller.MainScreenMask.MaskColor.a, 2);
		float tPausedAt = Time.time;
		UnityHost.Run (5f);
		Assert.Equal (tPausedAt, Time.time);
		Assert.Single (UnityHost.SceneComponents<DanceSceneButtonClick> ());

		Tap ("Dance_Continue");
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (GameObject.Find ("UI Panel - Popup DancePause(Clone)"));
		Assert.Equal (0f, Controller.MainScreenMask.MaskColor.a);
		NextBeat ();

		// Leaving through the pause popup's map button uses up the last invitation, restores time
		// scale 1, removes the rivals and the dance scene, and leaves WindowAutoYaw enabled on the
		// map.
		Assert.Equal (1, GameData.SharedData.InvitationRemainingTimes);
		Tap ("Dance_Pause");
		Tap ("Dance_Map");
		UnityHost.Run (8f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0, GameData.SharedData.InvitationRemainingTimes);
		Assert.Null (GameObject.Find ("stooge 1"));
		Assert.Null (GameObject.FindWithTag ("DanceScene"));
		Assert.True (GameObject.FindWithTag ("Scene_Character_Root").GetComponent<WindowAutoYaw> ().enabled);
	}

	[Fact]
	public void BackPicksBeginnerThenPausesAndContinuesTheDanceAndSoDoesComingBackToTheApp ()
	{
		EnterDance ();
		// The first Back on the chooser picks Beginner and beats begin; during the dance Back
		// opens the pause popup and a second Back continues.
		Back ();
		Assert.False (Shown ("UI Panel - Popup DanceHardSelect"));
		NextBeat ();
		Back ();
		Assert.NotNull (GameObject.Find ("UI Panel - Popup DancePause(Clone)"));
		Back ();
		Assert.Null (GameObject.Find ("UI Panel - Popup DancePause(Clone)"));
		Assert.Equal (1f, Time.timeScale);

		// Leaving and returning to the app during the dance reopens the pause popup with time
		// stopped.
		UnityHost.ApplicationPause (true);
		UnityHost.ApplicationPause (false);
		Assert.NotNull (GameObject.Find ("UI Panel - Popup DancePause(Clone)"));
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void BackDuringTheEntranceLeavesForTheMap ()
	{
		EnterFromMap ("Map_Prince", GameSceneId.SelectPlace);
		Tap ("Common_Next");
		UnityHost.Run (2f);
		// Two seconds in, the entrance is still running, and Back must still reach the map.
		Back ();
		UnityHost.Run (8f);
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
	}

	// The ScoreTotal panel of a place on the results board.
	static Transform Board (string pPlace)
	{
		// Panels are found by their cloned names; a missing one throws here, before any assert.
		return GameObject.Find ("UI - GameObject - ScoreTotal - " + pPlace + "(Clone)").transform;
	}

	[Fact]
	public void AWinShowsTheNewHighScoreAndTakesTheScreenshotBeforeTheMap ()
	{
		EnterDance ();
		// A stored MakeUp score of 300 must appear on the first place with the new-high sprite,
		// and the saved HighScore must equal that place's total.
		GameScoreManager.SharedScore.setModelWithoutItem (GameSceneNames.MakeUp, 300);
		Tap ("Dance_Beginner");
		UnityHost.Run (129f);
		Transform tFirst = Board ("NO1");
		Assert.Equal ("300", tFirst.FindChild ("UI - Label - ScoreMakeUp").GetComponent<UILabel> ().text);
		Assert.True (tFirst.FindChild ("UI - Sprite - NewHigh").gameObject.activeSelf);
		Assert.Equal (tFirst.FindChild ("UI - Label - ScoreTotal").GetComponent<UILabel> ().text, PlayerPrefs.GetInt ("HighScore").ToString ());

		// A tap on the board goes on to the awards.
		FingerGestures.Instance.Tap (new Vector2 (Screen.width / 2f, Screen.height / 2f));
		// A second after the tap the board is gone, the player plays qingzhu and stooge 1 plays
		// angery; 10 s later the screenshot file exists and the map is current.
		UnityHost.Run (1f);
		Assert.Null (GameObject.Find ("UI - GameObject - ScoreTotal - NO1(Clone)"));
		Assert.True (Player.IsPlaying ("qingzhu"));
		Assert.True (GameObject.Find ("stooge 1").GetComponent<Animation> ().IsPlaying ("angery"));
		UnityHost.Run (10f);
		Assert.True (File.Exists (Controller.ScreenshotPath));
		Assert.Equal (GameSceneId.Map, Controller.CurSceneId);
	}

	// A dance with no beat hit is lost; the record keeps its higher score.
	void LoseADance ()
	{
		EnterDance ();
		// Set after entering, so the saved 1000 stands against a dance with no hits: no place
		// shows new-high and the record keeps 1000.
		PlayerPrefs.SetInt ("HighScore", 1000);
		Tap ("Dance_Beginner");
		UnityHost.Run (129f);
		foreach (string tPlace in new[] { "NO1", "NO2", "NO3" })
			Assert.False (Board (tPlace).FindChild ("UI - Sprite - NewHigh").gameObject.activeSelf);
		UnityHost.Run (10f);
		Assert.Equal (1000, PlayerPrefs.GetInt ("HighScore"));
		Assert.True (Shown ("UI Panel - Popup DanceContinue"));
		// Clears the seen beats so that the restarted dance's buttons count as new.
		mSeenBeats.Clear ();
	}

	[Fact]
	public void ALossOffersTryAgainAfterARewardedVideoAndTheDanceStartsAfresh ()
	{
		LoseADance ();
		// Without a purchase, try again must show a rewarded video, then reset the score to 0,
		// show the dance name again and bring new beats in the same scene.
		string tLog = Printed (() => Tap ("Dance_TryAgain"));
		Assert.Contains ("location shown rewardedVideo", tLog);
		UnityHost.Run (0.5f);
		Assert.False (Shown ("UI Panel - Popup DanceContinue"));
		Assert.Equal ("0", Text ("Label - Tallenor - Score"));
		Assert.True (GameObject.Find ("Dance Name(Clone)") != null);
		NextBeat ();
		Assert.Equal (GameSceneId.Dance, Controller.CurSceneId);
	}

	[Fact]
	public void TryAgainIsFreeOnceThePartyIsBought ()
	{
		// Records the dance product's purchase and restores store products, running one frame
		// before the dance; after the loss, try again shows no video and closes the continue panel
		// at once.
		StoreBilling.RecordPurchase (GamePluginManager.ShareManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Dance));
		GamePluginManager.ShareManager.RestoreStoreProducts (pResult => { });
		UnityHost.Frame (UnityHost.FrameTime);
		LoseADance ();
		string tLog = Printed (() => Tap ("Dance_TryAgain"));
		Assert.DoesNotContain ("rewardedVideo", tLog);
		Assert.False (Shown ("UI Panel - Popup DanceContinue"));
		NextBeat ();
	}
}
