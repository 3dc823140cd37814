// Stand-in for the Unity engine's saved preferences (UnityEngine.PlayerPrefs): kept in memory
// and written to a file in UnityHost.DataFolder by Save(); read back from there on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		static string FilePath { get { return Path.Combine (UnityHost.DataFolder, "playerprefs.txt"); } }

		// Each line is a type letter, the key and the value, the last two escaped.
		static Dictionary<string, object> Values {
			get {
				if (sValues != null)
					return sValues;
				sValues = new Dictionary<string, object> ();
				if (File.Exists (FilePath))
					foreach (string tLine in File.ReadAllLines (FilePath)) {
						string[] tParts = tLine.Split ('\t');
						if (tParts.Length != 3)
							continue;
						string tKey = Uri.UnescapeDataString (tParts [1]);
						string tValue = Uri.UnescapeDataString (tParts [2]);
						if (tParts [0] == "i")
							sValues [tKey] = int.Parse (tValue, CultureInfo.InvariantCulture);
						else
							sValues [tKey] = tValue;
					}
				return sValues;
			}
		}

		internal static void Forget () { sValues = null; }

		public static bool HasKey (string pKey) { return Values.ContainsKey (pKey); }

		public static int GetInt (string pKey) { return GetInt (pKey, 0); }

		public static int GetInt (string pKey, int pDefault) { return Values.TryGetValue (pKey, out object tValue) && tValue is int tInt ? tInt : pDefault; }

		public static void SetInt (string pKey, int pValue) { Values [pKey] = pValue; }

		public static string GetString (string pKey) { return Values.TryGetValue (pKey, out object tValue) && tValue is string tString ? tString : ""; }

		public static void SetString (string pKey, string pValue) { Values [pKey] = pValue; }

		public static void Save ()
		{
			var tLines = new List<string> ();
			foreach (var tPair in Values)
				tLines.Add ((tPair.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString (tPair.Key) + "\t" +
					Uri.EscapeDataString (Convert.ToString (tPair.Value, CultureInfo.InvariantCulture)));
			Directory.CreateDirectory (UnityHost.DataFolder);
			File.WriteAllLines (FilePath, tLines);
		}
	}
}
