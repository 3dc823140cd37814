// Stand-in for the Unity engine's camera (UnityEngine.Camera): the main camera is the active
// one tagged "MainCamera"; nothing is rendered. Every camera looks straight along z and maps
// world units to screen pixels evenly (orthographicSize is half the screen height in units),
// with its own position at the centre of the screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float orthographicSize = Screen.height / 2f;

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint (Vector3 pPosition)
		{
			Vector3 tOffset = pPosition - transform.position;
			return new Vector3 (tOffset.x * PixelsPerUnit + Screen.width / 2f, tOffset.y * PixelsPerUnit + Screen.height / 2f, tOffset.z);
		}

		public Vector3 WorldToViewportPoint (Vector3 pPosition)
		{
			Vector3 tScreen = WorldToScreenPoint (pPosition);
			return new Vector3 (tScreen.x / Screen.width, tScreen.y / Screen.height, tScreen.z);
		}

		public Ray ScreenPointToRay (Vector3 pPosition)
		{
			Vector3 tOrigin = ScreenToWorldPoint (pPosition);
			tOrigin.z = transform.position.z;
			return new Ray (tOrigin, new Vector3 (0f, 0f, 1f));
		}

		public Vector3 ScreenToWorldPoint (Vector3 pPosition)
		{
			return transform.position + new Vector3 ((pPosition.x - Screen.width / 2f) / PixelsPerUnit, (pPosition.y - Screen.height / 2f) / PixelsPerUnit, pPosition.z);
		}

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
