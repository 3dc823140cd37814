// Stand-in for the Unity engine's camera (UnityEngine.Camera): the main camera is the active
// one tagged "MainCamera"; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				GameObject tGo = GameObject.FindWithTag ("MainCamera");
				return tGo != null ? tGo.GetComponent<Camera> () : null;
			}
		}
	}

	public static class Screen
	{
		public static int width { get { return 1366; } }

		public static int height { get { return 768; } }
	}
}
