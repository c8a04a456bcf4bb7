using System;
using System.Collections.Generic;
using System.IO;
using Play;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The cover shoot and the photo page, entered from their map buildings; and the scene backgrounds' downloaded pictures.
	/// </summary>
	public class CoverPhotoTests : LoggedGameTest
	{
		/// <summary>
		/// Layer 5 is Unity's built-in UI layer.
		/// </summary>
		static GameObject Ui(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name, components) { layer = 5 };
			go.transform.parent = parent;
			return go;
		}

		[Fact]
		public void TheCoverShootSavesTheSecondOfItsThreeShotsWhichThePhotoPageThenShows()
		{
			EnterThrough("Building_CoverShoot", GameSceneId.CoverShoot);
			CoverSceneSelectBestCoverUI cover = null;   // shown once its shots are taken
			// The assignment inside the condition keeps the last UI found, so the lines below use
			// the same instance that Until saw ready.
			Assert.True(Until(() => (cover = Find<CoverSceneSelectBestCoverUI>()) != null && cover.curselectItem != null));
			foreach (var shot in cover.itemTextures) Assert.Equal(Screen.width, shot.mainTexture.width);
			Assert.Equal("txt_covershoot_choose_thebest", cover.talkContent.text);

			// Cover_2 is the second of the three shots, hence selectIndex 1. The first frame keeps
			// its plain sprite while the picked one is raised to depth 10 and scaled to 1.1.
			Click("Cover_2");
			PlayerLoop.RunSeconds(0.5f);
			Assert.Equal(1, cover.selectIndex);
			Assert.Equal("covershoot_kuang1", cover.items[0].GetComponent<UISprite>().spriteName);
			Assert.Equal(10, cover.items[1].GetComponent<UISprite>().depth);
			Assert.Equal(1.1f, cover.items[1].transform.localScale.x, 3);
			Click("Cover_Select");
			PlayerLoop.RunSeconds(3f);
			Assert.False(cover.selectBut.activeSelf);
			Assert.True(cover.items[1].GetComponentInChildren<ParticleSystem>().isPlaying);
			Click("Cover_Download");
			PlayerLoop.RunFrames(2);
			Assert.False(cover.downLoad.activeSelf);
			var saved = new Texture2D(2, 2);
			// The download writes a screenshot to this path, and decoding it shows it is a
			// full-screen image.
			Assert.True(saved.LoadImage(File.ReadAllBytes(Controller.ScreenshotPath)));
			Assert.Equal(new[] { Screen.width, Screen.height }, new[] { saved.width, saved.height });
			Assert.True(Logged("PSDK analytics: LogEvent CoverShoot_completed"));
			Assert.True(Logged("Etcetera: save " + Controller.ScreenshotPath + " to the album"));
			Click("Cover_Sure");
			Assert.True(GoesTo(GameSceneId.Map));

			// The building tap only counts once the map takes input again.
			Assert.True(Until(() => MapTests.MapTakesInput));
			Click("Building_Photo");
			Assert.True(GoesTo(GameSceneId.Photo));
			var page = GameHost.Find("Photo_Page").GetComponent<UITexture>();
			Assert.Equal(Screen.height, page.mainTexture.height);
			Assert.Equal(640, page.width);   // the square frame widened to the picture's shape, its borders with it
			Assert.Equal(642f, GameHost.Find("Border_Top").GetComponent<UIPanel>().baseClipRegion.z);
			Assert.Equal(17, GameHost.Find("Border_Top/Grid").transform.childCount);
			GameHost.Back();
			Assert.True(GoesTo(GameSceneId.Map));
		}

		[Fact]
		public void WithNoPictureSavedThePhotoPageIsEmptyAndItsButtonLeadsBack()
		{
			EnterThrough("Building_Photo", GameSceneId.Photo);
			var page = GameHost.Find("Photo_Page").GetComponent<UITexture>();
			Assert.Null(page.mainTexture);
			Assert.Equal(640, page.width);
			Click("Photo_Back");
			Assert.True(GoesTo(GameSceneId.Map));
		}

		/// <summary>
		/// Looked up by name in the game's assembly, so the tests below build and call it through
		/// reflection.
		/// </summary>
		static readonly Type Background = typeof(GameMainController).Assembly.GetType("SceneImageBackground");

		/// <summary>A list node holding a blank picture of the given width, saved as a local file and downloading from it.</summary>
		static LinkedListNode<CocoAssetRefData> NewNode(string file, int width)
		{
			var path = Path.Combine(Application.temporaryCachePath, file);
			File.WriteAllBytes(path, new Texture2D(width, 2).EncodeToPNG());
			return new LinkedList<CocoAssetRefData>().AddFirst(new TallenorTextureRefData("file://" + path, -1));
		}

		object NewBackground(UITexture texture, string file, int width)
		{
			// CreateInstance picks the constructor whose parameters match a UITexture and a list
			// node.
			return Activator.CreateInstance(Background, texture, NewNode(file, width));
		}

		static void Clean(object background) { Background.GetMethod("CleanBackground").Invoke(background, null); }

		[Fact]
		public void BackgroundShowsItsDownloadedPictureAndReleasesItOnClean()
		{
			var texture = Ui("Background", GameHost.Find("UI Root").transform, typeof(UITexture)).GetComponent<UITexture>();
			var background = NewBackground(texture, "bg_forest.png", 9);
			// The fetch runs on a worker thread, so frames are run until the picture arrives, for
			// up to 100 frames.
			Assert.True(PlayerLoop.RunUntil(() => texture.mainTexture != null, 100));
			var picture = texture.mainTexture;
			Assert.Equal(9, picture.width);
			Assert.Equal("bg_forest", texture.name);

			Clean(background);
			PlayerLoop.Frame();
			Assert.Null(texture.mainTexture);
			// Unity's overloaded == is true for a destroyed object, so this checks that Clean
			// destroyed the texture rather than only unlinking it.
			Assert.True(picture == null);
		}

		[Fact]
		public void BackgroundCleanedBeforeItsDownloadEndsStaysEmpty()
		{
			var texture = Ui("Background", GameHost.Find("UI Root").transform, typeof(UITexture)).GetComponent<UITexture>();
			var background = NewBackground(texture, "bg_beach.png", 7);
			// Clean runs before the worker thread can finish. The ten frames give the download
			// time to end, so an empty texture shows its result was dropped.
			Clean(background);
			PlayerLoop.RunFrames(10);
			Assert.Null(texture.mainTexture);
		}

		[Fact]
		public void BackgroundSwitchedBeforeItsDownloadEndsUsesTheNewPictureOnceAndReleasesItOnClean()
		{
			var texture = Ui("Background", GameHost.Find("UI Root").transform, typeof(UITexture)).GetComponent<UITexture>();
			var castle = NewNode("bg_castle.png", 5);
			// The castle node finishes downloading first. Its width of 5, against the meadow's 3,
			// tells which picture ends up on the texture.
			Assert.True(PlayerLoop.RunUntil(() => castle.Value.IsDownloaded, 100));
			var background = NewBackground(texture, "bg_meadow.png", 3);
			Background.GetMethod("SwitchLinkedAssetDataNode").Invoke(background, new object[] { castle });
			PlayerLoop.RunFrames(10);
			var picture = texture.mainTexture;
			Assert.Equal(5, picture.width);

			Clean(background);
			PlayerLoop.Frame();
			Assert.True(picture == null);
		}
	}
}
