using System;
using System.Collections;
using TabTale.Plugins.PSDK;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// The game's ads through the PSDK: interstitials between scenes, rewarded videos and the
	/// app shelf.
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
			if(pLocation == RewardedVideoLocation) mRewardedVideoEnd = true;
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

		private const string RewardedVideoLocation = "rewardedVideo";
		private bool mRewardedVideoEnd;

		/// <summary>
		/// Whether a rewarded video can be shown now.
		/// </summary>
		public bool IsAdReady()
		{
			return mLocationManager.IsLocationReady(RewardedVideoLocation);
		}

		/// <summary>
		/// Shows a rewarded video and waits for it to close; pOnFinished gets whether it was
		/// watched, which a video that could not be shown was not.
		/// </summary>
		public IEnumerator PlayRewardVideo(Action<bool> pOnFinished)
		{
			if(!IsAdReady())
			{
				pOnFinished(false);
				yield break;
			}
			mRewardedVideoEnd = false;
			mLocationManager.Show(RewardedVideoLocation);
			while(!mRewardedVideoEnd)
			{
				yield return null;
			}
			pOnFinished(true);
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
