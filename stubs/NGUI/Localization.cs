// Stand-in for NGUI's Localization: the texts come from the game's Resources/Localization.txt,
// one "key=text" a line; an unknown key is returned as it is.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> sTexts;

	public static string Get (string pKey)
	{
		if (sTexts == null) {
			sTexts = new Dictionary<string, string> ();
			var tFile = Resources.Load ("Localization", typeof(TextAsset)) as TextAsset;
			if (tFile != null)
				foreach (string tLine in tFile.text.Split ('\n')) {
					int tEquals = tLine.IndexOf ('=');
					if (tEquals > 0)
						sTexts [tLine.Substring (0, tEquals).Trim ()] = tLine.Substring (tEquals + 1).Trim ();
				}
		}
		return sTexts.TryGetValue (pKey, out string tText) ? tText : pKey;
	}
}
