// Stand-in for the Unity engine's input (UnityEngine.Input): the keys the host holds down.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97,
	}

	public static class Input
	{
		internal static readonly Dictionary<KeyCode, int> sKeys = new Dictionary<KeyCode, int> ();

		// Where the finger last touched the screen, as Unity reports a touch on a phone.
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey (KeyCode pKey) { return sKeys.ContainsKey (pKey); }

		// True in the first frame that runs after the key went down.
		public static bool GetKeyDown (KeyCode pKey) { return sKeys.TryGetValue (pKey, out int tFrame) && tFrame == Time.frameCount; }

		// The host's side: a key pressed or released.
		public static void SetKey (KeyCode pKey, bool pDown)
		{
			if (!pDown)
				sKeys.Remove (pKey);
			else if (!sKeys.ContainsKey (pKey))
				sKeys [pKey] = Time.frameCount + 1;
		}
	}
}
