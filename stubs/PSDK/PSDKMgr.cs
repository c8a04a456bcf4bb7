// Stand-in for the TabTale PSDK's PSDKMgr: setup (which starts the app life cycle's session), the service getters and the
// back key, on a device with no ads.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public class PSDKMgr
	{
		static readonly PSDKMgr sInstance = new PSDKMgr();
		public static PSDKMgr Instance { get { return sInstance; } }

		readonly IPsdkRewardedAds mRewardedAds = new PsdkRewardedAds();
		readonly IPsdkLocationManagerService mLocations = new PsdkLocationManager();
		readonly IPsdkAnalytics mAnalytics = new PsdkAnalytics();
		readonly IPsdkBanners mBanners = new PsdkBanners();
		readonly IPsdkAppLifeCycleManager mAppLifeCycle = new PsdkAppLifeCycleManager();

		public bool Setup(string configJson, string language)
		{
			Debug.Log("PSDK: setup");
			// The app life cycle opens a new session once the SDK is set up, answering on the next frame.
			PsdkStandIn.NextFrame(() => PsdkSingleton<PsdkEventSystem>.Instance.RaiseResume(AppLifeCycleResumeState.ALCRS_NEW_SESSION));
			return true;
		}
		public void AppIsReady() { Debug.Log("PSDK: app is ready"); }
		public bool OnBackPressed() { return false; }

		public IPsdkRewardedAds GetRewardedAdsService() { return mRewardedAds; }
		public IPsdkLocationManagerService GetLocationManagerService() { return mLocations; }
		public IPsdkAnalytics GetAnalyticsService() { return mAnalytics; }
		public IPsdkBanners GetBannersService() { return mBanners; }
		public IPsdkAppLifeCycleManager GetAppLifecycleManager() { return mAppLifeCycle; }
	}
}
