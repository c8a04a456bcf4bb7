using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The indoor and outdoor feed scenes, reached from the map as the player does.</summary>
	public class FeedTests : GameTest
	{
		static readonly System.Reflection.FieldInfo sMapStatus = typeof(GameMapSceneManager).GetField("mPlayStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		/// <summary>From the title to the map (dress-up already seen), then taps the building and waits for its scene to play.</summary>
		void Enter(GameSceneId id)
		{
			PlayerPrefs.SetInt("HaveEnteredDressScene", 0);
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.True(PlayerLoop.RunUntil(() => sMapStatus.GetValue(GameHost.CurrentScene).ToString() == "Play", 1200));
			Click("Building_" + id);
			Assert.True(GoesTo(id));
		}

		GameStrengthController Strength { get { return GameStrengthController.SharedController; } }

		[Fact]
		public void TappingTheIndoorBuildingOpensTheFeedScene()
		{
			Enter(GameSceneId.FeedIndoor);
			Assert.IsType<GameFeedIndoorSceneManager>(GameHost.CurrentScene);
		}
	}
}
