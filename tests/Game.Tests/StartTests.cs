using Play;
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
			Assert.True(Controller.SceneSwitchTransitionFinished);
		}

		[Fact]
		public void StartButtonSwitchesToTheMap()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.IsType<GameMapSceneManager>(GameHost.CurrentScene);
			Assert.True(GameObject.Find("scene_manager_main") == null);
		}
	}
}
