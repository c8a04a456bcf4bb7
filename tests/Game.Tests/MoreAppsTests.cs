using System.IO;
using Play;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The more-apps shelf: its index and icon come from the web (a folder here, through WWW.WebRoot) into the cache.</summary>
	public class MoreAppsTests : LoggedGameTest
	{
		/// <summary>
		/// WebRoot is static, so its value at construction is kept and put back in Dispose before
		/// the folder is deleted.
		/// </summary>
		readonly string mWebRoot = WWW.WebRoot;
		readonly string mWeb = Path.Combine(Path.GetTempPath(), "game-tests-web-" + System.Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Lists one app at version 2. Cached files are named from the index, so shelf.png at
		/// version 2 is stored as shelf_2.png.
		/// </summary>
		const string Index = "{ \"apps\": [ { \"icon\": \"http://apps.example/icons/shelf.png\", \"version\": 2 } ] }";

		static byte[] Png(int w, int h) { return new Texture2D(w, h).EncodeToPNG(); }

		static UITexture Shelf { get { return GameHost.Find("Texture_MoreApp").GetComponent<UITexture>(); } }

		public override void Dispose()
		{
			WWW.WebRoot = mWebRoot;
			if (Directory.Exists(mWeb)) Directory.Delete(mWeb, true);
			base.Dispose();
		}

		[Fact]
		public void DownloadsTheIndexAndIconIntoTheCacheAndShowsTheIconOnTheShelf()
		{
			Directory.CreateDirectory(Path.Combine(mWeb, "unity_more_apps"));
			Directory.CreateDirectory(Path.Combine(mWeb, "icons"));
			File.WriteAllText(Path.Combine(mWeb, "unity_more_apps/ponyfashion_moreapps.json"), Index);
			File.WriteAllBytes(Path.Combine(mWeb, "icons/shelf.png"), Png(6, 3));
			WWW.WebRoot = mWeb;
			Relaunch();
			Assert.True(PlayerLoop.RunUntil(() => Shelf.mainTexture != null, 200));
			Assert.Equal(6, Shelf.mainTexture.width);
			Assert.Equal(Index, File.ReadAllText(Path.Combine(Application.temporaryCachePath, "ponyfashion_moreapps_.json")));
			Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "shelf_2.png")));
		}

		[Fact]
		public void FallsBackToTheCachedCopyWhenTheDownloadFails()
		{
			WWW.WebRoot = null;
			File.WriteAllText(Path.Combine(Application.temporaryCachePath, "ponyfashion_moreapps_.json"), Index);
			File.WriteAllBytes(Path.Combine(Application.temporaryCachePath, "shelf_2.png"), Png(5, 4));
			Relaunch();
			Assert.True(PlayerLoop.RunUntil(() => Shelf.mainTexture != null, 200));
			// With no web root the request fails, the error is logged, and the cached index and
			// icon are shown instead.
			Assert.True(Logged("www error [Could not resolve host: apps.example]"));
			Assert.Equal(5, Shelf.mainTexture.width);
		}

		[Fact]
		public void AnIndexFromTheWebThatListsNoAppKeepsTheCachedCopy()
		{
			var cachedIndex = Path.Combine(Application.temporaryCachePath, "ponyfashion_moreapps_.json");
			File.WriteAllText(cachedIndex, Index);
			File.WriteAllBytes(Path.Combine(Application.temporaryCachePath, "shelf_2.png"), Png(5, 4));
			Directory.CreateDirectory(Path.Combine(mWeb, "unity_more_apps"));
			File.WriteAllText(Path.Combine(mWeb, "unity_more_apps/ponyfashion_moreapps.json"), "{ \"apps\": [] }");
			WWW.WebRoot = mWeb;
			Relaunch();
			Assert.True(PlayerLoop.RunUntil(() => Shelf.mainTexture != null, 200));
			// An index with an empty apps list fails parsing and leaves the cached copy unchanged.
			Assert.True(Logged("DownloadIndexData: index data parse failed."));
			Assert.Equal(Index, File.ReadAllText(cachedIndex));
		}

		[Fact]
		public void ShelfTapIsCountedAndOpensMoreAppsWhenReady()
		{
			// Marking the moreApps location ready lets the tap both log the cover-page click and
			// show that location.
			PsdkStandIn.SetLocationReady("moreApps", true);
			PlayerLoop.RunFrames(5);
			Click("Texture_MoreApp");
			Assert.True(Logged("PSDK analytics: LogEvent Cover_Page {Clicks=More_Apps}"));
			Assert.True(Logged("PSDK: location shown moreApps"));
		}
	}
}
