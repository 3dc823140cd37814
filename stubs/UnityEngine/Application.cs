// Stand-in for the Unity engine's application object (UnityEngine.Application).
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		// This machine counts as online.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string temporaryCachePath { get { return UnityHost.DataFolder; } }

		public static string streamingAssetsPath { get { return UnityHost.StreamingAssetsFolder; } }

		// The level's objects replace the last level's on the next frame.
		public static void LoadLevel (string pName) { UnityHost.LoadLevel (pName); }

		// No renderer here: the screenshot is written as an empty placeholder file.
		public static void CaptureScreenshot (string pPath) { System.IO.File.WriteAllBytes (pPath, new byte [0]); }

		// Tells the host to end the program.
		public static void Quit () { UnityHost.Quit (); }
	}
}
