// The host's part of the dance: its levels (the stage objects the code finds by tag), the dance
// scene prefab with its UI, and the prefabs the dance loads by name.
using System;
using RenreRia.GlobalCommon;
using UnityEngine;

public static partial class Boot
{
	// The clips the dancers step through, 120 seconds in all.
	public static readonly string[] DanceOrder = { "dance01", "dance02", "dance03", "dance04" };

	/// <summary>
	/// Each name in CharacterClips is added as a 1.5-second clip, then each DanceOrder name as a
	/// 30-second clip; with four dance clips that is 4 × 30 = 120 seconds.
	/// </summary>
	public static void DancerClips (Animation pAnimation)
	{
		foreach (string tClip in CharacterClips)
			Clip (pAnimation, tClip, 1.5f);
		foreach (string tClip in DanceOrder)
			Clip (pAnimation, tClip, 30f);
	}

	// An object that plays its one clip when asked (Animation.Play ()).
	static GameObject Animated (GameObject pParent, string pName, string pTag, float pLength, params Type[] pComponents)
	{
		// The object is named and tagged as the caller asks; callers that pass a null tag (the UI
		// countdown objects) still get a named object.
		GameObject tGo = Tagged (pName, pTag, pParent, pComponents);
		Animation tAnimation = tGo.AddComponent<Animation> ();
		// The clip takes the object's own name, so "Position Award" gets a 3-second clip called
		// "Position Award", which becomes its default clip for Play().
		tAnimation.clip = Clip (tAnimation, pName, pLength);
		tAnimation.playAutomatically = false;
		return tGo;
	}

	// A camera path: the animated holder, and the point the camera stands at and the one it looks at.
	static GameObject CameraPath (string pTag, float pLength)
	{
		// The holder uses the tag as its name too, and its two children get the tag plus "_Pos" or
		// "_Focus" as both name and tag.
		GameObject tPath = Animated (null, pTag, pTag, pLength, typeof(AudioSource));
		// The stand point sits 10 units in front of the focus point at the same height of 0.4, so
		// the camera looks straight along z at the origin.
		Tagged (pTag + "_Pos", pTag + "_Pos", tPath).transform.position = new Vector3 (0f, 0.4f, -10f);
		Tagged (pTag + "_Focus", pTag + "_Focus", tPath).transform.position = new Vector3 (0f, 0.4f, 0f);
		return tPath;
	}

	static void DanceLevel ()
	{
		// Show Time is built before the list because it needs a second clip,
		// "Dance_UI_ShowTime_Appear", and a particle child beyond what Animated gives.
		GameObject tShowTime = Animated (null, "Dance Show Time", "DanceShowTime", 1f, typeof(AudioSource));
		Clip (tShowTime.GetComponent<Animation> (), "Dance_UI_ShowTime_Appear", 1f);
		Child (tShowTime, "Show Time Particles", typeof(ParticleSystem));
		// Both the Dance and Dance_02 levels build this same set of twelve roots; only the
		// spectrum meter has no tag.
		GameObject[] tRoots = {
			Tagged ("Show Time Effect", "ShowTimeEffect", null), Tagged ("Award Effect", "BanJiangEffect", null),
			Tagged ("spectrumMeterPrefab", null, null, typeof(spectrumMeter)),
			Tagged ("Dance Scene", "DanceScene", null), Tagged ("Dance Scene Effect", "DanceSceneEffect", null),
			CameraPath ("CameraEntrance", 3f), CameraPath ("CameraDance", 1f), CameraPath ("CameraCelebrate", 3f),
			Animated (null, "Position Award", "PositionAward", 3f), tShowTime,
			Tagged ("Dance Score Pos", "DanceScorePos", null), Tagged ("Dance Button Pos", "DanceButtonPos", null),
		};
		foreach (GameObject tRoot in tRoots)
			tRoot.SetActive (true);
	}

	/// <summary>
	/// With no ids this yields a bare child object holding no buttons.
	/// </summary>
	static GameObject Popup (GameObject pParent, string pName, params GameButtonId[] pIds)
	{
		GameObject tPopup = Child (pParent, pName);
		foreach (GameButtonId tId in pIds)
			Button (tPopup, tId);
		return tPopup;
	}

	static void DanceScene (GameObject pRoot, string pLevelName)
	{
		// The Resources.Load names below are the prefabs registered in DancePrefabs, so renaming a
		// registration means renaming it here; "as GameObject" leaves a field null if the load
		// returns no GameObject.
		GameDanceSceneManager tDance = pRoot.AddComponent<GameDanceSceneManager> ();
		tDance.DanceLevelName = pLevelName;
		tDance.mPopupDanceTutorial = Resources.Load ("UI Panel - Popup DanceTutorial") as GameObject;
		tDance.mPopupDancePause = Resources.Load ("UI Panel - Popup DancePause") as GameObject;
		tDance.mDollPrefab = Resources.Load ("Dancer") as GameObject;
		tDance.mShadowObjectPrefab = Resources.Load ("Dance Shadow") as GameObject;
		tDance.mDanceNamePrefab = Resources.Load ("Dance Name") as GameObject;
		tDance.mDancePartyQueenPrefab = Resources.Load ("Party Queen") as GameObject;
		tDance.mDanceOrder1 = DanceOrder;
		GameObject tUi = Child (pRoot, "UI Root (2D)");
		// The button starts on "dance_pause", its onSprite, and switches to "dance_play" as its
		// offSprite.
		GameUISwitchSpriteIDButton tPause = Sprite (tUi, "Dance_Pause", "dance_pause").AddComponent<GameUISwitchSpriteIDButton> ();
		tPause.buttonId = GameButtonId.Dance_Pause;
		tPause.contentData = new GameUISwitchSpriteButtonData { onSprite = "dance_pause", offSprite = "dance_play" };
		Button (tUi, GameButtonId.Dance_Map).name = "UI - Sprite Button (map)";
		Animation tRanking = Child (tUi, "UI - Texture - Score BG", typeof(Animation)).GetComponent<Animation> ();
		Clip (tRanking, "Dance_UI_Ranking_Appear", 0.5f);
		Clip (tRanking, "Dance_UI_Ranking_DisAppear", 0.5f);
		// Each dancer takes its y from the inline array by index, so Dancer1 sits at (-5, -9); a
		// fourth dancer would need a fourth y value.
		string[] tDancers = { "Tallenor", "Dancer1", "Dancer2" };
		for (int i = 0; i < tDancers.Length; i++) {
			UILabel tName = Label (tRanking.gameObject, "Label - " + tDancers [i]);
			tName.gameObject.AddComponent<AudioSource> ();
			tName.transform.localPosition = new Vector3 (-5f, new[] { 48f, -9f, -64f } [i], 0f);
			// The score label is nested under its name label, such as "Label - Tallenor - Score".
			Label (tName.gameObject, "Label - " + tDancers [i] + " - Score");
		}
		Animated (tUi, "UI - Texture - Read GO", null, 1f);
		Animated (tUi, "UI - Texture - 321", null, 3f);
		GameObject tCombo = Child (tUi, "Sprite - Combo", typeof(GameUIScoreEffects));
		// The combo label is a child of the combo sprite and is handed to its score effects.
		tCombo.GetComponent<GameUIScoreEffects> ().comboLabel = Label (tCombo, "Label - Combo");
		Clip (Child (tUi, "Sprite - AllCombo", typeof(Animation)).GetComponent<Animation> (), "Dance_UI_ShowAllCombo", 1f);
		// The tutorial variant offers the same two difficulty buttons.
		Popup (tUi, "UI Panel - Popup DanceHardSelect", GameButtonId.Dance_Beginner, GameButtonId.Dance_Master);
		Popup (tUi, "UI Panel - Popup DanceHardSelect_Tutorial", GameButtonId.Dance_Beginner, GameButtonId.Dance_Master);
		Popup (tUi, "UI Panel - Popup DanceContinue", GameButtonId.Dance_TryAgain, GameButtonId.Dance_Map);
		Popup (tUi, "UI Panel - Popup DanceContinue_01", GameButtonId.Dance_Map);
	}

	// A beat button: its timing ring "ClickEffects" shrinks from 1.5 through 0.5 at the beat (one
	// second after it shows) to below 0, when the show ends.
	static DanceSceneButtonClick BeatButton (GameObject pRoot)
	{
		pRoot.AddComponent<UISprite> ().spriteName = "dance_click";
		pRoot.AddComponent<BoxCollider> ();
		pRoot.AddComponent<UIPlaySound> ();
		Sprite (pRoot, "ClickEffects", "dance_click_ring").transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
		Child (pRoot, "Click Particles", typeof(ParticleSystem));
		DanceSceneButtonClick tButton = pRoot.AddComponent<DanceSceneButtonClick> ();
		// The order Perfect, Cool, Good, Miss must match the four field assignments below; each
		// result gets sprite "dance_" plus its lower-case name, shares the "Dance_UI_Cool_Effect"
		// clip and starts hidden.
		GameObject[] tEffects = new GameObject [4];
		string[] tNames = { "Perfect", "Cool", "Good", "Miss" };
		for (int i = 0; i < tEffects.Length; i++) {
			tEffects [i] = Child (pRoot, tNames [i], typeof(UISprite));
			tEffects [i].GetComponent<UISprite> ().spriteName = "dance_" + tNames [i].ToLowerInvariant ();
			Clip (tEffects [i].AddComponent<Animation> (), "Dance_UI_Cool_Effect", 0.5f);
			tEffects [i].SetActive (false);
		}
		tButton.mScorePerfect = tEffects [0];
		tButton.mScoreCool = tEffects [1];
		tButton.mScoreGood = tEffects [2];
		tButton.mScoreMiss = tEffects [3];
		Animation tAnimation = pRoot.AddComponent<Animation> ();
		tAnimation.clip = Clip (tAnimation, "Dance_Button_Show", 1.6f);
		// Only x is animated, from 1.5 at 0 s to -0.1 at 1.6 s, a drop of 1 per second: 0.5 at one
		// second, the beat, and below 0 at the end; the path "ClickEffects" ties the curve to the
		// ring child's name.
		tAnimation.clip.SetCurve ("ClickEffects", typeof(Transform), "localScale.x", AnimationCurve.Linear (0f, 1.5f, 1.6f, -0.1f));
		// At 1.6 s, the clip's end, the event calls onButtonShowEnd on the root's components.
		tAnimation.clip.AddEvent (new AnimationEvent { functionName = "onButtonShowEnd", time = 1.6f });
		return tButton;
	}

	static void ScoreTotal (GameObject pRoot)
	{
		// Five labels, "UI - Label - ScoreSpa" through "UI - Label - ScoreTotal".
		foreach (string tScore in new[] { "Spa", "MakeUp", "DressUp", "Dance", "Total" })
			Label (pRoot, "UI - Label - Score" + tScore);
		Child (pRoot, "UI - Sprite - NewHigh", typeof(UISprite)).GetComponent<UISprite> ().spriteName = "dance_new_high";
		Animation tStars = Child (pRoot, "UI - Obj - Stars", typeof(Animation)).GetComponent<Animation> ();
		// Nine star clips, stepping from 5 down to 1 by halves, each half a second long.
		foreach (string tStar in new[] { "5", "4_5", "4", "3_5", "3", "2_5", "2", "1_5", "1" })
			Clip (tStars, "Dance_UI_Star" + tStar, 0.5f);
	}

	static void DancePrefabs ()
	{
		UnityHost.RegisterLevel ("Dance", DanceLevel);
		UnityHost.RegisterLevel ("Dance_02", DanceLevel);
		// "Empty" builds nothing.
		UnityHost.RegisterLevel ("Empty", () => { });
		// The two scene manager prefabs differ only in the level name they hand to DanceScene.
		UnityHost.RegisterPrefab ("scene_manager_dance", pRoot => DanceScene (pRoot, "Dance"));
		UnityHost.RegisterPrefab ("scene_manager_dance_02", pRoot => DanceScene (pRoot, "Dance_02"));
		UnityHost.RegisterPrefab ("UI Panel - Popup DanceTutorial", pRoot => Button (pRoot, GameButtonId.Dance_Tutorial_Close));
		UnityHost.RegisterPrefab ("UI Panel - Popup DancePause", pRoot => {
			Button (pRoot, GameButtonId.Dance_Continue);
			Button (pRoot, GameButtonId.Dance_Map);
		});
		UnityHost.RegisterPrefab ("Dancer", pRoot => {
			DancerClips (pRoot.AddComponent<Animation> ());
			Child (pRoot, "doll");
		});
		UnityHost.RegisterPrefab ("Dance Shadow", pRoot => { });
		UnityHost.RegisterPrefab ("Dance Name", pRoot => Label (pRoot, "Label - Name"));
		UnityHost.RegisterPrefab ("Party Queen", pRoot => { });
		UnityHost.RegisterPrefab ("TrailBox", pRoot => { });
		// All three rank prefabs share one ScoreTotal builder and so have the same contents.
		foreach (string tRank in new[] { "NO1", "NO2", "NO3" })
			UnityHost.RegisterPrefab ("UI - GameObject - ScoreTotal - " + tRank, ScoreTotal);
		// The builder's returned component is dropped here; it stays on the object.
		UnityHost.RegisterPrefab ("UI - Sprite Button - Dance - Click", pRoot => BeatButton (pRoot));
		UnityHost.RegisterPrefab ("UI - Sprite Button - Dance - DoubleClick", pRoot => {
			DanceSceneButtonDoubleClick tButtons = pRoot.AddComponent<DanceSceneButtonDoubleClick> ();
			// Each of the two children is a full beat button with its own ring, results and
			// 1.6-second show clip.
			tButtons.mFirstButton = BeatButton (Child (pRoot, "UI - Sprite Button - Dance - Click 1"));
			tButtons.mSecondButton = BeatButton (Child (pRoot, "UI - Sprite Button - Dance - Click 2"));
		});
		UnityHost.RegisterPrefab ("common_screenshot_capture", pRoot => pRoot.AddComponent<GameScreenshotCapture> ());
	}
}
