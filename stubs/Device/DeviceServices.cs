// Stand-in for the device's own services reached through GamePluginManager: local
// notifications and the activity indicator. Each call is printed; nothing is shown.
using UnityEngine;

namespace NativePlugins
{
	public static class LocalNotifications
	{
		public static void CancelAll () { Debug.Log ("Notifications cancelled"); }
	}

	public static class ActivityIndicator
	{
		public static void Start (string pMessage) { Debug.Log ("Activity indicator: " + pMessage); }

		public static void Stop () { Debug.Log ("Activity indicator stopped"); }
	}
}
