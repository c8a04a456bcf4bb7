/*
 * Checks the title scene and the controller's app-wide services. These cover the start button into
 * the map, the low-memory path, back-key moves, the parents link, the music switches, play time
 * and user data kept across Relaunch, scene counting for the rating prompt, and gesture prompts
 * remembered per scene. Tests that check saved data call PlayerLoop.Pause(true) before Relaunch,
 * so the save that happens on pause runs first.
 */
using Play;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void BootsToTheTitleScene()
		{
			Assert.Equal(GameSceneId.Main, Controller.CurrentSceneId);
			Assert.IsType<GameMainSceneManager>(GameHost.CurrentScene);
			Assert.True(GameObject.Find("Main_Start").activeInHierarchy);
		}

		[Fact]
		public void StartButtonSwitchesToTheMapThroughTheTransition()
		{
			Click("Main_Start");
			// The scene id changes at the click, before the map has loaded behind the transition.
			Assert.Equal(GameSceneId.Map, Controller.CurrentSceneId);
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("UI Root (2D) - Transition(Clone)") != null, 100));
			var slider = GameObject.Find("UI Root (2D) - Transition(Clone)").GetComponentInChildren<UISlider>();
			PlayerLoop.RunUntil(() => slider.value > 0.5f, 300);
			Assert.True(slider.value > 0.5f);
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.IsType<GameMapSceneManager>(GameHost.CurrentScene);
			// After the switch the transition is gone, no title manager is left, and
			// PreExitSceneId records the title.
			Assert.True(GameObject.Find("UI Root (2D) - Transition(Clone)") == null);
			Assert.Empty(Object.FindObjectsOfType<GameMainSceneManager>());
			Assert.Equal(GameSceneId.Main, Controller.PreExitSceneId);
		}

		[Fact]
		public void LowEndDeviceSwitchesBehindTheScreenFadeInstead()
		{
			// 512 MB of memory takes the low-end path. The test sets the value back to 2048 at its
			// end.
			SystemInfo.systemMemorySize = 512;
			Relaunch();
			Click("Main_Start");
			PlayerLoop.RunFrames(5);
			Assert.True(Handheld.isActivityIndicatorShown);
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.False(Handheld.isActivityIndicatorShown);
			// The screen mask has faded back to fully clear after the switch.
			Assert.Equal(0f, Controller.MainScreenMask.MaskColor.a, 2);
			SystemInfo.systemMemorySize = 2048;
		}

		[Fact]
		public void BackKeyOnTheMapReturnsToTheTitleAndOnTheTitleQuits()
		{
			MapTests.EnterMap(Controller);
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Main));
			GameHost.Back();
			// A back press on the title quits the app.
			Assert.True(PlayerLoop.HasQuit);
		}

		[Fact]
		public void ParentsButtonOpensTheParentsPage()
		{
			Click("Main_ForParents");
			Assert.Contains("PrivacyPolicy", Application.LastOpenedUrl);
			Assert.Equal(GameSceneId.Main, Controller.CurrentSceneId);
		}

		[Fact]
		public void MusicButtonSwitchesTheMusicAndTheButtonSounds()
		{
			var music = Controller.GetComponent<AudioSource>();
			var button = GameObject.Find("Main_Music");
			Assert.True(Controller.MusicIsOn);
			Assert.True(button.GetComponent<UIPlaySound>().enabled);
			Click("Main_Music");
			Assert.False(Controller.MusicIsOn);
			// Music off stops the audio source and also turns off the button's click sound.
			Assert.False(music.isPlaying);
			Assert.False(button.GetComponent<UIPlaySound>().enabled);
			Assert.False(button.GetComponent<GameUISwitchSpriteIDButton>().IsOn);
			Click("Main_Music");
			Assert.True(music.isPlaying);
			Assert.True(button.GetComponent<UIPlaySound>().enabled);
		}

		[Fact]
		public void BackgroundMusicPlaysStopsAndResumes()
		{
			var music = Controller.GetComponent<AudioSource>();
			var cover = GameData.SharedData.BgMusicResourceName(GameBgMusicType.Cover);
			Assert.True(Controller.BgMusicIsPlaying(cover));
			Controller.StopBgMusic();
			Assert.False(music.isPlaying);
			Controller.ResumeBgMusic();
			Assert.True(music.isPlaying);
			Controller.MuteBgMusic(true);
			Assert.True(music.mute);
		}

		[Fact]
		public void PlayTimeIsCountedInMinutesAndSavedAcrossLaunches()
		{
			// Sixty-one seconds count as one whole minute.
			PlayerLoop.RunSeconds(61f);
			Assert.Equal(1f, GameData.SharedData.GameDuration);
			PlayerLoop.Pause(true);
			Relaunch();
			Assert.Equal(1f, GameData.SharedData.GameDuration);
			// After a relaunch the install is no longer counted as new.
			Assert.False(GameData.SharedData.RecordIsNewInstalled);
		}
	
		[Fact]
		public void UserDataIsSavedOnPauseAndReadBackByTheNextLaunch()
		{
			Controller.UserData.SetStatusValue(42f);
			PlayerLoop.Pause(true);
			Relaunch();
			Assert.Equal(42f, Controller.UserData.mStatusValue);
		}

		[Fact]
		public void RatingIsOfferedAfterTwoCountedScenesUnlessTheCountIsOff()
		{
			// After Map and then Race the prompt is still off, and the Vote switch turns it on.
			// After ResetRetausSceneCount, a single Race switch leaves it off.
			Controller.WillSwitchNextScene(GameSceneId.Map);
			Controller.WillSwitchNextScene(GameSceneId.Race);
			Assert.False(Controller.canShowRetaus());
			Controller.WillSwitchNextScene(GameSceneId.Vote);
			Assert.True(Controller.canShowRetaus());
			Controller.ResetRetausSceneCount();
			Controller.WillSwitchNextScene(GameSceneId.Race);
			Assert.False(Controller.canShowRetaus());
		}

		[Fact]
		public void UsedGesturePromptStaysHiddenInItsSceneAcrossLaunches()
		{
			// The Drag icon shows until the gesture is used. After a relaunch it stays hidden in
			// Dressup, while the unused Pinch icon shows.
			Controller.GesturePromptResetIcons(GameSceneId.Dressup, TallenorGestureTypes());
			var drag = GameObject.FindWithTag("UIPanel_GestureIcon").transform.Find("Drag").gameObject;
			Assert.True(drag.activeSelf);
			Controller.GesturePromptGestureUsed(GameSceneId.Dressup, RenreRia.SceneManagement.TallenorGestureType.Drag);
			Assert.False(drag.activeSelf);
			PlayerLoop.Pause(true);
			Relaunch();
			Controller.GesturePromptResetIcons(GameSceneId.Dressup, TallenorGestureTypes());
			var panel = GameObject.FindWithTag("UIPanel_GestureIcon").transform;
			Assert.False(panel.Find("Drag").gameObject.activeSelf);
			Assert.True(panel.Find("Pinch").gameObject.activeSelf);
		}

		static RenreRia.SceneManagement.TallenorGestureType[] TallenorGestureTypes()
		{
			return new[] { RenreRia.SceneManagement.TallenorGestureType.Drag, RenreRia.SceneManagement.TallenorGestureType.Pinch };
		}
	}
}
