using System.Collections.Generic;
using TabTale.Plugins.PSDK;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The game's ads through the PSDK: interstitials between scenes and the app shelf.
	/// </summary>
	public class TallenorAdRewardController
	{
		private static TallenorAdRewardController mSharedController;

		public static TallenorAdRewardController SharedController
		{
			get
			{
				if(mSharedController == null)
				{
					mSharedController = new TallenorAdRewardController();
				}
				return mSharedController;
			}
		}

		/// <summary>
		/// Set when the interstitial that was shown has closed.
		/// </summary>
		public bool mInterstitialEnd;

		private string mInterstitialLocation;
		private IPsdkLocationManagerService mLocationManager;

		public void InitAdReward()
		{
			mLocationManager = PSDKMgr.Instance.GetLocationManagerService();
			PsdkEventSystem.Instance.onClosedEvent -= OnLocationClosed;
			PsdkEventSystem.Instance.onClosedEvent += OnLocationClosed;
		}

		private void OnLocationClosed(string pLocation, long pAttributes)
		{
			if(pLocation == mInterstitialLocation)
			{
				mInterstitialLocation = null;
				mInterstitialEnd = true;
			}
		}

		/// <summary>
		/// Shows the interstitial of that location when it is ready; false when nothing shows.
		/// </summary>
		public bool InterstitialShow(string pLocation)
		{
			if(!mLocationManager.IsLocationReady(pLocation)) return false;
			mInterstitialLocation = pLocation;
			mLocationManager.Show(pLocation);
			return true;
		}

		public bool AppShelfLocationIsReady(string pLocation)
		{
			return mLocationManager.IsLocationReady(pLocation);
		}

		public void AppShelfShow(string pLocation)
		{
			mLocationManager.Show(pLocation);
		}

		/// <summary>
		/// Whether the app shelf has loaded, so that it can slide in.
		/// </summary>
		public bool IsAppShelfLocationSucceed
		{
			get { return mLocationManager.IsLocationReady("moreApps"); }
		}
	}
}
