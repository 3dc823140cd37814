// Stand-in for the Unity engine's log (UnityEngine.Debug): each line goes to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object pMessage) { Console.WriteLine (pMessage); }

		public static void LogWarning (object pMessage) { Console.WriteLine ("Warning: " + pMessage); }

		public static void LogError (object pMessage) { Console.WriteLine ("Error: " + pMessage); }

		public static void LogException (Exception pException) { Console.WriteLine ("Exception: " + pException); }
	}
}
