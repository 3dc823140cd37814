// Stand-in for the device's own services reached through GamePluginManager: local
// notifications, the activity indicator, the parental gate and web pages. Each call is printed;
// nothing is shown.
using System;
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

namespace NativePlugins
{
	// The device's parental gate: a question only a grown-up can answer. The host gives the
	// answer (the start's "gate pass" or "gate fail").
	public static class ParentalGate
	{
		static Action<bool> sPending;

		public static void Show (Action<bool> pOnAnswer)
		{
			Debug.Log ("Parental gate shown");
			sPending = pOnAnswer;
		}

		public static void Answer (bool pPassed)
		{
			Action<bool> tPending = sPending;
			sPending = null;
			if (tPending != null)
				tPending (pPassed);
		}
	}

	// The device's web view: the page is printed.
	public static class WebPages
	{
		public static void Open (string pPage) { Debug.Log ("Web page opened: " + pPage); }
	}
}
