// Stand-in for the Unity engine's input (UnityEngine.Input): the keys the host holds down.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		A = 97,
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode pKey) { return sKeys.Contains (pKey); }

		// The host's side: a key pressed or released.
		public static void SetKey (KeyCode pKey, bool pDown)
		{
			if (pDown)
				sKeys.Add (pKey);
			else
				sKeys.Remove (pKey);
		}
	}
}
