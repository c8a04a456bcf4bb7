using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShowerTests : GameTest
	{
		GameShowerSceneManager Shower;

		void GoToShower()
		{
			PlayerLoop.RunFrames(5);
			Click("Main_Start");
			Assert.True(GoesTo(GameSceneId.Map));
			PlayerLoop.RunFrames(600);
			Click("Building_Shower");
			Assert.True(GoesTo(GameSceneId.Shower));
			PlayerLoop.RunFrames(30);
			Shower = GameShowerSceneManager.SharedShowerController;
		}

		static void Drag(string tool, string target) { GameHost.Drag(GameHost.Find(tool), GameHost.Find(target)); PlayerLoop.RunFrames(40); }

		[Fact]
		public void CombTakesTheLeavesOff()
		{
			GoToShower();
			for (int i = 0; i < 7; i++) if (GameObject.Find("Leaf_" + i) != null) Drag("Tool_Comb", "Leaf_" + i);
			System.Console.WriteLine("leaf " + Shower.leafMessionCompleteNum);
			Assert.Equal(7, Shower.leafMessionCompleteNum);
		}
	}
}
