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

		// Tells the host to end the program.
		public static void Quit () { UnityHost.Quit (); }
	}
}
