/*
 * Opens the photo page: InitUI hooks every sprite button under the UI root to the scene's click
 * and press handlers, loads the saved screenshot into a texture and hands it to the photo content,
 * and CleanUI frees that texture before the base cleanup. Back returns to the map once the scene
 * is playing.
 */
using System.IO;
using UnityEngine;
using RenreRia.SceneManagement;

/// <summary>
/// 游戏场景管理类(相册场景管理类): the gallery page shows the picture last saved at the screenshot path, or its empty
/// page when none was saved yet.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Photo")]
public class GamePhotoSceneManager : GameSceneManagerBase
{
	private Texture2D mPhotoTexture;		// 读取的照片

	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= SceneElementType.UI;
	}

	protected override void InitUI()
	{
		base.InitUI();

		foreach (GameUISpriteIDButton tButton in mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>())
		{
			tButton.onWidgetClicked += OnSpriteButtonClicked;
			tButton.onWidgetPressed += OnSpriteButtonPressed;
		}

		string tPath = mGameMainController.ScreenshotPath;
		if (File.Exists(tPath))
		{
			// The 2x2 size is only a start, since LoadImage resizes the texture to the decoded
			// picture. With no file the field stays null, so the photo content is given null.
			mPhotoTexture = new Texture2D(2, 2);
			mPhotoTexture.LoadImage(File.ReadAllBytes(tPath));
		}
		mUiRootTrans.GetComponentInChildren<GameUIPopupPhotoContent>().TextureContent = mPhotoTexture;
	}

	protected override void CleanUI()
	{
		if (mPhotoTexture != null)
		{
			Destroy(mPhotoTexture);
			mPhotoTexture = null;
		}
		base.CleanUI();
	}

	protected override bool AllowUITouch
	{
		get
		{
			return mSceneStatus == SceneStatus.ScenePlay && base.AllowUITouch;
		}
	}

	// 处理返回键事件并返回是否处理了事件
	public override bool ProcessBackEvent()
	{
		if (base.ProcessBackEvent())
		{
			return true;
		}
		if (mSceneStatus != SceneStatus.ScenePlay)
		{
			return false;
		}
		EnterGameScene(GameSceneId.Map);
		return true;
	}
}
