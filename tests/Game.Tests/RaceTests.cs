/*
 * Drives the race scene through the game's own input and frame loop. ToRace goes from the title to
 * the map and into the race, and most tests then clear the first race's teaching run with
 * TeachThrough. The tests poll state with Until and read private fields of the race manager by
 * reflection through Get. mRace keeps the manager found on entry, and the restart tests compare it
 * with SharedRaceController to see a new one appear. Timing rests on frames and on Time.timeScale,
 * which the teaching tips and the pause panel drop to 0 and later raise back to 1.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The race, reached from the map as the player does: countdown, teaching run, swipes, buttons, track, result.</summary>
	public class RaceTests : LoggedGameTest
	{
		/// <summary>
		/// Set by ToRace once the scene is Race. The restart tests compare it with the live
		/// SharedRaceController, and one of them reassigns it to the new manager afterwards.
		/// </summary>
		GameRaceSceneManager mRace;

		/// <summary>
		/// Walks from the runtime type up through each base type, so private members declared on a
		/// parent class are found too. On one type a field is tried before a property of the same
		/// name. If no type in the chain has the member, it throws ArgumentException with the name,
		/// so a renamed member fails the test instead of reading as null.
		/// </summary>
		static object Get(object o, string member)
		{
			for (var t = o.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(member, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return f.GetValue(o);
				var p = t.GetProperty(member, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (p != null) return p.GetValue(o, null);
			}
			throw new ArgumentException(member);
		}

		/// <summary>
		/// The flow state is compared as text, so tests name states such as CountDownFlow and
		/// RaceFlow without the enum type.
		/// </summary>
		string Status { get { return Get(mRace, "mPlayStatus").ToString(); } }
		Transform Root { get { return Controller.SceneCharacterRootTrans; } }
		/// <summary>
		/// The local x of the character's parent: 0 in the middle lane, about -2.2 after one left
		/// swipe, as the lane tests assert.
		/// </summary>
		float Lane { get { return Controller.SceneCharaterParentTrans.localPosition.x; } }

		/// <summary>Title, map (its first power tip closed), power raised as the feed scene does, Building_Race.</summary>
		void ToRace()
		{
			// A few frames let the title scene finish starting before its button is clicked.
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			CloseMapTip();
			// Power of 100 is what the countdown test expects to see still at 99 to 100 during the
			// countdown and at 0 once the race runs.
			GameStrengthController.SharedController.AddStrengthValue(100f, 0f);
			Click("Building_Race");
			Assert.True(GoesTo(GameSceneId.Race));
			// Read only after the scene has switched, when the static points at the new race
			// manager.
			mRace = GameRaceSceneManager.SharedRaceController;
		}

		/// <summary>The map's power tip (dress-up on a first map, shower or hospital after a race), closed.</summary>
		static void CloseMapTip()
		{
			// The tip may never show. Waiting up to 600 frames and returning without a click keeps
			// the helper usable either way. The frames before and after the click let the tip's
			// buttons react and let it close.
			if (!Until(() => Active("PowerLessTip_Close"), 600)) return;
			PlayerLoop.RunFrames(20);
			Click("PowerLessTip_Close");
			PlayerLoop.RunFrames(30);
		}

		/// <summary>The first race's teaching tips, each answered by its swipe, then the star tip tapped away.</summary>
		void TeachThrough()
		{
			foreach (var step in new[] { "left", "right", "up" })
			{
				// Each tip freezes time until it gets its swipe. The loop waits for the freeze,
				// swipes, then allows up to 30 frames for time to run again before the next tip.
				// The order left, right, up follows the tips, starting with LeftTip as the
				// first-race test shows.
				Assert.True(Until(() => Time.timeScale == 0f));
				GameHost.Swipe(step);
				Assert.True(Until(() => Time.timeScale == 1f, 30));
			}
			Assert.True(Until(() => Active("BottomTipShield")));
			Click("BottomTipShield");
			// The key's presence marks that the first race's teaching is done, and later races
			// rely on it to skip it.
			Assert.True(Until(() => Time.timeScale == 1f && PlayerPrefs.HasKey("HaveEnteredRace")));
		}

		/// <summary>
		/// Presses at the screen centre, moves left in three equal steps of pPixels/3 with a frame
		/// for each, then releases. With 20 pixels each step is about 6.7, and the swipe test
		/// expects that short drag to leave the lane at 0.
		/// </summary>
		static void Drag(float pPixels)
		{
			var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.mousePosition = c;
			Input.SetMouseButton(0, true);
			PlayerLoop.Frame();
			for (int i = 1; i <= 3; i++) { Input.mousePosition = c + Vector2.left * pPixels * i / 3f; PlayerLoop.Frame(); }
			Input.SetMouseButton(0, false);
			PlayerLoop.Frame();
		}

		[Fact]
		public void RaceFromTheMapCountsDownAtItsStrengthCostThenRuns()
		{
			ToRace();
			Assert.True(Until(() => Status == "CountDownFlow"));
			// During the countdown the power is still between 99 and 100; it reads 0 only once
			// RaceFlow begins.
			Assert.InRange(GameStrengthController.SharedController.CurrentPowerValue, 99f, 100f);
			Assert.True(Until(() => Status == "RaceFlow"));
			Assert.Equal(0f, GameStrengthController.SharedController.CurrentPowerValue);
			Assert.Equal("race_go", GameObject.Find("Label - CountDown").GetComponent<UISprite>().spriteName);
			PlayerLoop.RunFrames(10);
			// Ten frames into the run the root is past z -1, so the pony runs toward negative z.
			Assert.True(Root.position.z < -1f);
			Assert.Empty(Exceptions);
		}

		[Fact]
		public void FirstRaceWaitsForEachTaughtSwipeAndHoldsTheRivalsTillTheEnd()
		{
			ToRace();
			// Found before the teaching starts, so the test can see that the rival stays at z 0
			// while the tips hold the race.
			var rival = GameObject.Find("AI_Pony_Root_0").transform;
			Assert.True(Until(() => Time.timeScale == 0f));
			Assert.True(Active("LeftTip"));
			// A wrong swipe is ignored: time stays frozen, the lane stays at 0 and LeftTip stays
			// up.
			GameHost.Swipe("right");
			PlayerLoop.RunFrames(10);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0f, Lane, 2);
			GameHost.Swipe("left");
			PlayerLoop.RunFrames(20);
			Assert.False(Active("LeftTip"));
			Assert.Equal(-2.2f, Lane, 1);
			// The rival is still at its start while the teaching runs.
			Assert.Equal(0f, rival.position.z, 2);
			GameHost.Swipe("right");
			Assert.True(Until(() => Time.timeScale == 0f));
			GameHost.Swipe("up");
			Assert.True(Until(() => Active("BottomTipShield")));
			Click("BottomTipShield");
			Assert.True(Until(() => PlayerPrefs.HasKey("HaveEnteredRace")));
			PlayerLoop.RunFrames(30);
			// Thirty frames after the star tip is closed, the rival has moved past z -5.
			Assert.True(rival.position.z < -5f);
		}

		[Fact]
		public void SwipesPastTheThresholdChangeOneLaneEachOrJump()
		{
			ToRace();
			TeachThrough();
			GameHost.Swipe("up");
			Assert.True(Until(() => Controller.SceneCharacterTrans.localPosition.y > 0f, 10));
			// The lane checks start only after the jump is over, when IsJumpUp reads false.
			Assert.True(Until(() => !(bool)Get(mRace, "IsJumpUp"), 30));
			Drag(20f);
			PlayerLoop.RunFrames(15);
			Assert.Equal(0f, Lane, 2);
			GameHost.Swipe("left");
			PlayerLoop.RunFrames(15);
			Assert.Equal(-2.2f, Lane, 1);
			// A second left swipe from -2.2 leaves the pony there, so the left lane is the edge.
			// The right swipe then brings it back to 0.
			GameHost.Swipe("left");
			PlayerLoop.RunFrames(15);
			Assert.Equal(-2.2f, Lane, 1);
			GameHost.Swipe("right");
			PlayerLoop.RunFrames(15);
			Assert.Equal(0f, Lane, 1);
		}

		[Fact]
		public void JumpAndCameraButtons()
		{
			ToRace();
			TeachThrough();
			var camera = Camera.main.transform;
			Click("Race_ChangeCamera");
			// The camera switches between two local positions. Comparing ToString output checks
			// the match only to the precision that this text shows.
			Assert.Equal(new Vector3(0f, 2.78f, 5.58f).ToString(), camera.localPosition.ToString());
			Click("Race_ChangeCamera");
			Assert.Equal(new Vector3(-11f, 5f, 0f).ToString(), camera.localPosition.ToString());
			Click("Race_Jump");
			Assert.True(Until(() => Controller.SceneCharacterTrans.localPosition.y > 0f, 10));
			Assert.True(Until(() => !(bool)Get(mRace, "IsJumpUp"), 60));
		}

		[Fact]
		public void TrackEventsTakeTheirEffectsAndTheEndLineGivesTheResultWithItsGifts()
		{
			ToRace();
			TeachThrough();
			// The shield is a child of the character, and the test watches it turn on at a pickup
			// and off when it absorbs a vine.
			var shield = Controller.SceneCharacterTrans.Find("Shield").gameObject;
			// The test follows the course by z: 24 gold by -38, the shield spent and no slowdown
			// by -52, mIsLimitSpeed set by -61, then the jump pad between z -75 and -69.
			Assert.True(Until(() => Root.position.z < -38f));
			Assert.Equal("24", Text("Label - Gold"));
			Assert.True(Until(() => shield.activeSelf));
			// The shield takes the first vine; the second slows the pony.
			Assert.True(Until(() => Root.position.z < -52f));
			Assert.False(shield.activeSelf);
			Assert.False((bool)Get(mRace, "mIsLimitSpeed"));
			Assert.True(Until(() => Root.position.z < -61f));
			Assert.True((bool)Get(mRace, "mIsLimitSpeed"));
			// The jump pad lifts the pony over the track.
			Assert.True(Until(() => Root.position.y > 2f, 300));
			Assert.InRange(Root.position.z, -75f, -69f);
			// The magnet draws the coin of the other lane.
			Assert.True(Until(() => Text("Label - Gold") == "25", 300));
			Assert.True(Until(() => Root.position.y > 10f, 300));
			// The gift count is taken before the result, so that a win (mRanking 0) must add
			// exactly one and a loss none.
			var gifts = GameData.SharedData.FeedRemainingCount(GameFeedCategory.Gift);
			Assert.True(Until(() => Active("UI - Sprite Button - Next"), 1500));
			Assert.True(Active("StateUI"));
			Assert.Equal("25", Text("Label - TotalScore"));
			bool won = (int)Get(mRace, "mRanking") == 0;
			Assert.Equal(Localization.Get(won ? "txt_race_win" : "txt_race_lose"), Text("Sprite - FinalRank"));
			Assert.Equal(gifts + (won ? 1 : 0), GameData.SharedData.FeedRemainingCount(GameFeedCategory.Gift));
			Click("UI - Sprite Button - Next");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.Empty(Exceptions);
		}
		[Fact]
		public void MovingIntoTheLaneOfARivalJustAheadSlowsThePonyAndRaceFasterSpeedsItUp()
		{
			// A race after the first: no teaching run, the rivals start level with the pony.
			PlayerPrefs.SetInt("HaveEnteredRace", 0);
			// Only the key's presence counts, as TeachThrough waits on HasKey, so the value 0
			// still skips the teaching run.
			ToRace();
			Assert.True(Until(() => Status == "RaceFlow"));
			GameHost.Swipe("left");
			Assert.True(Until(() => (bool)Get(mRace, "mIsLimitSpeed"), 60));
			// A smaller z means ahead, so the rival in the new lane leads, and the slowdown starts
			// before z -30.
			Assert.True(GameObject.Find("AI_Character_1").transform.position.z < Root.position.z);
			Assert.True(Root.position.z > -30f);
			// Race_Faster lifts the stopped pony's target speed, at 0.6 of its 5 while slowed, up to the top speed.
			Assert.Equal(0f, (float)Get(mRace, "mPonyTempSpeed"));
			Click("Race_Faster");
			Assert.Equal(1.8f, (float)Get(mRace, "mPonyTempSpeed"));
		}

		[Fact]
		public void RivalsRunAndTheRankAndProgressFollowTheTrack()
		{
			ToRace();
			TeachThrough();
			var rival = GameObject.Find("AI_Pony_Root_0").transform;
			var bar = GameObject.Find("Sprite_pony").transform;
			// The test waits until four track stretches have passed and gives the bar and rivals
			// 20 frames to update.
			Assert.True(Until(() => (int)Get(mRace, "mCurTrackIndex") >= 4));
			PlayerLoop.RunFrames(20);
			Assert.True(rival.position.z < -10f);
			Assert.True(GameObject.Find("Sprite_other_0").transform.localPosition.y > 25f);
			// Four of the track's ten stretches fill the bar to about 4/10 of its 518.
			Assert.InRange(bar.localPosition.y, 150f, 260f);
			PlayerLoop.RunFrames(4);
			// Counts the rivals with a smaller z than the pony, which means they are ahead. The
			// expected sprite is race_rank_ followed by that count plus 1, so with no one ahead it
			// is race_rank_1. The four frames let the rank label catch up.
			int ahead = (GameObject.Find("AI_Character_0").transform.position.z < Root.position.z ? 1 : 0) + (GameObject.Find("AI_Character_1").transform.position.z < Root.position.z ? 1 : 0);
			Assert.Equal("race_rank_" + (ahead + 1), GameObject.Find("Label - Rank").GetComponent<UISprite>().spriteName);
		}

		[Fact]
		public void PauseContinueAndBackToTheMap()
		{
			ToRace();
			TeachThrough();
			Click("Race_Pause");
			PlayerLoop.RunFrames(20);
			Assert.True(Active("SystemUI"));
			// Pausing shows SystemUI and freezes time. Continue hides the panel, and time is back
			// to 1 within 200 frames.
			Assert.Equal(0f, Time.timeScale);
			Click("Race_Continue");
			Assert.True(Until(() => !Active("SystemUI"), 30));
			Assert.True(Until(() => Time.timeScale == 1f, 200));
			// The app coming back from the background pauses the race; the back key closes the panel again.
			PlayerLoop.Pause(true);
			PlayerLoop.Pause(false);
			PlayerLoop.RunFrames(20);
			Assert.True(Active("SystemUI"));
			GameHost.Back();
			Assert.True(Until(() => !Active("SystemUI"), 30));
			Assert.True(Until(() => Time.timeScale == 1f, 200));
			Click("Race_Pause");
			PlayerLoop.RunFrames(20);
			Click("Race_Back");
			Assert.True(GoesTo(GameSceneId.Map));
			// Leaving from the pause panel must leave time running and the root's collider enabled
			// for the map.
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Root.GetComponent<Collider>().enabled);
			Assert.Empty(Exceptions);
		}

		[Fact]
		public void TheResultRestartNeedsAReadyAd()
		{
			ToRace();
			TeachThrough();
			// Up to 1800 frames for the whole race to run to its result screen.
			Assert.True(Until(() => Active("UI - Sprite Button - Reset"), 1800));
			PlayerLoop.RunFrames(30);
			// With Unlock_All not owned, the reset button shows the video icon. Clicking it with
			// no ad ready keeps the same manager and scene.
			Assert.Equal("btn_rv", GameObject.Find("UI - Sprite Button - Reset/Icon").GetComponent<UISprite>().spriteName);
			Click("UI - Sprite Button - Reset");
			PlayerLoop.RunFrames(30);
			Assert.Same(mRace, GameRaceSceneManager.SharedRaceController);
			Assert.Equal(GameSceneId.Race, Controller.CurrentSceneId);

			// With an ad ready, the rewarded video plays and pays out a restart.
			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			Click("UI - Sprite Button - Reset");
			// A new, non-null manager instance shows that the scene restarted.
			Assert.True(Until(() => GameRaceSceneManager.SharedRaceController != null && GameRaceSceneManager.SharedRaceController != mRace, 600));
			// The ad is set back to not ready, and mRace follows the new manager.
			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(false);
			mRace = GameRaceSceneManager.SharedRaceController;
			Assert.Equal(GameSceneId.Race, Controller.CurrentSceneId);
		}

		[Fact]
		public void WithEverythingOwnedTheResultRestartsWithoutAnAd()
		{
			// Unlock_All is marked as bought before Relaunch so that the new launch reads it. The
			// reset icon then becomes btn_playback, and the click restarts without any ad.
			UnibillStandIn.SetPurchased(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All), 1);
			Relaunch();
			ToRace();
			TeachThrough();
			Assert.True(Until(() => Active("UI - Sprite Button - Reset"), 1800));
			PlayerLoop.RunFrames(30);
			Assert.Equal("btn_playback", GameObject.Find("UI - Sprite Button - Reset/Icon").GetComponent<UISprite>().spriteName);
			Click("UI - Sprite Button - Reset");
			Assert.True(Until(() => GameRaceSceneManager.SharedRaceController != null && GameRaceSceneManager.SharedRaceController != mRace, 600));
			Assert.Equal(GameSceneId.Race, Controller.CurrentSceneId);
		}
	}
}
