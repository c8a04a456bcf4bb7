/*
 * Plays the indoor and outdoor feed scenes as a player would. Tests enter from the map, and most
 * indoor ones start by opening the gift box. They drag foods and toys onto the pony and draw
 * fingers over the scene with simulated mouse input, then check the shared food, strength and data
 * singletons along with UI labels and scene changes. Gestures are built from the mouse position
 * and button across separate PlayerLoop frames, so every step gets a frame for the scene to read
 * it. Power and feeling live in the strength singleton, which lets later steps check them after a
 * scene change.
 */
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The indoor and outdoor feed scenes, reached from the map as the player does.</summary>
	public class FeedTests : LoggedGameTest
	{
		/// <summary>From the title to the map (its first tip closed), then taps the building and waits for its scene to play.</summary>
		void Enter(GameSceneId id) { EnterThrough("Building_" + id, id); }

		/// <summary>Indoors the pony first fetches a gift box: taps it once it has landed and waits until the gift is given.</summary>
		void EnterIndoorAndOpenTheGift()
		{
			Enter(GameSceneId.FeedIndoor);
			var food = GameFoodController.SharedController;
			// The box is spawned some time after entry, so it is awaited before the pony is.
			Assert.True(PlayerLoop.RunUntil(() => food.GetInteractionObject(GameFeedCategory.Gift) != null, 300));
			WaitForThePonyAtTheGift();
			GameHost.Click(food.GetInteractionObject(GameFeedCategory.Gift));
			// The gift counts as given only when both the box and its gift effect are gone.
			Assert.True(PlayerLoop.RunUntil(() => food.GetInteractionObject(GameFeedCategory.Gift) == null && Object.FindObjectOfType<GameFeedGiftEffect>() == null, 200));
			PlayerLoop.RunSeconds(1);
		}

		/// <summary>Waits until the pony has walked up to the gift box and reached for it.</summary>
		static void WaitForThePonyAtTheGift()
		{
			var pony = GameHost.Find("Scene_Character_Root").transform;
			var box = GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Gift).transform;
			// Arrival is measured against a point 0.65 in front of the box on z, within 0.05.
			Assert.True(PlayerLoop.RunUntil(() => Vector3.Distance(pony.position, box.position - new Vector3(0f, 0f, 0.65f)) < 0.05f, 300));
			PlayerLoop.RunSeconds(1.2f);
		}

		/// <summary>A finger drawn over the scene from a to b (screen points) over the given frames.</summary>
		static void SwipeOver(Vector2 a, Vector2 b, int frames = 20)
		{
			// Pressing on its own frame lets the scene see the touch start at a before any
			// movement.
			Input.mousePosition = a;
			Input.SetMouseButton(0, true);
			PlayerLoop.Frame();
			// With the default 20 frames the finger moves a twentieth of the way each frame, and i
			// = frames puts it exactly on b.
			for (int i = 1; i <= frames; i++) { Input.mousePosition = Vector2.Lerp(a, b, i / (float)frames); PlayerLoop.Frame(); }
			// The release also gets its own frame so the scene sees the touch end.
			Input.SetMouseButton(0, false);
			PlayerLoop.Frame();
		}

		/// <summary>A tap on the scene at a world point.</summary>
		static void TapAt(Vector3 world)
		{
			var p = Camera.main.WorldToScreenPoint(world);
			// One step from a point to itself gives a press, one held frame and a release, which
			// is a tap.
			SwipeOver(new Vector2(p.x, p.y), new Vector2(p.x, p.y), 1);
		}

		/// <summary>Draws a finger along the row where strength bubbles land (a tenth of the screen up).</summary>
		static void CollectBubbles()
		{
			// Crosses from 10% to 85% of the width at 10% of the height, then allows two seconds
			// for the bubbles' effect to land.
			SwipeOver(new Vector2(Screen.width * 0.1f, Screen.height * 0.1f), new Vector2(Screen.width * 0.85f, Screen.height * 0.1f));
			PlayerLoop.RunSeconds(2);
		}

		/// <summary>The feed scenes' own key for testers: Q adds ten power and ten feeling.</summary>
		static void PressQ(int times)
		{
			// Press and release sit on separate frames so each press is read as one key-down.
			for (int i = 0; i < times; i++) { Input.PressKey(KeyCode.Q); PlayerLoop.Frame(); Input.ReleaseKey(KeyCode.Q); PlayerLoop.Frame(); }
		}

		GameStrengthController Strength { get { return GameStrengthController.SharedController; } }

		[Fact]
		public void TappingTheIndoorBuildingOpensTheFeedScene()
		{
			Enter(GameSceneId.FeedIndoor);
			Assert.IsType<GameFeedIndoorSceneManager>(GameHost.CurrentScene);
		}
	
		[Fact]
		public void FoodDraggedOntoThePonyIsWalkedToAndEaten()
		{
			EnterIndoorAndOpenTheGift();
			var pony = GameHost.Find("Scene_Character_Root").transform;
			GameHost.Drag(GameHost.Find("grass"), GameHost.Find("Pony"));
			var hay = GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Grass);
			Assert.NotNull(hay);
			Assert.True(PlayerLoop.RunUntil(() => Vector3.Distance(pony.position, hay.transform.position) < 0.8f, 300));
			Assert.True(PlayerLoop.RunUntil(() => hay == null, 600));
		}

		[Fact]
		public void StrengthBubblesFromEatingFillThePowerBarWhenDraggedOver()
		{
			EnterIndoorAndOpenTheGift();
			GameHost.Drag(GameHost.Find("grass"), GameHost.Find("Pony"));
			PlayerLoop.RunSeconds(12);
			// Twelve seconds of eating leave five strength bubbles waiting, and the power bar does
			// not reach 35 until they are collected.
			Assert.Equal(5, Object.FindObjectsOfType<GameFeedPopEffect>().Length);
			Assert.True(Strength.CurrentPowerValue < 35f);
			CollectBubbles();
			Assert.Empty(Object.FindObjectsOfType<GameFeedPopEffect>());
			// The five bubbles together bring power to exactly 35, and the label shows it out of
			// 100.
			Assert.Equal(35f, Strength.CurrentPowerValue);
			Assert.Equal("35/100", GameHost.Find("PowerSlider").GetComponentInChildren<UILabel>().text);
		}
	
		[Fact]
		public void PowerEarnedIndoorsIsKeptOnTheWayBackToTheMap()
		{
			EnterIndoorAndOpenTheGift();
			GameHost.Drag(GameHost.Find("grass"), GameHost.Find("Pony"));
			PlayerLoop.RunSeconds(12);
			CollectBubbles();
			Click("Common_Map");
			Assert.True(GoesTo(GameSceneId.Map));
			float power = Strength.CurrentPowerValue;
			// Power is between 34 and 35 on arrival at the map.
			Assert.InRange(power, 34f, 35f);
			PlayerLoop.RunSeconds(5);
			// It keeps falling while the map is shown.
			Assert.True(Strength.CurrentPowerValue < power);
		}
	
		static GameFeedDragFrameButton Item(string name) { return GameHost.Find(name).GetComponent<GameFeedDragFrameButton>(); }
		/// <summary>
		/// Reads the child's own active flag, not whether it is visible through its parents.
		/// </summary>
		static bool Shown(GameFeedDragFrameButton item, string child) { return item.transform.Find(child).gameObject.activeSelf; }

		[Fact]
		public void TheItemPanelLaysTheIndoorFoodsOnTwoPagesWithTheirCounts()
		{
			Enter(GameSceneId.FeedIndoor);
			var page1 = GameHost.Find("Grid_Page1").GetComponentsInChildren<GameFeedDragFrameButton>();
			var page2 = GameHost.Find("Grid_Page2").GetComponentsInChildren<GameFeedDragFrameButton>();
			Assert.Equal(new[] { "grass", "water", "carrot", "Cake" }, System.Array.ConvertAll(page1, b => b.name));
			Assert.Equal(6, page2.Length);
			// Carrot starts with a count large enough to be shown as "99+", with no lock.
			Assert.Equal("99+", Item("carrot").transform.Find("Label - Count").GetComponent<UILabel>().text);
			Assert.True(Shown(Item("carrot"), "Label - Count"));
			Assert.False(Shown(Item("carrot"), "Sprite - Lock"));

			Click("Arrow_Down");
			PlayerLoop.RunSeconds(2);
			// The down arrow slides the category panel up by 200 to show the second page; the up
			// arrow brings it back to zero.
			Assert.Equal(new Vector3(0, 200, 0), GameHost.Find("FeedCategory").transform.localPosition);
			Click("Arrow_Up");
			PlayerLoop.RunSeconds(2);
			Assert.Equal(Vector3.zero, GameHost.Find("FeedCategory").transform.localPosition);
		}

		[Fact]
		public void AnEmptyItemShowsTheLockOrWithAnAdReadyTheFreeVideo()
		{
			Enter(GameSceneId.FeedIndoor);
			var carrot = Item("carrot");
			carrot.RemainingCount = 0;
			Assert.True(Shown(carrot, "Sprite - Lock"));
			Assert.False(Shown(carrot, "Sprite - GetFree"));
			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			// Set to zero again after the ad becomes ready, since the icons are refreshed when the
			// count is assigned.
			carrot.RemainingCount = 0;
			Assert.True(Shown(carrot, "Sprite - GetFree"));

			carrot.RemainingCount = 3;
			// A small count is shown as its plain number, and the lock goes away.
			Assert.Equal("3", carrot.transform.Find("Label - Count").GetComponent<UILabel>().text);
			Assert.False(Shown(carrot, "Sprite - Lock"));
		}
	
		[Fact]
		public void DraggingAnEmptyItemOpensTheMiniStoreThatAnswersUnpaidOrWithAnAdReadyPlaysTheVideoForOneMore()
		{
			// The game's counts all start unlimited; an empty grass stands for a limited count that has run out.
			var counts = (System.Collections.Generic.Dictionary<GameFeedCategory, int>)typeof(GameData)
				.GetField("mCategoryIndoorRemainingCounts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameData.SharedData);
			// Written before entering, so the panel is built with grass already empty. GetField
			// finds the dictionary by its non-public name.
			counts[GameFeedCategory.Grass] = 0;
			EnterIndoorAndOpenTheGift();
			Assert.True(Shown(Item("grass"), "Sprite - Lock"));
			GameHost.Drag(GameHost.Find("grass"), GameHost.Find("Pony"));
			Assert.True(Until(() => Active("MiniStore_Product"), 300));
			// Dragging an empty item spawns no food.
			Assert.Null(GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Grass));
			PlayerLoop.RunFrames(20);
			// The store opened for an empty food offers the Dresses product.
			Assert.Equal(GameStoreProductId.Dresses, Find<GameMiniStoreManager>().singleStoreProductId);
			Click("MiniStore_Product");
			Assert.True(Until(() => Find<GameMiniStoreManager>() == null, 300));
			// Closing the store without paying leaves the count at zero.
			Assert.Equal(0, GameData.SharedData.FeedRemainingCount(GameFeedCategory.Grass));

			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			PlayerLoop.RunFrames(2);
			Assert.True(Shown(Item("grass"), "Sprite - GetFree"));
			Click("grass");
			// With an ad ready, clicking the empty item plays the video, which raises the count
			// above zero.
			Assert.True(Until(() => GameData.SharedData.FeedRemainingCount(GameFeedCategory.Grass) > 0, 60));
			PlayerLoop.RunSeconds(1f);
			int paid = GameData.SharedData.FeedRemainingCount(GameFeedCategory.Grass);
			GameHost.Drag(GameHost.Find("grass"), GameHost.Find("Pony"));
			GameObject hay = null;
			// The assignment inside the condition keeps the spawned hay, so the next wait can
			// watch that same object be destroyed when eaten.
			Assert.True(Until(() => (hay = GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Grass)) != null, 300));
			Assert.True(Until(() => hay == null, 600));
			// Eating one portion uses exactly one of the counts gained.
			Assert.Equal(paid - 1, GameData.SharedData.FeedRemainingCount(GameFeedCategory.Grass));
		}

		[Fact]
		public void TappingTheFloorWalksThePonyThere()
		{
			EnterIndoorAndOpenTheGift();
			var pony = GameHost.Find("Scene_Character_Root").transform;
			var target = new Vector3(0.5f, 0f, 0.5f);
			TapAt(target);
			Assert.True(PlayerLoop.RunUntil(() => Vector3.Distance(pony.position, target) < 0.05f, 300));
		}

		[Fact]
		public void FurnitureInTheWayStopsTheWalk()
		{
			EnterIndoorAndOpenTheGift();
			var pony = GameHost.Find("Scene_Character_Root").transform;
			var cupboard = GameHost.Find("Cupboard").transform;
			// The pony starts more than one unit right of the cupboard, so a walk straight left
			// would have to cross it.
			Assert.True(pony.position.x > cupboard.position.x + 1f);
			TapAt(new Vector3(-2.5f, 0f, cupboard.position.z));
			PlayerLoop.RunSeconds(6);
			// After six seconds the pony must still be right of the cupboard's x.
			Assert.True(pony.position.x > cupboard.position.x, "the pony went through the cupboard to " + pony.position);
		}

		[Fact]
		public void TappingFurnitureOpensItAndTappingAgainClosesIt()
		{
			EnterIndoorAndOpenTheGift();
			var cupboard = GameHost.Find("Cupboard");
			var anim = cupboard.GetComponent<Animation>();
			GameHost.Click(cupboard);
			// Each click on the furniture flips IsOpening.
			Assert.True(cupboard.GetComponent<GameIndoorSceneItemData>().IsOpening);
			GameHost.Click(cupboard);
			Assert.False(cupboard.GetComponent<GameIndoorSceneItemData>().IsOpening);
		}
	
		[Fact]
		public void TappingTheOutdoorBuildingOpensTheParkAndAToyDraggedOntoThePonyRaisesFeeling()
		{
			Enter(GameSceneId.FeedOutdoor);
			PlayerLoop.RunSeconds(1);
			GameHost.Drag(GameHost.Find("trumpet"), GameHost.Find("Pony"));
			Assert.NotNull(GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Trumpet));
			PlayerLoop.RunSeconds(10);
			CollectBubbles();
			// The toy's bubbles, once collected, bring feeling to exactly 20.
			Assert.Equal(20f, Strength.CurrentFeelingValue);
			Assert.Equal("20/100", GameHost.Find("FeelingSlider").GetComponentInChildren<UILabel>().text);
		}
	
		[Fact]
		public void CookiesIndoorsAndTheCameraInTheParkRunToTheirEndAndAddTheirPowerAndFeeling()
		{
			EnterIndoorAndOpenTheGift();
			GameHost.Drag(GameHost.Find("Cookies"), GameHost.Find("Pony"));
			Assert.NotNull(GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Cookies));
			PlayerLoop.RunSeconds(12);
			// The cookies are used up within twelve seconds.
			Assert.Null(GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Cookies));
			CollectBubbles();
			Assert.Equal(35f, Strength.CurrentPowerValue);

			Click("Scene_Fly");
			Assert.True(GoesTo(GameSceneId.FeedOutdoor));
			GameHost.Drag(GameHost.Find("camera"), GameHost.Find("Pony"));
			PlayerLoop.RunSeconds(12);
			Assert.Null(GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.mCamera));
			CollectBubbles();
			Assert.Equal(20f, Strength.CurrentFeelingValue);
			// No exception was recorded by the base test anywhere along the two scenes.
			Assert.Empty(Exceptions);
		}

		[Fact]
		public void TheFlyButtonTakesTheIndoorSceneToTheParkAndBackAndTheRaceButtonToTheRace()
		{
			EnterIndoorAndOpenTheGift();
			Click("Scene_Fly");
			Assert.True(GoesTo(GameSceneId.FeedOutdoor));
			Click("Scene_Fly");
			Assert.True(GoesTo(GameSceneId.FeedIndoor));
			Click("Scene_Race");
			Assert.True(GoesTo(GameSceneId.Race));
		}
	
		[Fact]
		public void FullFeelingInTheParkFliesTheBalloonGivesAGiftAndReturnsToTheMap()
		{
			Enter(GameSceneId.FeedOutdoor);
			int gifts = Controller.GameGetPonyPartyGiftNum;
			// Each press adds ten feeling, so ten presses fill it: 10 × 10 = 100.
			PressQ(10);
			Assert.True(Strength.IsCharacterFeelingFull);
			PlayerLoop.RunFrames(3);
			Assert.True(GameHost.Find("party@gift").activeInHierarchy);
			// The park flow ends on the map, with a longer limit passed to GoesTo than the other
			// transitions use.
			Assert.True(GoesTo(GameSceneId.Map, 1500));
			// Feeling is reset to zero, and the pony party gift count rises by one.
			Assert.Equal(0f, Strength.CurrentFeelingValue);
			Assert.Equal(gifts + 1, Controller.GameGetPonyPartyGiftNum);
		}
	
		[Fact]
		public void StrokingThePonyRaisesHeartsOverTheStrokeArea()
		{
			EnterIndoorAndOpenTheGift();
			var pony = GameHost.Find("Scene_Character_Root").transform;
			// The finger runs from a point one unit above the pony toward one 0.3 to the side and
			// 1.2 up.
			Vector3 a = Camera.main.WorldToScreenPoint(pony.position + Vector3.up), b = Camera.main.WorldToScreenPoint(pony.position + new Vector3(-0.3f, 1.2f, 0f));
			Input.mousePosition = a;
			Input.SetMouseButton(0, true);
			// i % 30 restarts the stroke every 30 frames: at i = 29 the finger is 29/30 of the way
			// to b, and at i = 30 it is back on a, giving three strokes in 90 frames.
			for (int i = 1; i <= 90; i++) { Input.mousePosition = Vector2.Lerp(a, b, (i % 30) / 30f); PlayerLoop.Frame(); }
			var stroke = GameHost.CurrentScene.GetComponent<GameFeedStrokeController>();
			Assert.NotNull(stroke);
			Assert.True(GameHost.Find("StrokeArea").activeSelf);
			Assert.NotEmpty(stroke.GetComponentsInChildren<ParticleSystem>());
			Input.SetMouseButton(0, false);
			PlayerLoop.RunSeconds(3);
			// Three seconds after the finger lifts, the stroke controller and its area are both
			// removed.
			Assert.Null(GameHost.CurrentScene.GetComponent<GameFeedStrokeController>());
			Assert.Null(GameObject.Find("StrokeArea"));
		}
	
		[Fact]
		public void TheIdleSuggestionBubblePagesThePanelToItsItem()
		{
			EnterIndoorAndOpenTheGift();
			GameFeedPrompt prompt = null;
			// Only a prompt for a category other than Sleep is accepted, because the test needs a
			// prompt that names a panel item.
			Assert.True(PlayerLoop.RunUntil(() => (prompt = Object.FindObjectOfType<GameFeedPrompt>()) != null && prompt.FeedPromptCategory != GameFeedCategory.Sleep, 4000));
			var item = GameData.SharedData.FeedUICategoryData(prompt.FeedPromptCategory).Name;
			bool onPage2 = GameHost.Find(item).transform.parent.name == "Grid_Page2";
			// An item on page 1 is first paged away from, so clicking the prompt must move the
			// panel back.
			if (!onPage2) { Click("Arrow_Down"); PlayerLoop.RunSeconds(2); }
			Click(prompt.name);
			PlayerLoop.RunSeconds(2);
			// The panel ends on the prompted item's page: 200 for page 2, zero for page 1; the
			// prompt itself is removed.
			Assert.Equal(onPage2 ? new Vector3(0, 200, 0) : Vector3.zero, GameHost.Find("FeedCategory").transform.localPosition);
			Assert.Null(Object.FindObjectOfType<GameFeedPrompt>());
		}
	
		[Fact]
		public void TheCameraTurnsAfterThePonyWithinItsYawRange()
		{
			EnterIndoorAndOpenTheGift();
			var camera = Camera.main.transform;
			// The camera starts at a yaw of about 170 degrees.
			Assert.InRange(camera.eulerAngles.y, 169.9f, 170.1f);
			TapAt(new Vector3(0f, 0f, -0.65f));
			PlayerLoop.RunSeconds(5);
			// After the pony walks to the point 0.65 in front, the camera settles at about 180
			// degrees.
			Assert.InRange(camera.eulerAngles.y, 179f, 181f);
		}
	
		[Fact]
		public void FullPowerLightsTheBarAndPlaysTheFullStrengthEffectOnThePony()
		{
			EnterIndoorAndOpenTheGift();
			PressQ(10);
			Assert.True(Strength.IsCharacterPowerFull);
			Assert.True(GameHost.Find("PowerSlider").transform.Find("LightEffect").gameObject.activeSelf);
			var effect = GameHost.Find("Scene_Character_Root").GetComponentInChildren<GameFeedFullStrengthEffect>();
			Assert.NotNull(effect);
			PlayerLoop.RunSeconds(1.5f);
			// After 1.5 seconds the wind part of the full-strength effect has grown to twice its
			// size.
			Assert.Equal(Vector3.one * 2f, effect.wind01.localScale);
		}
	
		[Fact]
		public void FullPowerTipLeadsToTheRace()
		{
			EnterIndoorAndOpenTheGift();
			PressQ(10);
			// The tip is created after power fills, then given 20 frames before its button is
			// clicked.
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("PowerLessTip_Go") != null, 600));
			PlayerLoop.RunFrames(20);
			Click("PowerLessTip_Go");
			Assert.True(GoesTo(GameSceneId.Race));
		}

		[Fact]
		public void TheBackKeyLeavesEitherFeedSceneForTheMap()
		{
			Enter(GameSceneId.FeedOutdoor);
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
			// Waits until the map accepts input again, so the next building tap is not lost.
			Assert.True(PlayerLoop.RunUntil(() => MapTests.MapTakesInput, 1200));
			Click("Building_FeedIndoor");
			Assert.True(GoesTo(GameSceneId.FeedIndoor));
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
		}
	
		[Fact]
		public void TheIndoorGiftBoxOpensOnATapAndGivesAFood()
		{
			Enter(GameSceneId.FeedIndoor);
			var food = GameFoodController.SharedController;
			Assert.True(PlayerLoop.RunUntil(() => food.GetInteractionObject(GameFeedCategory.Gift) != null, 300));
			WaitForThePonyAtTheGift();
			// No gift effect exists until the box is tapped.
			Assert.Null(Object.FindObjectOfType<GameFeedGiftEffect>());
			GameHost.Click(food.GetInteractionObject(GameFeedCategory.Gift));
			GameFeedGiftEffect gift = null;
			// The effect appears within a short limit of the tap.
			Assert.True(PlayerLoop.RunUntil(() => (gift = Object.FindObjectOfType<GameFeedGiftEffect>()) != null, 10));
			Assert.Contains(gift.GiftCategory, new[] { GameFeedCategory.Carrot, GameFeedCategory.Grape, GameFeedCategory.Icecream, GameFeedCategory.Lemon, GameFeedCategory.Lolly });
			// The gift points at the panel button of the food it gives, and the amount is 1 or 2.
			Assert.Equal(GameHost.Find(GameData.SharedData.FeedUICategoryData(gift.GiftCategory).Name).transform, gift.UiCategoryButtonTrans);
			Assert.InRange(gift.WillAddFoodCount, 1, 2);
			Assert.True(PlayerLoop.RunUntil(() => food.GetInteractionObject(GameFeedCategory.Gift) == null && Object.FindObjectOfType<GameFeedGiftEffect>() == null, 600));
		}
	
		[Fact]
		public void DraggedFoodDropsWhereTheFingerLeftIt()
		{
			EnterIndoorAndOpenTheGift();
			var pony = GameHost.Find("Scene_Character_Root").transform;
			// Moves the pony first so its x is settled before the drop point is worked out from
			// it.
			TapAt(new Vector3(0f, 0f, -0.65f));
			PlayerLoop.RunSeconds(3);
			float foodZ = GameObject.FindWithTag("FeedIndoor_FoodTarget").transform.position.z;
			float ponyX = pony.position.x;
			// The drop point is 0.2 left of the pony, 0.5 up, at the food target's depth.
			Vector3 finger = Camera.main.WorldToScreenPoint(new Vector3(ponyX - 0.2f, 0.5f, foodZ));
			UICamera.BeginDrag(GameHost.Find("grass"));
			PlayerLoop.Frame();
			// Moving by the difference from the touch's current position puts the drag exactly on
			// that screen point.
			UICamera.MoveDrag(new Vector2(finger.x, finger.y) - UICamera.currentTouch.pos);
			PlayerLoop.Frame();
			UICamera.EndDrag();
			PlayerLoop.RunSeconds(1.1f);
			var hay = GameFoodController.SharedController.GetInteractionObject(GameFeedCategory.Grass);
			Assert.NotNull(hay);
			// The hay lands within 0.01 of the point 0.2 left of the pony.
			Assert.InRange(hay.transform.position.x, ponyX - 0.21f, ponyX - 0.19f);
		}
	}
}
