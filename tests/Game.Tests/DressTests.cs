/*
 * Drives the dress-up and makeup scenes end to end through the game host. Each test enters a scene
 * from the map by tapping its building, then works the icons, category buttons, colour slider and
 * gestures. It checks which items the shared dress controller reports as worn, plus the content
 * root's position and scale and the stand's rotation. The static properties look up singletons and
 * tagged objects again on every read, so they follow objects rebuilt between scenes. WaitForIcons
 * is the settling step after anything that changes the icon panel, and Tap waits ten frames so a
 * click takes effect before the next assertion.
 */
using System.Linq;
using Play;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DressTests : GameTest
	{
		static TallenorDressController Dress { get { return TallenorDressController.SharedController; } }
		static Transform ContentRoot { get { return GameObject.FindWithTag("Scene_Content_Root").transform; } }
		/// <summary>
		/// The character transform itself; tests check that it keeps its local angle while its
		/// stand turns.
		/// </summary>
		static Transform Pony { get { return GameMainController.SharedController.SceneCharacterTrans; } }
		/// <summary>
		/// The character's root, which carries the turning stand and the per-category yaw checked
		/// below.
		/// </summary>
		static Transform Stand { get { return GameMainController.SharedController.SceneCharacterRootTrans; } }
		static TallenorUITransitionPlayer IconPanel { get { return GameObject.FindWithTag("UIPanel_DressIcon").GetComponent<TallenorUITransitionPlayer>(); } }

		// From the title to the map, a tap on the building, then until the scene's icons are shown.
		void Enter(string building, GameSceneId id)
		{
			EnterThrough(building, id);
			WaitForIcons();
		}

		/// <summary>
		/// The two frames let the panel start its transition before IsShowed is polled. A false
		/// result from RunUntil fails the test here. The 90 frames afterwards pass before any icon
		/// is tapped.
		/// </summary>
		static void WaitForIcons() { PlayerLoop.RunFrames(2); Assert.True(PlayerLoop.RunUntil(() => IconPanel.IsShowed, 300)); PlayerLoop.RunFrames(90); }

		static void Tap(string name) { Click(name); PlayerLoop.RunFrames(10); }

		static GameUIDressCategoryFrameSpriteButton Category(string name)
		{
			// Single throws when no button, or more than one, has the given item name, so a
			// missing or duplicated category fails at this call.
			return Object.FindObjectsOfType<GameUIDressCategoryFrameSpriteButton>().Single(b => b.ItemData.Name == name);
		}

		/// <summary>
		/// The button is clicked as an object because it is found by its item data, not by its
		/// object name; the panel is then awaited again because the category's icons replace the
		/// old ones.
		/// </summary>
		static void SelectCategory(string name) { GameHost.Click(Category(name).gameObject); WaitForIcons(); }

		[Fact]
		public void DressupWearsAndTakesOffATappedDress()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			Assert.False(Dress.StyleItemIsDressed("dress_001_001"));
			Tap("_dress_001_001");
			Assert.True(Dress.StyleItemIsDressed("dress_001_001"));
			// The worn item shows up as a skinned mesh under the character, named after its asset
			// rather than its item id.
			Assert.Contains(Pony.GetComponentsInChildren<SkinnedMeshRenderer>(), r => r.name == "asset_dress_001_item_001");
			// A second tap on the same icon takes the item off again.
			Tap("_dress_001_001");
			Assert.False(Dress.StyleItemIsDressed("dress_001_001"));
		}

		[Fact]
		public void MakeupSwitchesTheSkin()
		{
			Enter("Building_Makeup", GameSceneId.Makeup);
			// Makeup opens with the first skin already worn, so a skin tap replaces one item
			// instead of adding one.
			Assert.True(Dress.StyleItemIsDressed("skin_001_001"));
			SelectCategory("body");
			Tap("_skin_001_002");
			Assert.True(Dress.StyleItemIsDressed("skin_001_002"));
			Assert.False(Dress.StyleItemIsDressed("skin_001_001"));
		}

		[Fact]
		public void AnotherItemOfTheCategoryReplacesTheWornOneAndTheClearIconEmptiesIt()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			Tap("_dress_001_001");
			Tap("_dress_002_001");
			Assert.True(Dress.StyleItemIsDressed("dress_002_001"));
			Assert.False(Dress.StyleItemIsDressed("dress_001_001"));
			// The clear icon empties only the current category; the worn hair from another
			// category stays.
			Tap("__Clear");
			Assert.False(Dress.StyleItemIsDressed("dress_002_001"));
			Assert.True(Dress.StyleItemIsDressed("hair_001_001"));
		}

		[Fact]
		public void UnlockedIconsComeFirstAfterTheClearIcon()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			var grid = GameObject.FindWithTag("UIPanel_DressIcon").GetComponentInChildren<UIGrid>().transform;
			// Children are sorted top row first (larger y), then left to right, so the result is
			// reading order whatever the child indices are.
			var order = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i)).OrderByDescending(t => t.localPosition.y).ThenBy(t => t.localPosition.x).Select(t => t.name).ToArray();
			// Unlocked icons are named with a leading underscore and locked ones without, so this
			// order puts the clear icon first, then the two unlocked dresses, then the two locked
			// ones.
			Assert.Equal(new[] { "__Clear", "_dress_001_001", "_dress_002_001", "dress_003_001", "dress_004_001" }, order);
		}

		[Fact]
		public void CategoryButtonSwitchesTheIconsAndTheFocus()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			Assert.True(Category("dress").Selected);
			// The dress category frames the content at y -0.1 with scale 1.2; hair below moves it
			// to -0.35 and 1.8 and turns the stand to 20 degrees.
			Assert.Equal(new Vector3(0, -0.1f, 0), ContentRoot.localPosition);
			Assert.Equal(1.2f, ContentRoot.localScale.x, 3);
			SelectCategory("hair");
			Assert.True(Category("hair").Selected);
			Assert.False(Category("dress").Selected);
			Assert.NotNull(GameObject.Find("_hair_004_001"));
			Assert.Null(GameObject.Find("_dress_001_001"));
			Assert.Equal(new Vector3(0, -0.35f, 0), ContentRoot.localPosition);
			Assert.Equal(1.8f, ContentRoot.localScale.x, 3);
			Assert.Equal(20f, Stand.localEulerAngles.y, 1);
		}

		[Theory]
		[InlineData("Common_Next")]
		[InlineData("Common_Back")]
		[InlineData("Common_Map")]
		[InlineData("back")]
		public void SteppingPastEitherEndOrTheMapButtonGoesBackToTheMap(string input)
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			// "back" stands for the host's back action; every other value is a button name to
			// click.
			if (input == "back") GameHost.Back(); else Click(input);
			Assert.True(GoesTo(GameSceneId.Map));
			// Leaving for the map hides the character.
			Assert.False(Pony.gameObject.activeSelf);
		}

		[Fact]
		public void LockedIconOffersTheDressesMiniStoreWhichAnswersUnpaid()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			var icon = GameHost.Find("dress_003_001").GetComponent<GameUIDressIconSpriteButton>();
			// No ad is ready, so no rewarded video is offered.
			Assert.False(icon.IsGetFreeShowed);
			Tap("dress_003_001");
			// The mini store is created after the tap, so its product object is awaited rather
			// than expected at once.
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MiniStore_Product") != null, 300));
			Assert.Equal(GameStoreProductId.Dresses, Object.FindObjectOfType<GameMiniStoreManager>().singleStoreProductId);
			PlayerLoop.RunFrames(30);
			Tap("MiniStore_Product");
			// The store is gone once its manager is destroyed; the icon still being locked shows
			// that closing it bought nothing.
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<GameMiniStoreManager>() == null, 600));
			Assert.True(icon.Locked);
			Tap("dress_003_001");
			Assert.False(Dress.StyleItemIsDressed("dress_003_001"));
		}

		[Fact]
		public void LockedIconOffersTheRewardedVideoOnlyWhenAnAdIsReadyAndTheVideoUnlocksIt()
		{
			// Set before entering, because the icon's free-video state is read right after the
			// scene is shown.
			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			Enter("Building_Dressup", GameSceneId.Dressup);
			var icon = GameHost.Find("dress_003_001").GetComponent<GameUIDressIconSpriteButton>();
			Assert.True(icon.IsGetFreeShowed);
			// The video watched unlocks the item, and the next tap wears it.
			Tap("dress_003_001");
			// The unlock alone does not wear the item; only the tap after it does.
			Assert.True(PlayerLoop.RunUntil(() => !icon.Locked, 60));
			Assert.False(Dress.StyleItemIsDressed("dress_003_001"));
			Tap("dress_003_001");
			Assert.True(Dress.StyleItemIsDressed("dress_003_001"));
		}

		[Fact]
		public void ColourSliderTintsTheWornItemOfAColourCategory()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			// The dress category has no colour slider; it appears only after switching to hair.
			Assert.False(GameObject.Find("DressColorSlider") != null);
			SelectCategory("hair");
			var slider = GameHost.Find("DressColorSlider");
			// A 200-unit drag to the right is expected to leave the slider at 0.5.
			UICamera.Drag(slider, new Vector2(200, 0));
			PlayerLoop.RunFrames(2);
			Assert.Equal(0.5f, slider.GetComponent<UISlider>().value, 3);
			var hair = Pony.GetComponentsInChildren<SkinnedMeshRenderer>().Single(r => r.name == "asset_hair_001_item_001");
			// A non-white material colour on the worn hair shows the slider's value reached the
			// model.
			Assert.NotEqual(Color.white, hair.material.color);
		}

		[Fact]
		public void ThePonyShowsOnItsStandWhichASidewaysDragTurns()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			Assert.True(Stand.gameObject.activeSelf);
			Assert.True(Pony.gameObject.activeInHierarchy);
			float angle = Stand.localEulerAngles.y, ponyAngle = Pony.localEulerAngles.y;
			GameHost.Swipe("left");
			Assert.NotEqual(angle, Stand.localEulerAngles.y, 1);
			// The sideways swipe turns only the stand; the character's local yaw stays, so it
			// turns along with its stand.
			Assert.Equal(ponyAngle, Pony.localEulerAngles.y, 1);
		}

		[Fact]
		public void SwipesPanThePonyAndPinchesZoomWithinLimits()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			// Five pinches outward are expected to reach the maximum scale ratio and stop there.
			for (int i = 0; i < 5; i++) GameHost.Pinch(true);
			Assert.Equal(Controller.SceneContentScaleMaxRatio, ContentRoot.localScale.x, 3);
			float y = ContentRoot.position.y;
			GameHost.Swipe("up");
			Assert.NotEqual(y, ContentRoot.position.y, 3);
			// The background's edges stop the pan: further swipes up move the pony no further.
			for (int i = 0; i < 4; i++) GameHost.Swipe("up");
			y = ContentRoot.position.y;
			GameHost.Swipe("up");
			// The fifth swipe up after the first pan is expected not to move the content any
			// further.
			Assert.Equal(y, ContentRoot.position.y, 3);
			for (int i = 0; i < 5; i++) GameHost.Pinch(false);
			// Five pinches inward bring the scale back to exactly 1.
			Assert.Equal(1f, ContentRoot.localScale.x, 3);
			// Unzoomed, the edges hold it where it is.
			y = ContentRoot.position.y;
			GameHost.Swipe("up");
			Assert.Equal(y, ContentRoot.position.y, 3);
		}

		[Fact]
		public void CategoryPanelEvadesTheContentHorizontallyOnlyAndBackToItsOrigin()
		{
			Enter("Building_Dressup", GameSceneId.Dressup);
			var evade = GameHost.Find("CategoryPanel").GetComponent<GameSceneContentAutoEvade>();
			Vector3 origin = ContentRoot.position;
			// One frame after the offset is set, the content moves on x only, with y held to three
			// decimals.
			evade.evadedOffset = new Vector2(0.2f, 0.2f);
			PlayerLoop.Frame();
			Assert.NotEqual(origin.x, ContentRoot.position.x, 3);
			Assert.Equal(origin.y, ContentRoot.position.y, 3);
			evade.evadedOffset = Vector2.zero;
			PlayerLoop.Frame();
			// A zero offset returns the content to its original x within five decimals.
			Assert.Equal(origin.x, ContentRoot.position.x, 5);
		}

		[Fact]
		public void ContestPathShowsTheJurysTipThenDressToVoteEntersTheContest()
		{
			// The vote flow singleton outlives the test, so its flag is cleared here and again at
			// the end.
			GameVoteFlowController.Instacne.haveEnterDressToEnterVote = false;
			// The vote building leads to the dress-up scene with the flow-to-vote flag set, not to
			// a vote scene of its own.
			Enter("Building_Vote", GameSceneId.Dressup);
			Assert.True(GameData.SharedData.mIsFlowToVote);
			Assert.NotNull(Object.FindObjectOfType<NpcWordTipController>());
			Assert.NotNull(GameObject.Find("title"));
			// The back action does not leave the scene while the tip is shown; the tip controller
			// is gone after five more seconds.
			GameHost.Back();
			PlayerLoop.RunFrames(30);
			Assert.Equal(GameSceneId.Dressup, Controller.CurrentSceneId);
			PlayerLoop.RunSeconds(5);
			Assert.Null(Object.FindObjectOfType<NpcWordTipController>());
			// On this path the home button leads to the vote scene and sets the flag recording the
			// dress-up step.
			Click("UI - Sprite Button - Home");
			Assert.True(PlayerLoop.RunUntil(() => Controller.CurrentSceneId == GameSceneId.Vote, 600));
			Assert.True(GameVoteFlowController.Instacne.haveEnterDressToEnterVote);
			GameVoteFlowController.Instacne.haveEnterDressToEnterVote = false;
		}
	}
}
