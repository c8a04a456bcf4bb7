/*
 * Checks role selection, the main store, the mini stores, the rewarded-video unlock and the
 * outdoor scene lock. Each test reaches the map or builds objects directly, then clicks through
 * the screens while polling for objects by name with PlayerLoop.RunUntil. Owned products are set
 * with the purchase flag before a Relaunch, or written into GameData's private role table. The
 * store's purchase clicks end without payment, so each test checks that nothing gets unlocked.
 * Price labels are read from a Price child under each button.
 */
using System.Collections.Generic;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Role selection, the main store, the mini store and the rewarded-video unlock.</summary>
	public class StoreTests : GameTest
	{

		/// <summary>
		/// The same bundle id that the purchase flag and GameData's product list use.
		/// </summary>
		static string Bundle(GameStoreProductId id) { return GamePluginManager.ShareManager.StoreProductBundleIdentifier(id); }

		static string PriceOf(string button) { return GameObject.Find(button + "/Price").GetComponent<UILabel>().text; }

		void EnterRoleSelection()
		{
			MapTests.EnterMap(Controller);
			Click("Map_RoleSelection");
			Assert.True(GoesTo(GameSceneId.RoleSelection));
			// The role screen counts as ready when Select_Pony_Root_3 exists; 20 more frames let
			// its buttons take clicks.
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Select_Pony_Root_3") != null, 300));
			PlayerLoop.RunFrames(20);
		}

		[Fact]
		public void ThePonyAlreadyChosenStays_AnotherOwnedPonyIsChosenAndReturnsToTheMap()
		{
			EnterRoleSelection();
			Assert.Equal(0, GameData.SharedData.CurSelectRoleIndex);
			// Clicking the pony already chosen changes nothing: after 200 frames the scene and
			// index are the same.
			Click("Role_0");
			PlayerLoop.RunFrames(200);
			Assert.Equal(GameSceneId.RoleSelection, Controller.CurrentSceneId);
			Assert.Equal(0, GameData.SharedData.CurSelectRoleIndex);
			Click("Role_2");
			Assert.True(GoesTo(GameSceneId.Map));
			Assert.Equal(2, GameData.SharedData.CurSelectRoleIndex);
			// Back on the map, the character root is either missing or inactive.
			Assert.False(GameObject.Find("Scene_Character_Root") != null && GameObject.Find("Scene_Character_Root").activeInHierarchy);
		}

		[Fact]
		public void APonyNotOwnedOpensThePoniesMiniStore_APurchaseEndsUnpaidAndUnlocksNothing()
		{
			// Sets role 1 to false in GameData's private table before the screen is built, so pony
			// 1 shows its Lock and pony 2 does not.
			var roles = (Dictionary<int, bool>)typeof(GameData).GetField("mRoleLimitation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameData.SharedData);
			roles[1] = false;
			EnterRoleSelection();
			Assert.True(GameObject.Find("Role_1/Lock") != null);
			Assert.Null(GameObject.Find("Role_2/Lock"));
			Click("Role_1");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MiniStore_Product") != null, 120));
			Assert.Equal(GameStoreProductId.AllPonies, Find<GameMiniStoreManager>().singleStoreProductId);
			Assert.Equal("$2.99", PriceOf("MiniStore_Product"));
			PlayerLoop.RunFrames(20);
			Click("MiniStore_Product");
			Assert.True(PlayerLoop.RunUntil(() => Find<GameMiniStoreManager>() == null, 300));
			// The purchase ends unpaid, so pony 1 is still not obtained.
			Assert.False(GameData.SharedData.isRoleObtained(1));
			// The finger on the store's button also taps the scene behind it, as a device's does, and may choose the owned
			// pony there; never the one not owned.
			PlayerLoop.RunFrames(30);
			// The 30 frames let any tap that passed through to the scene take effect before the
			// index is checked.
			Assert.NotEqual(1, GameData.SharedData.CurSelectRoleIndex);
		}

		[Fact]
		public void TheStoreShowsPricesAndOwnedProducts_APurchaseEndsUnpaid_CloseReturnsToTheMap()
		{
			// RemoveAds is marked as bought and the app relaunched. Its price label is empty and
			// its title key becomes txt_store_no_ads, while the feed scene product shows the
			// unlocked key as its price text.
			UnibillStandIn.SetPurchased(Bundle(GameStoreProductId.RemoveAds), 1);
			Relaunch();
			MapTests.EnterMap(Controller);
			PlayerLoop.RunFrames(30);
			Click("Common_Store");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Store_Close") != null, 120));
			PlayerLoop.RunFrames(20);
			Assert.Equal("$4.99", PriceOf("Store_Unlock_All"));
			Assert.Equal("txt_store_product_unlocked", PriceOf("Store_SceneLimitation_Feed"));
			Assert.Equal("", PriceOf("Store_RemoveAds"));
			Assert.Equal("txt_store_no_ads", GameObject.Find("Store_RemoveAds/Title").GetComponent<UILocalize>().key);

			Click("Store_Unlock_All");
			PlayerLoop.RunFrames(30);
			Assert.Equal("$4.99", PriceOf("Store_Unlock_All"));
			// The unpaid purchase leaves Unlock_All not obtained and its price unchanged, while
			// RemoveAds stays obtained.
			Assert.False(GameData.SharedData.StoreProductDatas.Find(d => d.BundleId == Bundle(GameStoreProductId.Unlock_All)).IsContentsObtained);
			Assert.True(GameData.SharedData.StoreProductDatas.Find(d => d.BundleId == Bundle(GameStoreProductId.RemoveAds)).IsContentsObtained);
			Assert.NotNull(GameObject.Find("Store_Close"));

			// The handler is added only after the purchase, so the one state recorded comes from
			// the Close click.
			var states = new List<GameStoreSceneManager.MainStoreFinishedState>();
			Find<GameStoreSceneManager>().onMainStoreFinished += s => states.Add(s);
			Click("Store_Close");
			Assert.True(PlayerLoop.RunUntil(() => Find<GameStoreSceneManager>() == null, 120));
			Assert.Equal(GameStoreSceneManager.MainStoreFinishedState.Closed, Assert.Single(states));
			Assert.Equal(GameSceneId.Map, Controller.CurrentSceneId);
		}

		[Fact]
		public void ARewardedVideoUnlocksOnlyWhenAnAdIsReady()
		{
			// A bare item with a particle-system prefab as its unlock effect. The first coroutine
			// runs with no ad ready and reports false; the second, with an ad ready, reports true
			// and leaves the effect as a child of the item.
			var item = new GameObject("Item").AddComponent<GameUnlockItemController>();
			var effect = new GameObject("Effect");
			effect.AddComponent<ParticleSystem>();
			item.unlockEffectObjectPrefab = effect;
			var results = new List<bool>();
			item.StartCoroutine(item.ShowRewardAdsUnlockItem(r => results.Add(r)));
			PlayerLoop.RunFrames(5);

			TabTale.Plugins.PSDK.PsdkStandIn.SetRewardedAdReady(true);
			item.StartCoroutine(item.ShowRewardAdsUnlockItem(r => results.Add(r)));
			PlayerLoop.RunUntil(() => results.Count == 2, 300);
			Assert.Equal(new[] { false, true }, results);
			Assert.NotNull(item.GetComponentInChildren<ParticleSystem>());
		}
	
		[Fact]
		public void TheOutdoorLockCountsDownTheParkTime_UnlockOpensItsMiniStore_MapLeaves()
		{
			// Locks the outdoor feed scene and turns on the park timer before entering the map.
			GameData.SharedData.ReleaseSceneAllowEnter(new[] { GameSceneId.FeedOutdoor }, false);
			GameData.SharedData.IsCanShowParkTime = true;
			Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.FeedOutdoor));
			MapTests.EnterMap(Controller);
			// the scene base's CheckCreateSceneLockMask, for the outdoor scene
			var mask = ((GameObject)Object.Instantiate(Resources.Load("common_scene_lock_mask"))).GetComponent<GameSceneLockMask>();
			mask.OwenerSceneId = GameSceneId.FeedOutdoor;
			var finished = new List<GameButtonId>();
			mask.onSceneLockMaskProcessFinished += id => finished.Add(id);

			// it opens the park's mini store by itself; closing it brings the lock back
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MiniStore_Product") != null, 120));
			Assert.Equal(GameStoreProductId.SceneLimitation_Feed, Find<GameMiniStoreManager>().singleStoreProductId);
			PlayerLoop.RunFrames(20);
			Click("MiniStore_Close");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SceneLock_LeftTime/Time") != null, 120));
			var label = GameObject.Find("SceneLock_LeftTime/Time").GetComponent<UILabel>();
			// The timer shows 05:59 minutes and some seconds. After 2.5 seconds it is still in the
			// fifties, so it counts down second by second.
			Assert.StartsWith("05:59:", label.text);
			PlayerLoop.RunSeconds(2.5f);
			Assert.Matches("^05:59:5[0-9]$", label.text);

			Click("SceneLock_UnLock");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MiniStore_Product") != null, 120));
			PlayerLoop.RunFrames(20);
			Click("MiniStore_Product");
			Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("SceneLock_Map") != null, 300));
			Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.FeedOutdoor));
			// The unpaid purchase keeps the scene locked and shows the map choice, without
			// reporting the lock as finished.
			Assert.Empty(finished);

			Click("SceneLock_Map");
			Assert.True(PlayerLoop.RunUntil(() => finished.Count == 1, 60));
			// The map choice reports Common_Map exactly once and leaves no popup showing.
			Assert.Equal(GameButtonId.Common_Map, finished[0]);
			Assert.False(Controller.ScreenPopupIsShowing);
		}
	}
}
