// Test hooks of the PSDK stand-in (no TabTale counterpart): which ads and locations are ready, the reward, the resume,
// music-pause and touch-block events;
// Reset is a new device: nothing ready, no handler subscribed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public static class PsdkStandIn
	{
		internal static bool sRewardedAdReady;
		internal static bool sRewardedAdPlaying;
		internal static bool sRewardedAdResult = true;
		internal static readonly HashSet<string> sReadyLocations = new HashSet<string>();
		internal static readonly HashSet<string> sReportedLocations = new HashSet<string>();

		public static void SetRewardedAdReady(bool ready)
		{
			if (sRewardedAdReady == ready) return;
			sRewardedAdReady = ready;
			PsdkSingleton<PsdkEventSystem>.Instance.RaiseRewardedAdReady(ready);
		}
		public static void SetRewardedAdResult(bool shouldReward) { sRewardedAdResult = shouldReward; }
		public static void SetLocationReady(string location, bool ready)
		{
			if (ready ? !sReadyLocations.Add(location) : !sReadyLocations.Remove(location)) return;
			if (ready) PsdkSingleton<PsdkEventSystem>.Instance.RaiseLocationLoaded(location);
			else PsdkSingleton<PsdkEventSystem>.Instance.RaiseLocationFailed(location, "not ready");
		}
		public static void RaiseResume(AppLifeCycleResumeState state) { PsdkSingleton<PsdkEventSystem>.Instance.RaiseResume(state); }
		/// <summary>What the SDK asks of the game while its own screen (an ad) is up: music paused, touches blocked.</summary>
		public static void RaisePauseGameMusic(bool pause) { PsdkSingleton<PsdkEventSystem>.Instance.RaisePauseGameMusic(pause); }
		public static void RaiseBlockTouches(bool block) { PsdkSingleton<PsdkEventSystem>.Instance.RaiseBlockTouches(block); }
		public static void Reset()
		{
			sRewardedAdReady = false;
			sRewardedAdPlaying = false;
			sRewardedAdResult = true;
			sReadyLocations.Clear();
			sReportedLocations.Clear();
			sPending.Clear();
			PsdkSingleton<PsdkEventSystem>.Forget();
		}

		// An ad closes on the frame after it was shown, as the SDK answers after the game's own call returns.
		static readonly List<Action> sPending = new List<Action>();
		static PsdkStandInRunner sRunner;
		internal static void NextFrame(Action action)
		{
			sPending.Add(action);
			if (sRunner == null)
			{
				var go = new GameObject("PSDK");
				UnityEngine.Object.DontDestroyOnLoad(go);
				sRunner = go.AddComponent<PsdkStandInRunner>();
			}
		}
		internal static void RunPending()
		{
			var due = sPending.ToArray();
			sPending.Clear();
			foreach (var a in due) a();
		}
	}

	class PsdkStandInRunner : MonoBehaviour
	{
		void Update() { PsdkStandIn.RunPending(); }
		// The app back from the background resumes its session.
		void OnApplicationPause(bool paused) { if (!paused) PsdkSingleton<PsdkEventSystem>.Instance.RaiseResume(AppLifeCycleResumeState.ALCRS_RESUME); }
	}
}
