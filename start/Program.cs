// The start: what Unity does for the game here. It builds the boot scene, runs the frame loop
// on the simulated clock and reads typed commands on standard input, one a line; after each it
// runs half a second of frames. Debug lines and each new scene id are printed as they come.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

static class Program
{
	static GameSceneManagerBase sShownScene;
	static GameObject sPressed;

	static int Main ()
	{
		Console.WriteLine ("Commands: tap <name>, press <name> down|up, drag <dx> <dy>, drag2 <dx> <dy>, pinch <delta>, tapat <name>,"
			+ " gate pass|fail, back, pause, resume, wait <seconds>, tree [name], quit");
		Boot.Start ();
		Run (0.5f);
		string tLine;
		while (!UnityHost.QuitRequested && (tLine = Console.ReadLine ()) != null) {
			string[] tWords = tLine.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (tWords.Length == 0)
				continue;
			string tArgument = tWords.Length > 1 ? tWords [1] : null;
			switch (tWords [0]) {
			case "tap":
				// The release and the click go to the pressed object, whatever its collider is now.
				GameObject tTapped = Touch (tArgument, "OnPress", true);
				if (tTapped != null) {
					UICamera.Notify (tTapped, "OnPress", false);
					UICamera.Notify (tTapped, "OnClick", null);
				}
				break;
			case "press":
				int tSpace = (tArgument ?? "").LastIndexOf (' ');
				bool tDown = tSpace < 0 || tArgument.Substring (tSpace + 1) != "up";
				string tName = tSpace < 0 ? tArgument : tArgument.Substring (0, tSpace);
				GameObject tTouched = Touch (tName, "OnPress", tDown);
				sPressed = tDown ? tTouched : null;
				break;
			case "drag":
			case "drag2":
				string[] tMove = (tArgument ?? "0 0").Split (' ');
				Drag (new Vector2 (Number (tMove [0]), Number (tMove [1])), tWords [0] == "drag" ? 1 : 2);
				break;
			case "pinch":
				FingerGestures.Instance.Pinch (ScreenCenter, Number (tArgument));
				break;
			case "tapat":
				GameObject tTarget = Boot.Find (tArgument);
				if (tTarget == null) {
					Console.WriteLine ("Nothing named " + tArgument);
					continue;
				}
				Vector3 tOnScreen = Camera.main.WorldToScreenPoint (tTarget.transform.position);
				FingerGestures.Instance.Tap (new Vector2 (tOnScreen.x, tOnScreen.y));
				break;
			case "gate":
				NativePlugins.ParentalGate.Answer (tArgument == "pass");
				break;
			case "back":
				Input.SetKey (KeyCode.Escape, true);
				Run (UnityHost.FrameTime);
				Input.SetKey (KeyCode.Escape, false);
				break;
			case "pause":
				UnityHost.ApplicationPause (true);
				break;
			case "resume":
				UnityHost.ApplicationPause (false);
				break;
			case "wait":
				Run (tArgument == null ? 1f : Number (tArgument));
				break;
			case "tree":
				Console.Write (Tree (tArgument));
				break;
			case "quit":
				return 0;
			default:
				Console.WriteLine ("Unknown command: " + tLine);
				continue;
			}
			Run (0.5f);
		}
		return 0;
	}

	// A finger drags from the held object (NGUI gets OnDrag each step), or else from the centre.
	static void Drag (Vector2 pMove, int pFingers)
	{
		Vector2 tStart = ScreenCenter;
		if (sPressed != null) {
			Vector3 tAt = GameObject.FindWithTag ("UI_Root").GetComponent<Camera> ().WorldToScreenPoint (sPressed.transform.position);
			tStart = new Vector2 (tAt.x, tAt.y);
		}
		FingerGestures.Instance.Drag (tStart, pMove, pFingers);
		for (int i = 0; i < FingerGestures.MoveFrames && sPressed != null; i++) {
			Run (UnityHost.FrameTime);
			UICamera.Notify (sPressed, "OnDrag", new Vector2 (pMove.x / FingerGestures.MoveFrames, pMove.y / FingerGestures.MoveFrames));
		}
	}

	static Vector2 ScreenCenter { get { return new Vector2 (Screen.width / 2f, Screen.height / 2f); } }

	static float Number (string pText) { return float.Parse (pText ?? "0", CultureInfo.InvariantCulture); }

	// Frames until the time is up or the game quits, printing the scene when a new one is there.
	static void Run (float pSeconds)
	{
		for (float tTime = 0; tTime < pSeconds - 1e-4f && !UnityHost.QuitRequested; tTime += UnityHost.FrameTime) {
			UnityHost.Frame (UnityHost.FrameTime);
			GameSceneManagerBase tScene = GameMainController.SharedController?.GetComponentInChildren<GameSceneManagerBase> ();
			if (tScene != null && tScene != sShownScene) {
				sShownScene = tScene;
				Console.WriteLine ("Scene: " + tScene.SceneId);
			}
		}
	}

	// A touch reaches an active object whose collider, if it has one, is on and not of zero size;
	// returns the object touched, or null.
	static GameObject Touch (string pName, string pMessage, object pValue)
	{
		GameObject tGo = Boot.Find (pName);
		BoxCollider tCollider = tGo?.GetComponent<BoxCollider> ();
		if (tGo == null || (tCollider != null && (!tCollider.enabled || tCollider.size == Vector3.zero))) {
			Console.WriteLine ("Nothing to touch named " + pName);
			return null;
		}
		UICamera.Notify (tGo, pMessage, pValue);
		return tGo;
	}

	// The live objects, indented by depth, with their active state, scale and place when not
	// the default, sprites and texts.
	static string Tree (string pName)
	{
		var tText = new StringBuilder ();
		foreach (GameObject tRoot in UnityHost.Roots)
			AppendTree (tText, tRoot.transform, 0, pName);
		return tText.ToString ();
	}

	// With a name, only that object and what is below it.
	static void AppendTree (StringBuilder pText, Transform pTrans, int pDepth, string pName)
	{
		GameObject tGo = pTrans.gameObject;
		bool tShown = pName == null || tGo.name == pName;
		if (tShown) {
			pText.Append (' ', pDepth * 2).Append (tGo.name).Append (tGo.activeSelf ? "" : " (inactive)");
			UISprite tSprite = tGo.GetComponent<UISprite> ();
			if (tSprite != null)
				pText.Append (" sprite=").Append (tSprite.spriteName);
			if (pTrans.localScale != Vector3.one)
				pText.Append (" scale=").Append (pTrans.localScale.x.ToString ("0.##", CultureInfo.InvariantCulture));
			if (pTrans.localPosition != Vector3.zero)
				pText.Append (" at=").Append (pTrans.localPosition.x.ToString ("0", CultureInfo.InvariantCulture)).Append (',')
					.Append (pTrans.localPosition.y.ToString ("0", CultureInfo.InvariantCulture));
			UILabel tLabel = tGo.GetComponent<UILabel> ();
			if (tLabel != null)
				pText.Append (" text=\"").Append (tLabel.text).Append ('"');
			pText.AppendLine ();
		}
		foreach (Transform tChild in pTrans)
			AppendTree (pText, tChild, tShown ? pDepth + 1 : pDepth, tShown ? null : pName);
	}
}
