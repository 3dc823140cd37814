/*
 * Checks the game's state after boot and the services the controller offers to every scene, judged
 * only by their visible effects: the scene reached on start, the music switch, background-track
 * looping, saving on pause and quit, the screen mask, gesture hints, the app shelf, animation
 * sound events and moving a skinned model onto a rig. Each test steps the simulated host clock
 * with UnityHost.Run or Frame and then reads transforms, components or saved files, so each wait
 * must cover the tween or timer it checks. Saved data is checked by reading the prefs file or by
 * initialising a fresh GameData.
 */
using System.IO;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

// Boot and the global parts of GameMainController (B1, B4-B11, M1 in JOBS.md).
public class BootTests : GameTest
{
	[Fact]
	public void StartEntersTheMainSceneBehindAFadingWhiteMask ()
	{
		// Start must leave the controller on the Main scene, with a GameMainSceneManager and the
		// scene controller ready; a mask alpha of 0 shows that its fade has already finished.
		Assert.Equal (GameSceneId.Main, Controller.CurSceneId);
		Assert.IsType<GameMainSceneManager> (Scene);
		Assert.True (SceneController.IsReadyForScenePlay);
		Assert.Equal (0f, Controller.MainScreenMask.MaskColor.a);
		// The controller's own AudioSource carries the background track, here the clip named map;
		// the NPC name list shows that shared game data was loaded.
		Assert.Equal ("map", Controller.GetComponent<AudioSource> ().clip.name);
		Assert.NotEmpty (GameData.SharedData.CharacterNpcNames);
	}

	[Fact]
	public void MusicSwitchReachesEverySound ()
	{
		AudioSource tMusic = Controller.GetComponent<AudioSource> ();
		// This UIPlaySound is added after boot, so the switch must reach sound components that
		// exist when it is flipped.
		UIPlaySound tClick = Controller.ScreenRootTrans.gameObject.AddComponent<UIPlaySound> ();
		Assert.True (tMusic.isPlaying);

		// Off must stop the track, disable click sounds, zero NGUI's sound volume and disable the
		// dress controller's effects; on brings back the track and the click sound, but the volume
		// is not checked again.
		Controller.MusicIsOn = false;
		Assert.False (tMusic.isPlaying);
		Assert.False (tClick.enabled);
		Assert.Equal (0f, NGUITools.soundVolume);
		Assert.True (RenreRia.DressOrganization.TallenorDressController.SharedController.DressSoundEffectDisabled);

		Controller.MusicIsOn = true;
		Assert.True (tMusic.isPlaying);
		Assert.True (tClick.enabled);
	}

	[Fact]
	public void SameTrackKeepsTheLoopingAskedFor ()
	{
		AudioSource tMusic = Controller.GetComponent<AudioSource> ();
		var tTrack = new GameBgMusicContentInfo ("dance_music", 1f);
		// With no clip loaded, no track is playing.
		tMusic.clip = null;
		Assert.False (Controller.BgMusicIsPlaying (tTrack));
		// Repeating the same track must still apply each new loop flag, so looping follows the
		// last call: false, false, then true, then false.
		Controller.PlayBgMusic (tTrack, false);
		Controller.PlayBgMusic (tTrack, false);
		Assert.False (tMusic.loop);
		Controller.PlayBgMusic (tTrack, true);
		Assert.True (tMusic.loop);
		Controller.PlayBgMusic (tTrack, false);
		Assert.False (tMusic.loop);
	}

	[Fact]
	public void PauseSavesTheRecordAndResumeChecksTheDailyPresentAgain ()
	{
		// Sets a known key for the saved file to contain, and clears the flag so that its later
		// return to true can only come from the resume.
		PlayerPrefs.SetInt ("isFristOpenGame", 1);
		Controller.ShouldCheckDailyPresent = false;
		UnityHost.ApplicationPause (true);
		// Pausing the app must write the prefs out to playerprefs.txt at once.
		Assert.Contains ("isFristOpenGame", File.ReadAllText (Path.Combine (mDataFolder, "playerprefs.txt")));
		UnityHost.ApplicationPause (false);
		Assert.True (Controller.ShouldCheckDailyPresent);
	}

	[Fact]
	public void BackOnTheHomeSceneSavesAndQuits ()
	{
		GameData.SharedData.RemoveAds ();
		Back ();
		Assert.True (UnityHost.QuitRequested);
		// Points the host back at the test's data folder before the fresh GameData reads it, so
		// the removed-ads flag can only come from what was saved.
		UnityHost.DataFolder = mDataFolder;
		Assert.True (NextRunData ().AdsIsRemoved);
	}

	/// <summary>
	/// A newly initialised GameData holds only what was persisted, not the shared instance's
	/// memory.
	/// </summary>
	static GameData NextRunData ()
	{
		var tData = new GameData ();
		tData.Init ();
		return tData;
	}

	[Fact]
	public void ScreenMaskDimsBehindAPopupAndClearsAfter ()
	{
		TallenorUIScreenMask tMask = Controller.MainScreenMask;
		// The mask changes over time, so 0.4 s passes before each check; shown, it blocks touches
		// with its collider, sits at depth 13 and is half-transparent black.
		Controller.ShowScreenMask (true);
		UnityHost.Run (0.4f);
		Assert.True (Controller.ScreenPopupIsShowing);
		Assert.True (tMask.GetComponent<BoxCollider> ().enabled);
		Assert.Equal (13, tMask.GetComponent<UIWidget> ().depth);
		Assert.Equal (new Color (0f, 0f, 0f, 0.5f), tMask.MaskColor);

		Controller.ShowScreenMask (false);
		UnityHost.Run (0.4f);
		Assert.False (Controller.ScreenPopupIsShowing);
		Assert.False (tMask.GetComponent<BoxCollider> ().enabled);
		Assert.Equal (0f, tMask.MaskColor.a);
	}

	[Fact]
	public void GestureHintsHideOnceUsedAndStayHiddenNextTime ()
	{
		Transform tIcons = GameObject.FindWithTag ("UIPanel_GestureIcon").transform;
		// With Drag and Pinch reset for Map, using Drag hides its icon, and a second reset for the
		// same scene keeps it hidden while Pinch shows.
		Controller.GesturePromptResetIcons (GameSceneId.Map, TallenorGestureType.Drag, TallenorGestureType.Pinch);
		Assert.True (tIcons.FindChild ("Drag").gameObject.activeSelf);
		Controller.GesturePromptGestureUsed (GameSceneId.Map, TallenorGestureType.Drag);
		Assert.False (tIcons.FindChild ("Drag").gameObject.activeSelf);

		Controller.GesturePromptResetIcons (GameSceneId.Map, TallenorGestureType.Drag, TallenorGestureType.Pinch);
		Assert.False (tIcons.FindChild ("Drag").gameObject.activeSelf);
		Assert.True (tIcons.FindChild ("Pinch").gameObject.activeSelf);
	}

	[Fact]
	public void AppShelfSlidesInAndOut ()
	{
		Transform tShelf = GameObject.FindWithTag ("MoreApps_AppShelf").transform;
		// Local positions: shown at (-62, 50), hidden at (-62, -100); 1.2 s covers the slide in
		// and 0.6 s the slide out.
		Controller.ShowOrHideAppShelf (true);
		UnityHost.Run (1.2f);
		Assert.Equal (new Vector3 (-62f, 50f, 0f), tShelf.localPosition);
		Controller.ShowOrHideAppShelf (false);
		UnityHost.Run (0.6f);
		Assert.Equal (new Vector3 (-62f, -100f, 0f), tShelf.localPosition);
	}

	[Fact]
	public void AnimationSoundEventPlaysItsClipAndCleanFreesIt ()
	{
		GameObject tGo = Boot.Child (Controller.ScreenRootTrans.gameObject, "effect", typeof(AudioSource), typeof(Animation), typeof(GameUIAnimationScound));
		AnimationClip tClip = Boot.Clip (tGo.GetComponent<Animation> (), "pop", 1f);
		// By 0.5 s the event at 0 s has fired and the source holds the clip named by its string;
		// by 1.1 s the clean event at 1 s must have set the clip to null.
		tClip.AddEvent (new AnimationEvent { functionName = "playAniSound", stringParameter = "3.1", time = 0f });
		tClip.AddEvent (new AnimationEvent { functionName = "clean", time = 1f });
		AudioSource tSource = tGo.GetComponent<AudioSource> ();
		tGo.GetComponent<Animation> ().Play ("pop");
		UnityHost.Run (0.5f);
		Assert.Equal ("3.1", tSource.clip.name);
		UnityHost.Run (0.6f);
		Assert.Null (tSource.clip);
	}

	[Fact]
	public void SkinnedModelIsMovedOntoTheRigByBoneNames ()
	{
		// The prefab's dress_001 is skinned to its own doll Pelvis bone; loading it onto the
		// Player rig must rebind it to the rig's bone of that name and leave no prefab clone
		// behind.
		UnityHost.RegisterPrefab ("model_dress_test", pRoot => {
			Transform tBone = Boot.Child (Boot.Child (pRoot, "doll"), "doll Pelvis").transform;
			Boot.Child (pRoot, "dress_001", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ().bones = new[] { tBone };
		});
		GameObject tRig = GameObject.FindWithTag ("Player");
		Controller.LoadGameObjectModel (tRig, "model_dress_test");
		UnityHost.Frame (UnityHost.FrameTime);

		SkinnedMeshRenderer tMesh = tRig.transform.FindChild ("dress_001").GetComponent<SkinnedMeshRenderer> ();
		Assert.Same (GameObject.Find ("doll Pelvis").transform, tMesh.bones [0]);
		Assert.Null (GameObject.Find ("model_dress_test(Clone)"));

		Controller.UnloadGameObjectModel (tRig);
		UnityHost.Frame (UnityHost.FrameTime);
		Assert.Null (tRig.transform.FindChild ("dress_001"));
	}
}
