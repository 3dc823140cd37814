// Stand-in for the Unity engine's application object (UnityEngine.Application).
namespace UnityEngine
{
	public static class Application
	{
		public static string temporaryCachePath { get { return UnityHost.DataFolder; } }

		// Tells the host to end the program.
		public static void Quit () { UnityHost.Quit (); }
	}
}
