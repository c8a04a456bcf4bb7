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

		static Vector2 OnScreen(Vector3 world) { var p = Camera.main.WorldToScreenPoint(world); return new Vector2(p.x, p.y); }

		// Presses the tool, moves it onto the point, rubs there for the given seconds and lets go.
		static void Rub(string tool, Vector3 world, float seconds = 1f)
		{
			var go = GameHost.Find(tool);
			Vector2 from = UICamera.ScreenPositionOf(go), to = OnScreen(world);
			UICamera.BeginDrag(go);
			PlayerLoop.Frame();
			for (int i = 0; i < 6; i++) { UICamera.MoveDrag((to - from) / 6); PlayerLoop.Frame(); }
			for (int k = 0; k * PlayerLoop.FrameSeconds < seconds; k++) { UICamera.MoveDrag(k % 2 == 0 ? Vector2.right : Vector2.left); PlayerLoop.Frame(); }
			UICamera.EndDrag();
			PlayerLoop.RunSeconds(1f);
		}

		static readonly Vector3 Body = new Vector3(0f, 0f, 0f);

		void CombAllLeaves() { for (int i = 0; i < 7; i++) if (GameObject.Find("Leaf_" + i) != null) { GameHost.Drag(GameHost.Find("Tool_Comb"), GameHost.Find("Leaf_" + i)); PlayerLoop.RunSeconds(1f); } }

		[Fact]
		public void EveryToolInTurnWashesThePonyAndTheGiftLeadsToTheMap()
		{
			GoToShower();
			CombAllLeaves();
			Rub("Tool_Shampoo", Body, 2f);
			Rub("Tool_Nozzle", Body, 2f);
			Rub("Tool_Towel", Body, 3f);
			Rub("Tool_Blower", Body, 3f);
			for (int i = 0; i < 5; i++) if (GameObject.Find("Hair_" + i) != null) { GameHost.Drag(GameHost.Find("Tool_Brush"), GameHost.Find("Hair_" + i)); PlayerLoop.RunSeconds(1f); }
			Rub("Tool_Powder", Body, 3f);
			Rub("Tool_Perfume", Body, 3f);
			Assert.Equal(8, Shower.showerAllMessionCompleteNum);
			foreach (var tick in new[] { "Comb", "Shampoo", "Nozzle", "Towel", "Blower", "Brush", "Powder", "Perfume" })
				Assert.True(GameHost.Find("CureList").transform.Find("List/Finish_" + tick).gameObject.activeSelf, tick);
			Assert.Equal("100%", GameHost.Find("CureList/Slider/Label").GetComponent<UILabel>().text);
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<GameFeedGiftEffect>() != null, 300));
			Assert.True(GoesTo(GameSceneId.Map));
		}
	
		[Fact]
		public void EachToolWaitsForTheStepBeforeIt()
		{
			GoToShower();
			CombAllLeaves();
			Rub("Tool_Nozzle", Body, 1f);
			Assert.Equal(0f, Shower.nozzleProgressValue);
			Rub("Tool_Towel", Body, 1f);
			Assert.Equal(0f, Shower.towelProgressValue);
			Rub("Tool_Blower", Body, 1f);
			Assert.Equal(0f, Shower.blowerProgressValue);

			Rub("Tool_Shampoo", Body, 2f);
			Assert.True(Shower.shampooMessionCompleteStatus);
			Rub("Tool_Towel", Body, 1f);
			Assert.Equal(0f, Shower.towelProgressValue);
			// the nozzle rinses the shampoo away: its own step done, the shampoo's cleared
			Rub("Tool_Nozzle", Body, 2f);
			Assert.True(Shower.nozzleMessionCompleteStatus);
			Assert.False(Shower.shampooMessionCompleteStatus);
			Rub("Tool_Blower", Body, 1f);
			Assert.Equal(0f, Shower.blowerProgressValue);
			Rub("Tool_Towel", Body, 0.5f);
			Assert.True(Shower.towelProgressValue > 0f && Shower.towelProgressValue < 1f);
		}

		[Fact]
		public void TheToolLockStandsAsideInThisAdFreeBuild()
		{
			// GameData.AdsIsRemoved is always true: the lock hides both its video and its store button, even with an ad ready
			GoToShower();
			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			PlayerLoop.RunFrames(2);
			var lockObj = GameHost.Find("ToolLock").transform;
			Assert.False(lockObj.Find("Lock_GetFree").gameObject.activeSelf);
			Assert.False(lockObj.Find("Lock_Store").gameObject.activeSelf);
		}

		[Fact]
		public void TheBackKeyClosesTheChecklistThenLeavesForTheMap()
		{
			GoToShower();
			Click("SpriteCheckList");
			PlayerLoop.RunSeconds(1f);
			var list = GameHost.Find("CureList").GetComponent<GameShowerCureListData>();
			Assert.True(list.IsCheckListShow);
			GameHost.Back();
			PlayerLoop.RunSeconds(1f);
			Assert.False(list.IsCheckListShow);
			Assert.Equal(GameSceneId.Shower, Controller.CurrentSceneId);
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
		}
	}
}
