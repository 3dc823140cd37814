// Stand-in for TabTale's PSDK (ads, cross-promotion, analytics): every location reports ready,
// a shown location is only printed, and analytics events are printed.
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
			return 0;
		}

		public void LogEvent (long pTargets, string pEventName, IDictionary<string, object> pEventParams, bool pTimed)
		{
			Debug.Log ("PSDK analytics: " + pEventName);
		}
	}
}
