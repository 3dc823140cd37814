// Stand-in for TabTale's PSDK (ads, cross-promotion, analytics): every location reports ready;
// a shown location is printed and closes on a later frame, never in the same call, which
// PsdkEventSystem reports; analytics events are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public interface IPsdkLocationManagerService
	{
		bool IsLocationReady (string pLocation);
		long ReportLocation (string pLocation);
		long Show (string pLocation);
	}

	public class PsdkEventSystem
	{
		public static PsdkEventSystem Instance { get; } = new PsdkEventSystem ();

		// A location that was shown has closed: the location and its attributes.
		public event Action<string, long> onClosedEvent;

		internal void Closed (string pLocation)
		{
			if (onClosedEvent != null)
				onClosedEvent (pLocation, 0);
		}
	}

	public interface IPsdkAnalytics
	{
		void LogEvent (long pTargets, string pEventName, IDictionary<string, object> pEventParams, bool pTimed);
	}

	public class PSDKMgr : IPsdkLocationManagerService, IPsdkAnalytics
	{
		public static PSDKMgr Instance { get; } = new PSDKMgr ();

		public IPsdkLocationManagerService GetLocationManagerService () { return this; }

		public IPsdkAnalytics GetAnalyticsService () { return this; }

		public bool IsLocationReady (string pLocation) { return true; }

		public long ReportLocation (string pLocation)
		{
			Debug.Log ("PSDK: location reported " + pLocation);
			return 0;
		}

		public long Show (string pLocation)
		{
			Debug.Log ("PSDK: location shown " + pLocation);
			UnityHost.RunNextFrame (() => PsdkEventSystem.Instance.Closed (pLocation));
			return 0;
		}

		public void LogEvent (long pTargets, string pEventName, IDictionary<string, object> pEventParams, bool pTimed)
		{
			Debug.Log ("PSDK analytics: " + pEventName);
		}
	}
}
