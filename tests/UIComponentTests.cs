/*
 * Builds UI components by hand, as their prefabs hold them, and runs frames through UnityHost to
 * check the app-shelf fading icon, the face button's background per state, the cross-promo
 * button's console log and the dance beat button's scoring. The constructor subscribes OnScore to
 * the static DanceSceneButton.sendScore event and Dispose removes it, so mScore records only what
 * beat buttons send during the current test. RunUntil steps frames until a condition holds or a
 * time budget runs out, which lets the timing tests give each phase an upper bound instead of a
 * fixed wait.
 */
using System;
using System.IO;
using RenreRia.EmbeddedAdvertising;
using UnityEngine;
using Xunit;

// The UI parts that prefabs hold: X5, X7, D6 and the beat button of N3 (JOBS.md).
public class UIComponentTests : EngineTest
{
	// The last score a beat button sent, -1 for none.
	int mScore = -1;

	/// <summary>
	/// sendScore is static, so each test instance adds its own handler here.
	/// </summary>
	public UIComponentTests () { DanceSceneButton.sendScore += OnScore; }

	void OnScore (int pScore) { mScore = pScore; }

	public override void Dispose ()
	{
		// Unsubscribing before the base cleanup keeps later tests' scores from reaching this
		// disposed instance.
		DanceSceneButton.sendScore -= OnScore;
		base.Dispose ();
	}

	/// <summary>
	/// Checks pDone before each frame and once more after the budget, so a condition already true
	/// costs no frame and one met on the final frame still counts; with a frame time of 0.1 s, a
	/// 0.4 s budget runs about four frames and then a last check.
	/// </summary>
	static bool RunUntil (Func<bool> pDone, float pSeconds)
	{
		for (float tTime = 0; tTime < pSeconds; tTime += UnityHost.FrameTime) {
			if (pDone ())
				return true;
			UnityHost.Frame (UnityHost.FrameTime);
		}
		return pDone ();
	}

	[Fact]
	public void AppShelfFadeDisplayFadesToEachIconInTurn ()
	{
		var tGo = new GameObject ("icon");
		UITexture tTexture = tGo.AddComponent<UITexture> ();
		TallenorAppShelfFadeDisplay tDisplay = tGo.AddComponent<TallenorAppShelfFadeDisplay> ();
		var tIcons = new[] { new Texture2D (), new Texture2D () };
		tDisplay.GameIcons = tIcons;

		// Each pass waits 1-3 s, fades out, swaps, fades in and waits 1-3 s again.
		Assert.True (RunUntil (() => tTexture.color.a < 1f, 3.2f));
		// The first swap installs icon 0, so an icon that showed nothing starts the cycle at index
		// 0.
		Assert.True (RunUntil (() => tTexture.mainTexture == tIcons [0], 0.4f));
		Assert.True (RunUntil (() => tTexture.color.a == 1f, 0.4f));
		// 6.7 s allows two 3 s waits plus the fades between one swap and the next.
		Assert.True (RunUntil (() => tTexture.mainTexture == tIcons [1], 6.7f));
		// After the last icon the cycle wraps back to the first.
		Assert.True (RunUntil (() => tTexture.mainTexture == tIcons [0], 6.7f));
		UnityHost.Run (0.4f);
		// Once the wrap's fade-in has run, no TweenColor is left on the object.
		Assert.Null (tGo.GetComponent<TweenColor> ());

		// An icon that already shows the first one at the start goes on to the second.
		var tShown = new GameObject ("shown icon");
		UITexture tShownTexture = tShown.AddComponent<UITexture> ();
		tShownTexture.mainTexture = tIcons [0];
		tShown.AddComponent<TallenorAppShelfFadeDisplay> ().GameIcons = tIcons;
		Assert.True (RunUntil (() => tShownTexture.mainTexture == tIcons [1], 6.4f));
	}

	[Fact]
	public void SelectFaceButtonShowsTheBackgroundOfItsState ()
	{
		var tGo = new GameObject ("face");
		SelectFaceButton tButton = tGo.AddComponent<SelectFaceButton> ();
		tButton.bgUiTexture = tGo.AddComponent<UITexture> ();
		tButton.selectBgTexture = new Texture2D ();
		tButton.unSelectBgTexture = new Texture2D ();

		// The Selected setter replaces bgUiTexture's texture immediately; Assert.Same checks it is
		// the very texture object.
		tButton.Selected = true;
		Assert.Same (tButton.selectBgTexture, tButton.bgUiTexture.mainTexture);
		tButton.Selected = false;
		Assert.Same (tButton.unSelectBgTexture, tButton.bgUiTexture.mainTexture);
	}

	[Fact]
	public void CrossPromoButtonShowsWhenReadyAndLogsImpressionAndClick ()
	{
		var tGo = new GameObject ("CpButton");
		// The object starts inactive so the button is added before activation takes place.
		tGo.SetActive (false);
		CrossPromoButton tButton = tGo.AddComponent<CrossPromoButton> ();
		var tOutput = new StringWriter ();
		TextWriter tConsole = Console.Out;
		// Console output is captured to read the log lines; the finally block restores it and
		// resets the static canLogImpression so other tests start clean.
		Console.SetOut (tOutput);
		try {
			tGo.SetActive (true);
			Assert.True (tGo.activeSelf);
			CrossPromoButton.canLogImpression = true;
			tButton.SetActive ();
			tButton.CrossPromoButtonClick ();
		} finally {
			Console.SetOut (tConsole);
			CrossPromoButton.canLogImpression = false;
		}
		string tLog = tOutput.ToString ();
		// The log must hold the impression and click event names and both BUTTON_PAGEABLE location
		// lines.
		Assert.Contains ("DressUp_cp_button_Imp", tLog);
		Assert.Contains ("location reported BUTTON_PAGEABLE", tLog);
		Assert.Contains ("DressUp_cp_button_click", tLog);
		Assert.Contains ("location shown BUTTON_PAGEABLE", tLog);
	}

	// A beat button as its prefab holds it: a collider, a sprite, the timing ring "ClickEffects"
	// and the four score effects.
	static DanceSceneButtonClick MakeBeatButton (bool pCanClick, float pRingScale)
	{
		var tGo = new GameObject ("UI - Sprite Button - Dance - Click");
		tGo.AddComponent<BoxCollider> ();
		tGo.AddComponent<UISprite> ().spriteName = "click";
		var tRing = new GameObject ("ClickEffects");
		tRing.transform.parent = tGo.transform;
		// The ring's scale sets the timing: 0.5 scores a press as 3 with the perfect effect, while
		// 1.5 is used for the unpressed miss.
		tRing.transform.localScale = Vector3.one * pRingScale;
		DanceSceneButtonClick tButton = tGo.AddComponent<DanceSceneButtonClick> ();
		GameObject[] tEffects = MakeScoreEffects ();
		tButton.mScorePerfect = tEffects [0];
		tButton.mScoreCool = tEffects [1];
		tButton.mScoreGood = tEffects [2];
		tButton.mScoreMiss = tEffects [3];
		tButton.init ();
		// Places the button at (120, -40) and picks the "click" or "unclick" sprite from
		// pCanClick.
		tButton.setButtonPosition (new TallenorDanceOneButtonClickData { ButtonPosX = 120, ButtonPosY = -40 }, pCanClick);
		return tButton;
	}

	[Fact]
	public void BeatButtonScoresAPressByItsRingAndGoesASecondLater ()
	{
		DanceSceneButtonClick tButton = MakeBeatButton (true, 0.5f);
		Assert.Equal (new Vector3 (120, -40, 0), tButton.transform.localPosition);

		UICamera.Notify (tButton.gameObject, "OnPress", true);
		Assert.Equal (3, mScore);
		Assert.True (tButton.mScorePerfect.activeSelf);
		// A scored press zeroes the collider and clears the sprite, so the button takes no second
		// hit.
		Assert.Equal (Vector3.zero, tButton.GetComponent<BoxCollider> ().size);
		Assert.Equal ("", tButton.GetComponent<UISprite> ().spriteName);

		// The press is scored once; the end of its show sends nothing more.
		mScore = -1;
		tButton.gameObject.SendMessage ("onButtonShowEnd", null);
		Assert.Equal (-1, mScore);
		UnityHost.Run (1.1f);
		// Assert.False uses Unity's object truth test, which is false once the button has been
		// destroyed.
		Assert.False (tButton);
	}

	[Fact]
	public void BeatButtonNotPressedInTimeSendsZeroAndShowsTheMiss ()
	{
		DanceSceneButtonClick tButton = MakeBeatButton (true, 1.5f);
		// A 2 s clip with an event at its end calls onButtonShowEnd the way the prefab's show
		// animation would.
		var tShow = new AnimationClip { length = 2f };
		tShow.AddEvent (new AnimationEvent { functionName = "onButtonShowEnd", time = 2f });
		tButton.gameObject.AddComponent<Animation> ().AddClip (tShow, "show");
		tButton.GetComponent<Animation> ().Play ("show");

		UnityHost.Run (2.1f);
		Assert.Equal (0, mScore);
		Assert.True (tButton.mScoreMiss.activeSelf);
		// A press after the miss changes nothing; mScore stays 0.
		UICamera.Notify (tButton.gameObject, "OnPress", true);
		Assert.Equal (0, mScore);
		UnityHost.Run (1.1f);
		Assert.False (tButton);
	}

	[Fact]
	public void BeatButtonThePlayerMayNotHitIgnoresPressesAndGoesAtItsEnd ()
	{
		DanceSceneButtonClick tButton = MakeBeatButton (false, 0.5f);
		Assert.Equal ("unclick", tButton.GetComponent<UISprite> ().spriteName);
		// With pCanClick false a press sends no score, so mScore keeps -1.
		UICamera.Notify (tButton.gameObject, "OnPress", true);
		Assert.Equal (-1, mScore);

		tButton.gameObject.SendMessage ("onButtonShowEnd", null);
		// The end of the show sends 0 for this button, and one frame later it is gone.
		Assert.Equal (0, mScore);
		UnityHost.Frame (UnityHost.FrameTime);
		Assert.False (tButton);
	}
}
