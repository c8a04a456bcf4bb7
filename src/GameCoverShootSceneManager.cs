using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// 游戏场景管理类(封面拍摄场景管理类): the dressed pony takes its photo poses, three shots of the view are taken, and the
/// pick UI shows them; the player picks the best one, saves it to the album and goes back to the map.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - CoverShoot")]
public class GameCoverShootSceneManager : GameSceneManagerBase
{
	private const int ShotCount = 3;			// 截图数量，与选择界面的三张图对应
	private const float ShotInterval = 0.5f;	// 两次截图之间换姿势的时间

	private CoverSceneSelectBestCoverUI mSelectUI;		// 选择最佳封面的界面
	private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
	private List<Texture> mShots = new List<Texture>();

	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content;
	}

	protected override void InitContent()
	{
		base.InitContent();

		mCharacterRootTrans.gameObject.SetActive(true);
		mCharacterTrans.gameObject.SetActive(true);
		mCharacterRootTrans.localPosition = Vector3.zero;
		mCharacterRootTrans.localEulerAngles = new Vector3(0, 30, 0);

		// The pony wears its outfit and takes its photo poses.
		TallenorDressController.SharedController.UpdateStyleItems(true, true, true);
		mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
		mCharacterAnimationPlayer.UpdateAnimationDatas(GameData.SharedData.CharacterPhotoPoseAnimPlayerData, true, true);
	}

	protected override void CleanContent()
	{
		TallenorDressController.SharedController.StopCharacterIdleAnimation(true);
		mCharacterRootTrans.gameObject.SetActive(false);

		foreach (Texture tShot in mShots)
		{
			Destroy(tShot);
		}
		mShots.Clear();
		base.CleanContent();
	}

	protected override void InitUI()
	{
		base.InitUI();

		// The pick UI waits hidden until the shots are taken; its own Start then shows them.
		mSelectUI = mUiRootTrans.GetComponentInChildren<CoverSceneSelectBestCoverUI>();
		mSelectUI.gameObject.SetActive(false);
		UIEventListener.Get(mSelectUI.selectBut).onClick = OnSelectClicked;
		UIEventListener.Get(mSelectUI.downLoad).onClick = OnDownloadClicked;
		UIEventListener.Get(mSelectUI.sureBut).onClick = OnSureClicked;
	}

	protected override void PlayStart()
	{
		base.PlayStart();
		StartCoroutine(TakeShots());
	}

	// 拍摄三张截图，每张之间小马换一个姿势
	private IEnumerator TakeShots()
	{
		for (int i = 0; i < ShotCount; i++)
		{
			yield return new WaitForSeconds(ShotInterval);
			mCharacterAnimationPlayer.SwitchAnimation(true);
			yield return new WaitForEndOfFrame();

			Texture2D tShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tShot.Apply();
			mShots.Add(tShot);
		}

		mSelectUI.SetTexture(mShots);
		mSelectUI.gameObject.SetActive(true);
	}

	private void OnSelectClicked(GameObject pButton)
	{
		if (mSceneStatus != SceneStatus.ScenePlay) { return; }
		StartCoroutine(mSelectUI.HideSelectUI());
	}

	private void OnDownloadClicked(GameObject pButton)
	{
		if (mSceneStatus != SceneStatus.ScenePlay) { return; }
		mSelectUI.SaveSlectPci();
	}

	private void OnSureClicked(GameObject pButton)
	{
		if (mSceneStatus != SceneStatus.ScenePlay) { return; }
		EnterGameScene(GameSceneId.Map);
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
