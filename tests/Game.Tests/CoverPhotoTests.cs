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
	/// The cover-shoot pick and the photo popup: no scene of this game loads them (the photo and cover-shoot scenes have no
	/// manager and no building on the map), so each is set up here as its inspector would hold it, under the UI root.
	/// </summary>
	public class CoverPhotoTests : LoggedGameTest
	{
		static GameObject Ui(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name, components) { layer = 5 };
			go.transform.parent = parent;
			return go;
		}

		[Fact]
		public void CoverPickShowsThreeShotsTakesTheTappedOneAndSavesItThroughTheAlbum()
		{
			var root = Ui("CoverSelect", GameHost.Find("UI Root").transform);
			var items = new List<GameObject>();
			var textures = new List<UITexture>();
			for (int i = 1; i <= 3; i++)
			{
				var item = Ui("item_" + i, root.transform, typeof(UISprite), typeof(BoxCollider));
				items.Add(item);
				textures.Add(Ui("Shot", item.transform, typeof(UITexture)).GetComponent<UITexture>());
			}
			var particle = new GameObject("SelectParticle", typeof(ParticleSystem));
			var cover = root.AddComponent<CoverSceneSelectBestCoverUI>();
			cover.items = items;
			cover.itemTextures = textures;
			cover.downLoad = Ui("Download", root.transform);
			cover.selectBut = Ui("Select", root.transform);
			cover.sureBut = Ui("Sure", root.transform);
			cover.talkPanel = Ui("Talk", root.transform);
			cover.NpcIcon = Ui("Npc", root.transform, typeof(UISprite)).GetComponent<UISprite>();
			cover.talkContent = Ui("Words", root.transform, typeof(UILabel)).GetComponent<UILabel>();
			cover.SelectParticle = particle;

			PlayerLoop.RunSeconds(1.5f);
			Assert.StartsWith("covershoot_jury", cover.NpcIcon.spriteName);
			Assert.Equal("txt_covershoot_choose_thebest", cover.talkContent.text);
			Assert.Equal("covershoot_kuang2", items[0].GetComponent<UISprite>().spriteName);
			Assert.Equal(Vector3.one, cover.selectBut.transform.localScale);

			Click("item_3");
			PlayerLoop.RunSeconds(0.5f);
			Assert.Equal(2, cover.selectIndex);
			Assert.Equal("covershoot_kuang1", items[0].GetComponent<UISprite>().spriteName);
			Assert.Equal(4, items[0].GetComponent<UISprite>().depth);
			Assert.Equal(10, items[2].GetComponent<UISprite>().depth);
			Assert.Equal(11, textures[2].depth);
			Assert.Equal(0.9f, items[0].transform.localScale.x, 3);
			Assert.Equal(1.1f, items[2].transform.localScale.x, 3);

			var shots = new List<Texture> { new Texture2D(4, 4), new Texture2D(5, 5) };
			cover.SetTexture(shots);
			Assert.Null(textures[0].mainTexture);
			shots.Add(new Texture2D(6, 6));
			cover.SetTexture(shots);
			Assert.Same(shots[2], textures[2].mainTexture);

			cover.StartCoroutine(cover.HideSelectUI());
			PlayerLoop.RunSeconds(3f);
			Assert.False(cover.selectBut.activeSelf);
			Assert.Equal(1.7f, items[2].transform.localScale.x, 3);
			Assert.True(items[2].GetComponentInChildren<ParticleSystem>().isPlaying);
			Assert.Equal(Vector3.one, cover.downLoad.transform.localScale);

			cover.SaveSlectPci();
			PlayerLoop.RunFrames(2);
			Assert.False(cover.downLoad.activeSelf);
			Assert.Equal(((Texture2D)shots[2]).EncodeToPNG(), File.ReadAllBytes(Controller.ScreenshotPath));
			Assert.True(Logged("PSDK analytics: LogEvent CoverShoot_completed"));
			Assert.True(Logged("Etcetera: save " + Controller.ScreenshotPath + " to the album"));
			Assert.True(Logged("Etcetera: toast txt_prompt_info_share_photo_album_failed"));
		}

		[Fact]
		public void PhotoFitsItsPictureAndStretchesTheBordersToTheNewWidth()
		{
			var photo = Ui("Photo", GameHost.Find("UI Root").transform, typeof(UITexture)).AddComponent<GameUIPopupPhotoContent>();
			photo.GetComponent<UITexture>().width = 100;
			photo.GetComponent<UITexture>().height = 100;
			var border = Ui("Border", photo.transform, typeof(UIPanel));
			border.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 100f, 20f);
			var grid = Ui("Grid", border.transform, typeof(UIGrid)).GetComponent<UIGrid>();
			var piece = new GameObject("BorderPiece", typeof(UISprite));
			piece.GetComponent<UISprite>().width = 30;
			piece.GetComponent<UISprite>().height = 10;
			photo.photoBorders = new[] { border };
			photo.captureBorderItemPrefab = piece;

			var picture = new Texture2D(200, 100);
			photo.TextureContent = picture;
			Assert.Same(picture, photo.GetComponent<UITexture>().mainTexture);
			Assert.Equal(200, photo.GetComponent<UITexture>().width);
			Assert.Equal(100, photo.GetComponent<UITexture>().height);
			Assert.Equal(202f, border.GetComponent<UIPanel>().baseClipRegion.z);
			Assert.Equal(29f, grid.cellWidth);
			Assert.Equal(10f, grid.cellHeight);
			Assert.Equal(7, grid.transform.childCount);

			// A picture of the frame's own shape changes nothing.
			photo.TextureContent = new Texture2D(400, 200);
			Assert.Equal(200, photo.GetComponent<UITexture>().width);
			Assert.Equal(7, grid.transform.childCount);
		}

		static readonly Type Background = typeof(GameMainController).Assembly.GetType("SceneImageBackground");

		object NewBackground(UITexture texture, string file, int width)
		{
			var path = Path.Combine(Application.temporaryCachePath, file);
			File.WriteAllBytes(path, new Texture2D(width, 2).EncodeToPNG());
			var node = new LinkedList<CocoAssetRefData>().AddFirst(new TallenorTextureRefData("file://" + path, -1));
			return Activator.CreateInstance(Background, texture, node);
		}

		static void Clean(object background) { Background.GetMethod("CleanBackground").Invoke(background, null); }

		[Fact]
		public void BackgroundShowsItsDownloadedPictureAndReleasesItOnClean()
		{
			var texture = Ui("Background", GameHost.Find("UI Root").transform, typeof(UITexture)).GetComponent<UITexture>();
			var background = NewBackground(texture, "bg_forest.png", 9);
			Assert.True(PlayerLoop.RunUntil(() => texture.mainTexture != null, 100));
			var picture = texture.mainTexture;
			Assert.Equal(9, picture.width);
			Assert.Equal("bg_forest", texture.name);

			Clean(background);
			PlayerLoop.Frame();
			Assert.Null(texture.mainTexture);
			Assert.True(picture == null);
		}

		[Fact]
		public void BackgroundCleanedBeforeItsDownloadEndsStaysEmpty()
		{
			var texture = Ui("Background", GameHost.Find("UI Root").transform, typeof(UITexture)).GetComponent<UITexture>();
			var background = NewBackground(texture, "bg_beach.png", 7);
			Clean(background);
			PlayerLoop.RunFrames(10);
			Assert.Null(texture.mainTexture);
		}
	}
}
