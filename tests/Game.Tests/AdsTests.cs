using System.Collections.Generic;
using System.Linq;
using Play;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the game logs while a test runs (the PSDK stand-in writes ads and analytics there), and the exceptions
	/// that the player loop caught and logged, with their stacks.</summary>
	public abstract class LoggedGameTest : GameTest
	{
		/// <summary>
		/// Messages are kept in arrival order; a test may clear this list partway through so that a
		/// later Logged check sees only what came after.
		/// </summary>
		protected readonly List<string> Log = new List<string>();
		/// <summary>
		/// An entry is added only for LogType.Exception, and holds the message, a newline, then the
		/// stack.
		/// </summary>
		protected readonly List<string> Exceptions = new List<string>();

		/// <summary>
		/// The subscription sits in the constructor body, which runs after the GameTest
		/// constructor, so anything logged while the base constructor sets the game up is not
		/// captured.
		/// </summary>
		protected LoggedGameTest() { Application.logMessageReceived += Record; }

		void Record(string message, string stack, LogType type)
		{
			Log.Add(message);
			if (type == LogType.Exception) Exceptions.Add(message + "\n" + stack);
		}

		/// <summary>
		/// This is a case-sensitive substring test over every line kept so far, so the expected
		/// texts in the tests can be fragments of longer lines.
		/// </summary>
		protected bool Logged(string text) { return Log.Any(l => l.Contains(text)); }

		public override void Dispose()
		{
			// Application.logMessageReceived is static and would otherwise keep this instance
			// subscribed. Unsubscribing first also means nothing logged during base.Dispose is
			// recorded.
			Application.logMessageReceived -= Record;
			base.Dispose();
		}
	}

	public class AdsTests : LoggedGameTest
	{
		static TallenorAdRewardController Ads { get { return TallenorAdRewardController.SharedController; } }

		[Fact]
		public void TitleClicksAndSceneTimesAreLoggedAsAnalytics()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.True(Logged("PSDK analytics: LogEvent Cover_Page {Clicks=Play} targets 1"));
			Assert.True(Logged("PSDK analytics: EndLogEvent Cover_duration_unlocked"));
			Assert.True(Logged("PSDK analytics: LogEvent Map_duration_unlocked {} timed"));
		}

		/// <summary>
		/// Waits through PlayerLoop.RunUntil with a limit of 30. If that limit passes with no
		/// callback, the result is null rather than false, so Assert.False fails instead of
		/// mistaking a hang for "no reward".
		/// </summary>
		bool? PlayRewardVideo()
		{
			bool? reward = null;
			Controller.StartCoroutine(Ads.PlayRewardVideo(r => reward = r));
			return PlayerLoop.RunUntil(() => reward.HasValue, 30) ? reward : null;
		}

		[Fact]
		public void RewardedVideoPaysOutWhenAnAdIsReadyWithTheMusicPausedWhileItPlays()
		{
			PsdkStandIn.SetRewardedAdReady(true);
			bool? reward = null;
			Controller.StartCoroutine(Ads.PlayRewardVideo(r => reward = r));
			// This is checked before any frame runs, so the coroutine must have paused the music
			// by the time StartCoroutine returns.
			Assert.False(Controller.MusicIsOn);
			Assert.True(PlayerLoop.RunUntil(() => reward.HasValue, 30));
			Assert.True(reward);
			Assert.True(Logged("PSDK: rewarded ad shown"));
			Assert.True(Controller.MusicIsOn);
		}

		[Fact]
		public void RewardedVideoReportsNoRewardWithoutAReadyAdWhenSkippedOrOnceAdsAreRemoved()
		{
			Assert.False(PlayRewardVideo());
			Assert.False(Logged("PSDK: rewarded ad shown"));

			PsdkStandIn.SetRewardedAdReady(true);
			PsdkStandIn.SetRewardedAdResult(false);
			Assert.False(PlayRewardVideo());
			Assert.True(Logged("PSDK: rewarded ad shown"));

			PsdkStandIn.SetRewardedAdResult(true);
			GameData.SharedData.RemoveAds();
			// Clearing is needed because the second phase already logged "rewarded ad shown", and
			// that line would make the next Assert.False fail.
			Log.Clear();
			Assert.False(PlayRewardVideo());
			Assert.False(Logged("PSDK: rewarded ad shown"));
		}

		[Fact]
		public void AdReadinessChangesReachTheScenesRefreshHandlers()
		{
			int refreshed = 0;
			// The handler is added before either change, so it counts both. Each readiness change
			// is expected to raise the event once, which gives 2.
			Ads.RefreshRvEvent += () => refreshed++;
			PsdkStandIn.SetRewardedAdReady(true);
			PsdkStandIn.SetRewardedAdReady(false);
			Assert.Equal(2, refreshed);
		}

		[Fact]
		public void WhileTheSdkScreenIsUpMusicPausesAndTouchesAreBlocked()
		{
			PlayerLoop.RunFrames(5);
			PsdkStandIn.RaisePauseGameMusic(true);
			PsdkStandIn.RaiseBlockTouches(true);
			Assert.False(Controller.MusicIsOn);
			Click("Main_Start");
			PlayerLoop.RunFrames(5);
			// Five frames after the click, the scene is still Main, which shows the click was
			// swallowed while touches were blocked.
			Assert.Equal(GameSceneId.Main, Controller.CurrentSceneId);
			PsdkStandIn.RaiseBlockTouches(false);
			PsdkStandIn.RaisePauseGameMusic(false);
			Assert.True(Controller.MusicIsOn);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
		}

		[Fact]
		public void ALaunchAndAReturnFromTheBackgroundShowTheSessionStartOnceReadyUnlessAdsAreRemoved()
		{
			// The launch opened a new session: the location is asked for every second until it is ready.
			PlayerLoop.RunSeconds(2);
			Assert.True(Logged("sessionStart not ready!!"));
			PsdkStandIn.SetLocationReady("sessionStart", true);
			PlayerLoop.RunSeconds(1.1f);
			Assert.True(Logged("PSDK: location shown sessionStart"));

			Log.Clear();
			// A pause followed at once by a resume stands for leaving for the background and
			// coming back; the test expects the session location to show again.
			PlayerLoop.Pause(true);
			PlayerLoop.Pause(false);
			PlayerLoop.RunFrames(5);
			Assert.True(Logged("PSDK: location shown sessionStart"));

			GameData.SharedData.RemoveAds();
			PlayerLoop.Pause(true);
			Log.Clear();
			Relaunch();
			PlayerLoop.RunSeconds(2);
			// The relaunch still opens a new session, but with ads removed the session location
			// must not be shown.
			Assert.True(Logged("PSDK resumed with state: ALCRS_NEW_SESSION"));
			Assert.False(Logged("PSDK: location shown sessionStart"));
		}

		void EnterDressup()
		{
			EnterThrough("Building_Dressup", GameSceneId.Dressup);
		}

		[Fact]
		public void SceneTransitionAdShowsOnTheWayIntoAGameSceneAfterTheFirstLaunch()
		{
			// Relaunching means this is no longer the first launch, so the grace that
			// PassTheFirstLaunchGrace has to wait out in other tests does not apply here.
			Relaunch();
			PsdkStandIn.SetLocationReady("sceneTransitions", true);
			EnterDressup();
			Assert.True(Logged("PSDK: location shown sceneTransitions"));
			Assert.True(Logged("PSDK: location closed sceneTransitions"));
		}

		[Fact]
		public void SceneTransitionAdStaysAwayWhileAdsAreRemoved()
		{
			GameData.SharedData.RemoveAds();
			PlayerLoop.Pause(true);
			Relaunch();
			PsdkStandIn.SetLocationReady("sceneTransitions", true);
			EnterDressup();
			Assert.False(Logged("PSDK: location shown sceneTransitions"));
		}

		// The first launch of a version keeps scene transition ads away for 120 whole one-second waits.
		static void PassTheFirstLaunchGrace()
		{
			// FrameSeconds is restored in finally because PlayerLoop's settings outlive this test.
			// At 0.25 s per frame, 130 seconds is 520 frames, which covers the 120 one-second
			// waits with 10 seconds to spare.
			var frame = PlayerLoop.FrameSeconds;
			PlayerLoop.FrameSeconds = 0.25f;
			try { PlayerLoop.RunSeconds(130f); }
			finally { PlayerLoop.FrameSeconds = frame; }
		}

		[Fact]
		public void SceneTransitionAdWaitsOutTheFirstLaunchGraceThenShowsAndEnds()
		{
			PsdkStandIn.SetLocationReady("sceneTransitions", true);
			// Ready but still within the first-launch grace, so the call must refuse to show.
			Assert.False(Ads.ShowSceneTransitionLocation());
			PassTheFirstLaunchGrace();
			// Resetting the flag makes the check below prove that this show ended it, not an
			// earlier one.
			Ads.isSceneTransitionLocationEnd = false;
			Assert.True(Ads.ShowSceneTransitionLocation());
			PlayerLoop.RunFrames(2);
			Assert.True(Ads.isSceneTransitionLocationEnd);
		}

		[Fact]
		public void SceneTransitionAdThatIsNotReadyIsNotShown()
		{
			// The grace is passed, but the location was never made ready, so the refusal and the
			// "not ready" line come from readiness alone.
			PassTheFirstLaunchGrace();
			Assert.False(Ads.ShowSceneTransitionLocation());
			Assert.True(Logged("sceneTransitions not ready!!"));
		}
	}
}
