// The start: what Unity does for the game here. It runs the frame loop on the simulated clock
// and reads typed commands on standard input, one a line; after each it runs half a second.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

static class Program
{
	static int Main ()
	{
		Console.WriteLine ("Commands: wait <seconds>, tree [name], quit");
		string tLine;
		while (!UnityHost.QuitRequested && (tLine = Console.ReadLine ()) != null) {
			string[] tWords = tLine.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (tWords.Length == 0)
				continue;
			string tArgument = tWords.Length > 1 ? tWords [1] : null;
			switch (tWords [0]) {
			case "wait":
				UnityHost.Run (float.Parse (tArgument ?? "1", CultureInfo.InvariantCulture));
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
			UnityHost.Run (0.5f);
		}
		return 0;
	}

	// The live objects, indented by depth, with their active state.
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
		if (tShown)
			pText.Append (' ', pDepth * 2).Append (tGo.name).Append (tGo.activeSelf ? "" : " (inactive)").AppendLine ();
		foreach (Transform tChild in pTrans)
			AppendTree (pText, tChild, tShown ? pDepth + 1 : pDepth, tShown ? null : pName);
	}
}
