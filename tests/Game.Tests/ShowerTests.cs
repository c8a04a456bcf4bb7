/*
 * Drives the shower scene by dragging its tools over screen points. GoToShower enters from the map
 * and keeps the scene manager. The Rub helpers turn the bubbles and a body point into screen
 * positions, and the tests read the manager's progress values and step flags. The steps go in
 * order: combing the leaves, shampoo, nozzle, towel, blower, brush, powder, perfume. The tests
 * show that the nozzle, towel and blower make no progress until the step before them is done, and
 * that the nozzle clears the shampoo flag.
 */
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShowerTests : GameTest
	{
		/// <summary>
		/// Set by GoToShower; null until a test has entered the scene.
		/// </summary>
		GameShowerSceneManager Shower;

		void GoToShower()
		{
			EnterThrough("Building_Shower", GameSceneId.Shower);
			// Thirty frames let the scene settle before its manager is read.
			PlayerLoop.RunFrames(30);
			Shower = GameShowerSceneManager.SharedShowerController;
		}

		/// <summary>
		/// Keeps the pixel x and y of the projected point and drops the depth.
		/// </summary>
		static Vector2 OnScreen(Vector3 world) { var p = Camera.main.WorldToScreenPoint(world); return new Vector2(p.x, p.y); }

		// Presses the tool, moves it over each screen point in turn, rubbing there for the given seconds, and lets go.
		static void Rub(string tool, Vector2[] points, float seconds)
		{
			GameHost.Drag(GameHost.Find(tool), points, seconds);
			// The extra second lets the rub's effects settle before the test asserts.
			PlayerLoop.RunSeconds(1f);
		}
		// Rubbing on the pony where the bubbles are, then on its middle.
		static void Rub(string tool, float seconds)
		{
			var points = new System.Collections.Generic.List<Vector2>();
			// One point for each child of Bubbles, in child order, then the body, so the rub
			// visits each bubble and ends on the pony's middle.
			foreach (Transform bubble in GameHost.Find("Bubbles").transform) points.Add(UICamera.ScreenPositionOf(bubble.gameObject));
			points.Add(OnScreen(Body));
			Rub(tool, points.ToArray(), seconds);
		}
		static void RubMiddle(string tool, float seconds) { Rub(tool, new[] { OnScreen(Body) }, seconds); }

		/// <summary>
		/// A world point, projected on each call through the main camera.
		/// </summary>
		static readonly Vector3 Body = new Vector3(0f, 0.6f, 0f);
		static readonly Vector2 Withers = new Vector2(700f, 450f);   // the pony's back, on a path from the tools beyond every bubble's reach

		/// <summary>
		/// Leaf_0 to Leaf_6. Any leaf already gone is skipped by the null check, and each one left
		/// gets one comb drag and one second.
		/// </summary>
		void CombAllLeaves() { for (int i = 0; i < 7; i++) if (GameObject.Find("Leaf_" + i) != null) { GameHost.Drag(GameHost.Find("Tool_Comb"), GameHost.Find("Leaf_" + i)); PlayerLoop.RunSeconds(1f); } }

		[Fact]
		public void EveryToolInTurnWashesThePonyAndTheGiftLeadsToTheMap()
		{
			GoToShower();
			CombAllLeaves();
			Rub("Tool_Shampoo", 2f);
			Rub("Tool_Nozzle", 2f);
			RubMiddle("Tool_Towel", 3f);
			Assert.Equal(-770f, GameHost.Find("Tools").transform.localPosition.y, 0);   // the first page done, the menu shows the second
			RubMiddle("Tool_Blower", 3f);
			// Hair_0 to Hair_4 are brushed the same way as the leaves.
			for (int i = 0; i < 5; i++) if (GameObject.Find("Hair_" + i) != null) { GameHost.Drag(GameHost.Find("Tool_Brush"), GameHost.Find("Hair_" + i)); PlayerLoop.RunSeconds(1f); }
			RubMiddle("Tool_Powder", 3f);
			RubMiddle("Tool_Perfume", 3f);
			// Eight finished steps, which match the eight ticks checked below.
			Assert.Equal(8, Shower.showerAllMessionCompleteNum);
			foreach (var tick in new[] { "Comb", "Shampoo", "Nozzle", "Towel", "Blower", "Brush", "Powder", "Perfume" })
				Assert.True(GameHost.Find("CureList").transform.Find("List/Finish_" + tick).gameObject.activeSelf, tick);
			Assert.Equal("100%", GameHost.Find("CureList/Slider/Label").GetComponent<UILabel>().text);
			// Up to 300 frames for the gift effect to appear before the scene goes to the map.
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<GameFeedGiftEffect>() != null, 300));
			Assert.True(GoesTo(GameSceneId.Map));
		}
	
		[Fact]
		public void EachToolWaitsForTheStepBeforeIt()
		{
			GoToShower();
			CombAllLeaves();
			Rub("Tool_Nozzle", 1f);
			// With only the leaves combed, the nozzle, towel and blower make no progress.
			Assert.Equal(0f, Shower.nozzleProgressValue);
			RubMiddle("Tool_Towel", 1f);
			Assert.Equal(0f, Shower.towelProgressValue);
			RubMiddle("Tool_Blower", 1f);
			Assert.Equal(0f, Shower.blowerProgressValue);

			Rub("Tool_Shampoo", 2f);
			Assert.True(Shower.shampooMessionCompleteStatus);
			RubMiddle("Tool_Towel", 1f);
			Assert.Equal(0f, Shower.towelProgressValue);
			// the nozzle rinses the shampoo away: its own step done, the shampoo's cleared
			Rub("Tool_Nozzle", 2f);
			Assert.True(Shower.nozzleMessionCompleteStatus);
			Assert.False(Shower.shampooMessionCompleteStatus);
			RubMiddle("Tool_Blower", 1f);
			// The blower stays at 0 because the towel step is not done yet.
			Assert.Equal(0f, Shower.blowerProgressValue);
			RubMiddle("Tool_Towel", 0.5f);
			// Half a second of towel gives partial progress, strictly between 0 and 1, so the
			// progress builds up with rubbing time.
			Assert.True(Shower.towelProgressValue > 0f && Shower.towelProgressValue < 1f);
		}

		[Fact]
		public void TheToolLockOffersTheVideoOnlyWhenAnAdIsReadyElseTheStore_TheVideoLiftsIt()
		{
			GoToShower();
			PlayerLoop.RunFrames(2);
			var lockObj = GameHost.Find("ToolLock").transform;
			// With no ad ready, only the store choice shows on the lock.
			Assert.False(lockObj.Find("Lock_GetFree").gameObject.activeSelf);
			Assert.True(lockObj.Find("Lock_Store").gameObject.activeSelf);
			Click("Lock_Store");
			Assert.True(Until(() => Active("Store_Close"), 300));
			PlayerLoop.RunFrames(20);
			Click("Store_Close");
			Assert.True(Until(() => !Active("Store_Close"), 300));
			// Closing the store returns to the shower, not the map.
			Assert.Equal(GameSceneId.Shower, Controller.CurrentSceneId);

			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			PlayerLoop.RunFrames(2);
			Assert.True(lockObj.Find("Lock_GetFree").gameObject.activeSelf);
			Assert.False(lockObj.Find("Lock_Store").gameObject.activeSelf);
			// The video watched lifts the lock.
			Click("Lock_GetFree");
			Assert.True(Until(() => !lockObj.Find("Lock_GetFree").gameObject.activeSelf, 60));
			Assert.False(lockObj.Find("Lock_Store").gameObject.activeSelf);
			// It stays lifted when the ad's readiness changes later.
			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(false);
			PlayerLoop.RunFrames(2);
			// Once the video has lifted the lock, the store choice stays hidden even with no ad
			// ready.
			Assert.False(lockObj.Find("Lock_Store").gameObject.activeSelf);
		}

		[Fact]
		public void TheBackKeyClosesTheChecklistThenLeavesForTheMap()
		{
			GoToShower();
			Click("SpriteCheckList");
			PlayerLoop.RunSeconds(1f);
			var list = GameHost.Find("CureList").GetComponent<GameShowerCureListData>();
			// The first back press only closes the checklist; the second leaves for the map.
			Assert.True(list.IsCheckListShow);
			GameHost.Back();
			PlayerLoop.RunSeconds(1f);
			Assert.False(list.IsCheckListShow);
			Assert.Equal(GameSceneId.Shower, Controller.CurrentSceneId);
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
		}
	
		[Fact]
		public void TheShampooWorksOnlyOnRisenBubblesAndTheNozzleOnlyOnceTheyAreRinsedAwayThenTheBackButtonLeaves()
		{
			GoToShower();
			CombAllLeaves();
			Rub("Tool_Shampoo", new[] { Withers }, 1f);
			// Rubbing the back, away from every bubble, gives no shampoo progress.
			Assert.Equal(0f, Shower.shampooProgressValue);
			RubMiddle("Tool_Shampoo", 1f);
			Assert.True(Shower.OpenBubbleCount() > 0);   // the pony's middle foams
			Rub("Tool_Shampoo", 1.5f);
			Assert.True(Shower.shampooMessionCompleteStatus);
			Assert.True(Shower.OpenBubbleCount() > 0);
			Rub("Tool_Nozzle", new[] { Withers }, 1f);
			Assert.Equal(0f, Shower.nozzleProgressValue);
			Rub("Tool_Nozzle", 1.5f);
			Assert.True(Shower.nozzleMessionCompleteStatus);
			// The rinse that completes the nozzle step leaves no open bubbles.
			Assert.Equal(0, Shower.OpenBubbleCount());
			Click("Button_Sprite_Back");
			Assert.True(GoesTo(GameSceneId.Map));
		}

		[Fact]
		public void AFloatingBubblePopsWhenTapped()
		{
			GoToShower();
			// A floating bubble is spawned within 120 frames.
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("shower_bubble(Clone)") != null, 120));
			var bubble = GameHost.Find("shower_bubble(Clone)");
			GameHost.Click(bubble);
			PlayerLoop.RunFrames(2);
			// Unity's overloaded == reports a destroyed object as null, so this passes once the
			// tap has destroyed the bubble.
			Assert.True(bubble == null);
		}
	}
}
