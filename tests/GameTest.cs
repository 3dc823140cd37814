using System.Reflection;
using RenreRia.SceneManagement;
using UnityEngine;

// A test of the whole game: the boot scene the start builds, on a fresh record.
public abstract class GameTest : EngineTest
{
	protected GameTest ()
	{
		// These are one object for the whole run of the game; each test is a new run.
		Forget (typeof(GameData), "mSharedInstance");
		Forget (typeof(GameScoreManager), "mSharedInstance");
		Forget (typeof(RenreRia.DressOrganization.TallenorDressController), "mSharedController");
		Forget (typeof(RenreRia.DressOrganization.TallenorDressAssetManager), "mSharedManager");
		Boot.Start ();
		UnityHost.Run (1.5f);
	}

	static void Forget (System.Type pType, string pField)
	{
		pType.GetField (pField, BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
	}

	protected static GameMainController Controller { get { return GameMainController.SharedController; } }

	protected static ITallenorSceneManagerController SceneController { get { return Controller; } }

	protected static GameSceneManagerBase Scene { get { return Controller.GetComponentInChildren<GameSceneManagerBase> (); } }

	// A touch as the start delivers it.
	protected static void Tap (string pName)
	{
		GameObject tGo = Boot.Find (pName);
		UICamera.Notify (tGo, "OnPress", true);
		UICamera.Notify (tGo, "OnPress", false);
		UICamera.Notify (tGo, "OnClick", null);
		UnityHost.Run (0.5f);
	}

	// A returning player goes from home to the map, then through an area button to its scene.
	protected static void EnterFromMap (string pButton, GameSceneId pScene)
	{
		GameData.SharedData.isFristOpenGame = 1;
		Tap ("Common_Next");
		UnityHost.Run (4f);
		Tap (pButton);
		UnityHost.Run (8f);
		Xunit.Assert.Equal (pScene, Controller.CurSceneId);
	}

	// What the game prints while the action runs.
	protected static string Printed (System.Action pAction)
	{
		var tOutput = new System.IO.StringWriter ();
		System.IO.TextWriter tConsole = System.Console.Out;
		System.Console.SetOut (tOutput);
		try {
			pAction ();
		} finally {
			System.Console.SetOut (tConsole);
		}
		return tOutput.ToString ();
	}

	protected static void Back ()
	{
		Input.SetKey (KeyCode.Escape, true);
		UnityHost.Frame (UnityHost.FrameTime);
		Input.SetKey (KeyCode.Escape, false);
		UnityHost.Run (0.5f);
	}
}
