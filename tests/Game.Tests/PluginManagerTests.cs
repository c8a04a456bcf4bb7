/*
 * Checks the plugin manager's bridges as the booted game uses them: device language into
 * Localization, billing prices and purchase outcomes into store products, owned purchases restored
 * on launch, alerts and the photo picker. Billing answers are set on UnibillStandIn before a
 * purchase starts. Results are read from product flags and logged lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PluginManagerTests : LoggedGameTest
	{
		static GamePluginManager Plugins { get { return GamePluginManager.ShareManager; } }

		public override void Dispose()
		{
			// systemLanguage is static, so it is put back to English for the next test.
			Application.systemLanguage = SystemLanguage.English;
			base.Dispose();
		}

		[Fact]
		public void PicksTheDeviceLanguageAndHandsItToLocalization()
		{
			Assert.Equal("language_en", Localization.language);
			// The language is read at boot, so it takes a Relaunch to go from language_en to
			// language_zh_hant.
			Application.systemLanguage = SystemLanguage.ChineseTraditional;
			Relaunch();
			Assert.Equal(GameLanguage.ChineseTraditional, Plugins.Language);
			Assert.Equal("language_zh_hant", Localization.language);
		}

		[Fact]
		public void StoreShowsTheBillingPricesAndAnUnpaidPurchaseUnlocksNothing()
		{
			bool? opens = null;
			Controller.StartCoroutine(GameGlobalDefs.CheckStoreLimit(r => opens = r));
			PlayerLoop.RunFrames(3);
			Assert.True(opens);
			var product = GameData.SharedData.StoreProductDatas.First(p => p.BundleId.EndsWith("_fullversion"));
			Assert.Equal("$4.99", product.Price);

			var purchase = new GameObject("Purchase").AddComponent<GameStoreProductPurchase>();
			bool finished = false;
			purchase.onProcessFinished = () => finished = true;
			purchase.StartCoroutine(purchase.ProcessPreviewPurchase(product));
			Assert.True(PlayerLoop.RunUntil(() => finished, 300));
			Assert.True(Logged("Handheld.StartActivityIndicator"));
			// With billing not answering paid, the purchase shows and then hides the activity
			// indicator, alerts the failure and reports nothing, and the product stays locked.
			Assert.False(Handheld.isActivityIndicatorShown);
			Assert.True(Logged("Etcetera: alert 'txt_prompt_title_info': txt_prompt_info_store_purchase_failed"));
			Assert.False(product.IsContentsObtained);
			Assert.False(Logged("LogEvent On_Purchase"));

			// A cancelled answer gets its own prompt and also unlocks nothing.
			UnibillStandIn.AnswerPurchasesCancelled(true);
			finished = false;
			purchase = new GameObject("Purchase").AddComponent<GameStoreProductPurchase>();
			purchase.onProcessFinished = () => finished = true;
			purchase.StartCoroutine(purchase.ProcessPreviewPurchase(product));
			Assert.True(PlayerLoop.RunUntil(() => finished, 300));
			Assert.True(Logged("txt_prompt_info_store_purchase_cancelled"));
			Assert.False(product.IsContentsObtained);
		}

		[Fact]
		public void APaidPurchaseUnlocksTheProductAndIsReported()
		{
			UnibillStandIn.AnswerPurchasesPaid(true);
			var product = GameData.SharedData.StoreProductDatas.First(p => p.BundleId.EndsWith("_fullversion"));
			Assert.False(product.IsContentsObtained);
			var purchase = new GameObject("Purchase").AddComponent<GameStoreProductPurchase>();
			purchase.StartCoroutine(purchase.ProcessPreviewPurchase(product));
			// Waits a fixed 60 frames rather than for onProcessFinished. It then expects the
			// product unlocked, the purchase reported at 4.99 USD and the success prompt shown.
			PlayerLoop.RunFrames(60);
			Assert.True(product.IsContentsObtained);
			Assert.True(Logged("PSDK analytics: ReportPurchase com.cocoplay.ponyfashionacademy_fullversion 4.99 USD"));
			Assert.True(Logged("txt_prompt_info_store_purchase_succeed"));
		}

		[Fact]
		public void WhatTheBillingSaysIsOwnedIsRestoredOnLaunch()
		{
			Assert.False(GameData.SharedData.StoreProductDatas.First(p => p.BundleId.EndsWith("_fullversion")).IsContentsObtained);
			// Billing that lists the full version as owned makes the next launch mark it obtained
			// within five frames.
			UnibillStandIn.SetPurchased("com.cocoplay.ponyfashionacademy_fullversion", 1);
			Relaunch();
			PlayerLoop.RunFrames(5);
			Assert.True(GameData.SharedData.StoreProductDatas.First(p => p.BundleId.EndsWith("_fullversion")).IsContentsObtained);
		}

		[Fact]
		public void AlertReportsWhichButtonTheDeviceAnswered()
		{
			bool? other = null;
			Controller.StartCoroutine(Plugins.AlertViewShow("t", "c", "OK", "Cancel", r => other = r));
			PlayerLoop.Frame();
			// The callback gets true one frame after the alert is shown.
			Assert.True(other);
		}

		[Fact]
		public void PickingFromARefusingAlbumGivesNoPicture()
		{
			bool called = false;
			RenreRia.GlobalCommon.TallenorTextureRefData picked = null;
			Controller.StartCoroutine(Plugins.PhotoAlbumPickImage(Vector2.zero, d => { called = true; picked = d; }));
			PlayerLoop.RunFrames(3);
			// The callback still runs within three frames, with null for the picture.
			Assert.True(called);
			Assert.Null(picked);
		}
	}
}
