/*
 * Runs the main cover scene on top of GameSceneManagerBase, whose lifecycle calls these overrides.
 * InitContent spawns the environment and places the camera from a named animated rig. InitUI hooks
 * the button handlers and hides the start button until PlayStart makes it appear. mPlayStatus is
 * Play only between PlayStart and PlayEnd, and it gates UI touch and the back key. The Start
 * button asks for the Map scene and then calls PlayEnd. CleanUI and CleanContent undo what the
 * matching Init methods set up.
 */
using System.Collections.Generic;
using UnityEngine;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameMainSceneManager : GameSceneManagerBase
{
	private PlayStatus mPlayStatus;		// 当前游戏状态

	public AudioClip startAudio;		// 开始音效

	// 音乐开关按钮
	
	private GameUISwitchSpriteIDButton mMusicButton;

	// 开始按钮转场动画播放器 - 用于控制什么时候才允许显示开始按钮带回
	
	private TallenorUITransitionPlayer mStartButtonTransPlayer;

	public GameObject mEnvironmentPrefab;

	private GameObject mEnvironmentObj;

	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		// Adds UI and Content to the base's owned element types without clearing flags the base
		// already set.
		mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content;
	}

	protected override void InitContent()
	{
		base.InitContent();

		mEnvironmentObj = (GameObject)GameObject.Instantiate(mEnvironmentPrefab);
		// The environment instance sits 0.5 units below the origin.
		mEnvironmentObj.transform.position = new Vector3(0,-0.5f,0);

		// The camera copies the position and look target of the "Camera002" children of "cam@start
		// interface". That object must exist when this runs, or Find returns null and GetComponent
		// throws. The 27 field of view is set back to 35 in CleanContent.
		Animation mCamAnimation = GameObject.Find("cam@start interface").GetComponent<Animation>();
		Transform mCamTran = mCamAnimation.transform.Find("Camera002");
		Transform mCamLookTran = mCamAnimation.transform.Find("Camera002.Target");
		mMainCamera.transform.position = mCamTran.position;
		mMainCamera.transform.LookAt(mCamLookTran);
		mMainCamera.fieldOfView = 27.0f;
	}

	protected override void CleanContent()
	{
		if (mEnvironmentObj != null)
		{
			GameObject.Destroy(mEnvironmentObj);
			mEnvironmentObj = null;
			// The prefab reference is cleared as well, so this instance cannot spawn the
			// environment a second time.
			mEnvironmentPrefab = null;
		}
		mMainCamera.fieldOfView = 35f;
		base.CleanContent();
	}

	protected override void InitUI()
	{
		base.InitUI();

		// The first GameUISwitchSpriteIDButton under the UI root is used as the music toggle, with
		// its own handlers.
		mMusicButton = mUiRootTrans.GetComponentInChildren<GameUISwitchSpriteIDButton>();
		mMusicButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
		mMusicButton.onWidgetPressed += OnSwitchSpriteButtonPressed;

		GameUISpriteIDButton[] mButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton curButton in mButtons)
		{
			if (curButton.buttonId == GameButtonId.Main_Start)
			{
				// The start button stays inactive here and is shown only when PlayStart calls
				// Appear.
				mStartButtonTransPlayer = curButton.GetComponent<TallenorUITransitionPlayer>();
				if (mStartButtonTransPlayer != null)
				{
					mStartButtonTransPlayer.gameObject.SetActive(false);
				}
			}

			curButton.onWidgetClicked += OnSpriteButtonClicked;
			curButton.onWidgetPressed += OnSpriteButtonPressed;
		}

		// The character's idle animation is stopped and its root hidden while the cover is shown.
		TallenorDressController.SharedController.StopCharacterIdleAnimation(true);
		GameMainController.SharedController.SceneCharacterRootTrans.gameObject.SetActive(false);
	}
	
	protected override void CleanUI()
	{
		if (mUiRootTrans != null)
		{
			// These removals mirror the subscriptions made in InitUI and run only while the UI
			// root still exists.
			mMusicButton.onWidgetClicked -= OnSwitchSpriteButtonClicked;
			mMusicButton.onWidgetPressed -= OnSwitchSpriteButtonPressed;

			GameUISpriteIDButton[] mButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
			foreach (GameUISpriteIDButton curButton in mButtons)
			{
				curButton.onWidgetClicked -= OnSpriteButtonClicked;
				curButton.onWidgetPressed -= OnSpriteButtonPressed;
			}
		}

		base.CleanUI();
	}
	
	public override void SwitchSceneSound(bool pEnabled)
	{
		base.SwitchSceneSound(pEnabled);
		
		// Keeps the toggle's visual state in step with the sound setting.
		mMusicButton.IsOn = pEnabled;
		// The button's own click sound follows the music setting.
		mMusicButton.GetComponent<UIPlaySound>().enabled = pEnabled;
	}

	protected override void PlayStart()
	{
		base.PlayStart();

		// Setting Play here lets AllowUITouch and ProcessBackEvent respond.
		mPlayStatus = PlayStatus.Play;

		mGameMainController.ShowOrHideAppShelf(true);

		GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(
			GameBgMusicType.Cover), true);

		if(mStartButtonTransPlayer != null)
		{
			mStartButtonTransPlayer.gameObject.SetActive(true);
			mStartButtonTransPlayer.Appear();
		}
	}

	protected override void Clean()
	{
		Application.LoadLevel("Empty");
		base.Clean();
	}

	protected override void PlayEnd()
	{
		// Status drops to None first, so touches are refused and the back key is ignored during
		// the exit. The start sound plays only if music is on and an AudioSource is attached.
		mPlayStatus = PlayStatus.None;

		mGameMainController.ShowOrHideAppShelf(false);
		if (mMainController.MusicIsOn && startAudio != null
			&& GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().PlayOneShot(startAudio);
		}
	
		base.PlayEnd();
	}

	// 处理返回键事件并返回是否处理了事件
	public override bool ProcessBackEvent()
	{
		// The base gets the first chance at the back key. If it declines, the key quits the app
		// only while playing and is otherwise reported as unhandled.
		if (base.ProcessBackEvent())
		{
			return true;
		}

		if (mPlayStatus != PlayStatus.Play)
		{
			return false;
		}

		Application.Quit();
		return true;
	}

	// 响应按钮点击事件并返回是否有响应
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		// Start logs a "Cover_Page" click, sets a local notification, clears mIsClickOnMap, queues
		// the Map scene and ends play. ForParents only logs and opens the parents page. Any other
		// button falls through to the base.
		bool mProcessed = true;

        Dictionary<string, object> parameters;
        switch (pButton.ButtonId)
		{
			case GameButtonId.Main_Start:
                parameters = new Dictionary<string, object>();
                parameters.Add("Clicks", (object)"Play");
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Cover_Page", parameters);
                GamePluginManager.ShareManager.setLocalNotificationFlurry();
                GameData.SharedData.mIsClickOnMap = false;
				GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
				PlayEnd();
				break;

			case GameButtonId.Main_ForParents:
                parameters = new Dictionary<string, object>();
                parameters.Add("Clicks", (object)"For_Parents");
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Cover_Page", parameters);
                GamePluginManager.ShareManager.ShowForParents();
                break;

			default:
				mProcessed = false;
				break;
		}

		if (!mProcessed)
		{
			mProcessed = base.ProcessButtonClick(pButton);
		}
		return mProcessed;
	}

	protected override bool AllowUITouch
	{
		get
		{
			// Touch is allowed only while playing, and even then only if the base also allows it.
			if (mPlayStatus != PlayStatus.Play)
			{
				return false;
			}
			else
			{
				return base.AllowUITouch;
			}
		}
	}

	private enum PlayStatus
	{
		None,

		Play,
	}
}
