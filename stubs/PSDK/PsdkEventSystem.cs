// Stand-in for the TabTale PSDK's PsdkEventSystem: the events the game subscribes to, with its handlers' signatures.
using System;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public class PsdkEventSystem
	{
		public event Action onRewardedAdWillShowEvent;
		public event Action onRewardedAdIsReadyEvent;
		public event Action onRewardedAdIsNotReadyEvent;
		public event Action<bool> onRewardedAdDidClosedWithResultEvent;
		public event Action<string, long> onLocationLoadedEvent;
		public event Action<string, string> onLocationFailedEvent;
		public event Action<string, long> onShownEvent;
		public event Action<string, long> onClosedEvent;
		public event Action onConfigurationLoadedEvent;
		public event Action<bool> pauseGameMusicEvent;
		public event Action<bool> onBlockTouches;
		public event Action<AudioClip> onPlaySoundEvent;
		public event Action<AppLifeCycleResumeState> onResumeEvent;
		public event Action onBannerConfigurationUpdateEvent;
		public event Action onBannerFailedEvent;
		public event Action onBannerShownEvent;

		internal void RaiseRewardedAdWillShow() { var h = onRewardedAdWillShowEvent; if (h != null) h(); }
		internal void RaiseRewardedAdReady(bool ready) { var h = ready ? onRewardedAdIsReadyEvent : onRewardedAdIsNotReadyEvent; if (h != null) h(); }
		internal void RaiseRewardedAdClosed(bool shouldReward) { var h = onRewardedAdDidClosedWithResultEvent; if (h != null) h(shouldReward); }
		internal void RaiseLocationLoaded(string location) { var h = onLocationLoadedEvent; if (h != null) h(location, 1); }
		internal void RaiseLocationFailed(string location, string message) { var h = onLocationFailedEvent; if (h != null) h(location, message); }
		internal void RaiseShown(string location) { var h = onShownEvent; if (h != null) h(location, 1); }
		internal void RaiseClosed(string location) { var h = onClosedEvent; if (h != null) h(location, 1); }
		internal void RaiseResume(AppLifeCycleResumeState state) { var h = onResumeEvent; if (h != null) h(state); }
		internal void RaisePauseGameMusic(bool pause) { var h = pauseGameMusicEvent; if (h != null) h(pause); }
		internal void RaiseBlockTouches(bool block) { var h = onBlockTouches; if (h != null) h(block); }
	}
}
