// Stand-in for the TabTale PSDK's service interfaces (rewarded ads, locations, analytics, banners, app life cycle) and their do-nothing devices.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public enum AppLifeCycleResumeState { ALCRS_NEW_SESSION, ALCRS_RESTART_APP, ALCRS_RESUME }

	public interface IPsdkRewardedAds
	{
		bool IsAdReady();
		bool IsAdPlaying();
		bool ShowAd();
	}

	public interface IPsdkLocationManagerService
	{
		void ReportLocation(string location);
		bool IsLocationReady(string location);
		long Show(string location);
	}

	public interface IPsdkAnalytics
	{
		void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams, bool timed);
		void EndLogEvent(string eventName, IDictionary<string, object> eventParams);
		void ReportPurchase(string price, string currency, string productId);
	}

	public interface IPsdkBanners
	{
		bool Show();
		void Hide();
		float GetAdHeight();
		bool IsActive();
	}

	public interface IPsdkAppLifeCycleManager
	{
		void SetConfigParams(long sessionBreakSeconds, long maxSessionSeconds, long backgroundSeconds);
	}

	class PsdkRewardedAds : IPsdkRewardedAds
	{
		public bool IsAdReady() { return PsdkStandIn.sRewardedAdReady; }
		public bool IsAdPlaying() { return PsdkStandIn.sRewardedAdPlaying; }
		public bool ShowAd()
		{
			if (!PsdkStandIn.sRewardedAdReady) { Debug.Log("PSDK: no rewarded ad is ready to show"); return false; }
			Debug.Log("PSDK: rewarded ad shown");
			PsdkStandIn.sRewardedAdPlaying = true;
			var events = PsdkSingleton<PsdkEventSystem>.Instance;
			events.RaiseRewardedAdWillShow();
			var reward = PsdkStandIn.sRewardedAdResult;
			PsdkStandIn.NextFrame(() =>
			{
				PsdkStandIn.sRewardedAdPlaying = false;
				Debug.Log("PSDK: rewarded ad closed, reward " + reward);
				events.RaiseRewardedAdClosed(reward);
			});
			return true;
		}
	}

	class PsdkLocationManager : IPsdkLocationManagerService
	{
		// The game reports a location each time it asks whether it is ready (every frame while it waits): logged once.
		public void ReportLocation(string location) { if (PsdkStandIn.sReportedLocations.Add(location)) Debug.Log("PSDK: location reported " + location); }
		public bool IsLocationReady(string location) { return location != null && PsdkStandIn.sReadyLocations.Contains(location); }
		public long Show(string location)
		{
			if (!IsLocationReady(location)) { Debug.Log("PSDK: location " + location + " is not ready to show"); return 0; }
			Debug.Log("PSDK: location shown " + location);
			var events = PsdkSingleton<PsdkEventSystem>.Instance;
			events.RaiseShown(location);
			PsdkStandIn.NextFrame(() => { Debug.Log("PSDK: location closed " + location); events.RaiseClosed(location); });
			return 1;
		}
	}

	class PsdkAnalytics : IPsdkAnalytics
	{
		static string Params(IDictionary<string, object> p)
		{
			return p == null ? "{}" : "{" + string.Join(", ", p.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
		}
		public void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams, bool timed)
		{
			Debug.Log("PSDK analytics: LogEvent " + eventName + " " + Params(eventParams) + (timed ? " timed" : "") + " targets " + targets);
		}
		public void EndLogEvent(string eventName, IDictionary<string, object> eventParams)
		{
			Debug.Log("PSDK analytics: EndLogEvent " + eventName + " " + Params(eventParams));
		}
		public void ReportPurchase(string price, string currency, string productId)
		{
			Debug.Log("PSDK analytics: ReportPurchase " + productId + " " + price + " " + currency);
		}
	}

	class PsdkBanners : IPsdkBanners
	{
		public bool Show() { Debug.Log("PSDK: no banner ad to show"); return false; }
		public void Hide() { Debug.Log("PSDK: banners hidden"); }
		public float GetAdHeight() { return 0f; }
		public bool IsActive() { return false; }
	}

	class PsdkAppLifeCycleManager : IPsdkAppLifeCycleManager
	{
		public void SetConfigParams(long sessionBreakSeconds, long maxSessionSeconds, long backgroundSeconds)
		{
			Debug.Log("PSDK: app life cycle " + sessionBreakSeconds + "s break, " + maxSessionSeconds + "s session, " + backgroundSeconds + "s background");
		}
	}
}
