/*
 * Runs the race mini-game scene: it loads the race level, rigs the shared dressed character with
 * trigger physics, effects and a camera, spawns AI dolls when mIsShouldAddAiPlayers is set, plays
 * a countdown, then moves every runner along a point track until an end-line interaction leads to
 * the results screen. Control passes through coroutines in a fixed order: CharacterRandomDress or
 * SwitchToPrepareFlowMode, TimeCountDown, SwitchToRaceFlow (which starts the speed, ranking,
 * progress and timer loops), then GameOverEffect and EndStateFlow. mPlayStatus gates input,
 * buttons and the frame and fixed-step updates, while mPonyTempSpeed is the target speed and
 * mPonySpeedValue the current speed that FixedPlayUpdate feeds to the track. A first-run tutorial
 * freezes Time.timeScale at tip triggers until the matching swipe is made, and the pause menu also
 * freezes it and resumes through a real-time countdown. CleanContent and CleanUI undo what
 * InitContent and InitUI set up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// Scene manager for the race. It registers itself as the shared race controller when
/// MainController is assigned, and it overrides the base manager's lifecycle hooks (Init,
/// InitContent, InitUI, PlayUpdate, FixedPlayUpdate, PlayEnd, CleanContent, CleanUI, Clean) to
/// build, run and tear down one race.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Race")]
public class GameRaceSceneManager : GameSceneManagerBase
{
    #region 变量

    //<> 种类
    public string RaceLevelName = "Race";
    /// <summary>
    /// Lean impulse in degrees that PonyChangeLine applies on a lane change. ChangeLine eases it
    /// back to zero, so the character only leans briefly toward the new lane instead of staying
    /// turned.
    /// </summary>
    private const float mChangeLineRot = 60f;

    //<> 共享        
    private static GameRaceSceneManager mSharedRaceController = null;

    //<> 状态
    private PlayStatus mPlayStatus;
    /// <summary>
    /// Shared game data, assigned in Init. It supplies the background music name, the root bone
    /// name, the role icon, the gift counts and the session figures sent at the finish.
    /// </summary>
    private GameData mData;

    //<> Root
    private Transform mCharacterParentTrans, mSceneRotTrans;

    /// <summary>
    /// Character shadow. InitContent moves it under mCharacterParentTrans, so jumps, which move
    /// only mCharacterTrans, leave it on the ground while PonyJump rescales it.
    /// </summary>
    private TallenorSceneObjectShadow mCharacterShadow;
    /// <summary>
    /// Idle animation player on the character. It is disabled while this scene drives the
    /// character's animations and re-enabled in CleanContent.
    /// </summary>
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    //<> Logic
    private GameAnimPlayerController mCharacterAnimationController;
    /// <summary>
    /// Shared dress controller, assigned in Init and cleared in CleanRaceAssets.
    /// IsSceneReadyForInitialization reads it without a null check, so Init must have run before
    /// that property is queried.
    /// </summary>
    private TallenorDressController mDressController;
    /// <summary>
    /// Trigger capsule that InitContent adds to the character. PonyCrouch lowers its center,
    /// PonyGetFlyProp resets its height, and CleanContent destroys it.
    /// </summary>
    private CapsuleCollider mCharacterCapsuleCollider;

    // 多角色动画控制
    private TallenorAnimationFlowRole[] mAnimFlowRoles;

    /// <summary>
    /// Prefab instantiated once per AI doll in CreateAiPlayers; CleanRaceAssets clears the
    /// reference.
    /// </summary>
    public GameObject mDollPrefab;
    /// <summary>
    /// Animation roles for the AI dolls only, in creation order. CharacterRandomDress dresses each
    /// one and CleanContent releases their dress and destroys their objects.
    /// </summary>
    private TallenorAnimationFlowRole[] mAIAnimRoles;

    //<> 摄像机原定点        
    private Vector3 mMainCameraOriginPos;
    /// <summary>
    /// Camera local pose captured by RecordInitSceneInfos and put back by ResumeInitSceneInfos
    /// after the race has moved and reparented the camera.
    /// </summary>
    private Quaternion mMainCameraOriginRotation;

    //<> 截图        
    private GameScreenshotCapture mGameScreenshotCapture;
    /// <summary>
    /// Screenshot state, reset in InitUI and again in OnScreenshotProcessFinished.
    /// </summary>
    private bool mIsScreenshotCapturing;

    //<> 时间        
    private bool mInteractionIsProcessing;

    //<> Interactions
    [SerializeField]
    private GameSceneContentInteraction[] mSceneInteractions;

    #region UI组件

    //<> 第一次界面显示        
    private UILabel mStarLabel;
    /// <summary>
    /// Live rank badge during the race. PonyRankingChange swaps its sprite, and SwitchToRaceFlow
    /// shows it only when AI players exist.
    /// </summary>
    private UISprite mRankSprite;
    private GameObject mRankTitle;
    /// <summary>
    /// Progress-bar icon whose local y SetSliderValue drives; InitUI also sets its child icon to
    /// the current role's sprite.
    /// </summary>
    private Transform mDistancePointTrans;
    /// <summary>
    /// Countdown sprite and its pop tween, reused by TimeCountChange for the start countdown and
    /// for the resume countdown after a pause.
    /// </summary>
    private UISprite mCountDownSprite;
    private UIPlayTween mCountDownPlayTween;
    /// <summary>
    /// Gray backdrop shared by the results panel and the pause menu.
    /// </summary>
    private GameObject mGrayUiBg;

    //固有移动层数限制
    private float mLimitHeight;

    //<> 第二次界面显示        
    private UILabel mFinalGiftLabel, mFinalStarLabel, mFinalTimeLabel;
    /// <summary>
    /// Results label that FactorChange fills with the localized win or lose text.
    /// </summary>
    private UILabel mFinalRankSprite;
    /// <summary>
    /// Results panel and its buttons. An active mFinalSureUiObj is what ProcessBackEvent treats as
    /// the results screen being shown.
    /// </summary>
    private GameObject mStateUiObj, mFinalSureUiObj, mFinalResetUiObj, mFinalCloseUiObj, mNewRecordObj;

    //<> 第三界面显示        
    private GameObject mSystemUiObj;

    #endregion

    //<> 跑马菌速度值参数
    private float mPointUiMoveSpeed = 20f;

    //最终速度, 最大移动速度限定值
    private float mPonySpeedValue = 0.5f;
    /// <summary>
    /// Target speed. PlayUpdate eases mPonySpeedValue toward it each frame at rate
    /// mPonyAcceleration, PonySpeedAutoReduce raises it by 1 each second and clamps it to
    /// [mMinPonySpeed, mMaxPonySpeed], and boosts, props and collisions set it directly.
    /// </summary>
    private float mPonyTempSpeed = 1f;
    //加速事件
    private bool mIsCanRunFaster = true;
    //云朵加速变速值
    private float mPonyAcceleration = 5f;

    //最大值冲刺值
    private float mMaxPonySpeed = 1.8f;
    //最小值随着Factor值变更而增大
    private float mMinPonySpeed = 0.5f;
    //最大大跳跃次数
    private int mJumpLimitTime = 1;
    //动画播放速率
    public float mAnimationSpeed = 1f;

    /// <summary>
    /// Gates AI creation in InitContent and every later AI-dependent step: random dressing, the
    /// rank badge, the ranking loop, the progress indicators and starting the dolls.
    /// </summary>
    private bool mIsShouldAddAiPlayers = true;

    /// 点击屏幕移动距离上限
    private float mMinDragDis = 15f;
    /// 是否可以拖动屏幕执行操作
    private bool mIsCanDrag = true;
    /// 数据获取的
    private string Flurry_completed = "Race_completed";

    /// 每多少分奖励一次赠送次数
    int mGiftScore = 25;
    #endregion

    #region  共享对象

    /// <summary>
    /// Once the base has a main controller, this registers the instance as the shared race
    /// controller; a second instance destroys itself instead, so only the first stays reachable
    /// through SharedRaceController. It then caches the scene roots, disables the idle animation
    /// player so it cannot compete with race animations, and makes sure the character has an
    /// initialized GameAnimPlayerController.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
            if (mGameMainController != null)
            {
                if (mSharedRaceController != null)
                {
                    // Destroy on this removes only this component, not its GameObject, and the
                    // return skips the set-up below.
                    Destroy(this);
                    return;
                }

                //<>初始化共享对象
                mSharedRaceController = this;

                //<>初始化根节点
                mCharacterParentTrans = mGameMainController.SceneCharaterParentTrans;
                mSceneRotTrans = mGameMainController.SceneRootTrans;

                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                if (mCharacterAnimationPlayer != null)
                {
                    mCharacterAnimationPlayer.enabled = false;
                }

                mCharacterAnimationController = mCharacterTrans.GetComponent<GameAnimPlayerController>();
                if (mCharacterAnimationController == null)
                {
                    mCharacterAnimationController = mCharacterTrans.gameObject.AddComponent<GameAnimPlayerController>();
                }
                mCharacterAnimationController.InitAnimationCompoment(mCharacterTrans);
            }
        }
    }

    #endregion

    #region 初始化

    // <初始化>        
    //<> 共享
    protected override bool IsSceneReadyForInitialization
    {
        // Holds initialization back until the dress controller reports every basic dress item as
        // prepared, then defers to the base checks.
        get
        {
            // Wait for dressPrepare
            if (!mDressController.AllBasicDressPrepareIsReady)
            {
                return false;
            }

            return base.IsSceneReadyForInitialization;
        }
    }

    /// <summary>
    /// Frees unreferenced assets, resets the status to None, clears the CopyDressStartPrepared flag
    /// that SwitchToPrepareFlowMode sets again later, caches the shared dress controller and data,
    /// and loads the level named by RaceLevelName.
    /// </summary>
    protected override void Init()
    {
        //<>释放内存
        Resources.UnloadUnusedAssets();
        base.Init();

        mPlayStatus = PlayStatus.None;
        mGameMainController.CopyDressStartPrepared = false;
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;

        Application.LoadLevel(RaceLevelName);
    }

    protected override void Clean()
    {
        // Loads the level named Empty before the base clean-up, so the race level is replaced.
        Application.LoadLevel("Empty");
        base.Clean();
    }

    /// <summary>
    /// 添加内容对象
    /// </summary>
    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content;
    }

    /// <summary>
    /// 录制初始化场景信息
    /// </summary>
    protected override void RecordInitSceneInfos()
    {
        base.RecordInitSceneInfos();
        // Records the camera's local pose before the race moves and reparents it, so
        // ResumeInitSceneInfos can restore it.
        mMainCameraOriginPos = mMainCamera.transform.localPosition;
        mMainCameraOriginRotation = mMainCamera.transform.localRotation;
    }

    /// <summary>
    /// 恢复初始化场景信息
    /// </summary>
    protected override void ResumeInitSceneInfos()
    {
        // 主摄像机
        if (mMainCamera != null)
        {
            // Puts the recorded pose back and resets scale before the base resume; all of this is
            // skipped when there is no main camera.
            mMainCamera.transform.localPosition = mMainCameraOriginPos;
            mMainCamera.transform.localRotation = mMainCameraOriginRotation;
            mMainCamera.transform.localScale = Vector3.one;
        }
        base.ResumeInitSceneInfos();
    }
    #endregion

    #region 清除数据和界面

    // <清除>
    // <> 判断是否可以清除场景
    protected override bool IsSceneReadyForExit
    {
        get
        {
            return base.IsSceneReadyForExit;
        }
    }

    // <> 共享玩法对象
    public static GameRaceSceneManager SharedRaceController
    {
        get
        {
            // Null until a MainController assignment registers an instance.
            return mSharedRaceController;
        }
    }

    /// <summary>
    /// Rigs the loaded race level: speed lines, magnet, shield and pickup effects are parented to
    /// the character, trigger physics is added, the camera is placed at the intro path, the track
    /// and mesh renderers are cached, the sound table is built and the AI dolls are created. It
    /// must run after the race level is loaded, because each lookup uses GameObject.Find or
    /// FindWithTag and a missing object makes the following component or transform access throw.
    /// </summary>
    protected override void InitContent()
    {
        //<> 基础初始化
        base.InitContent();

        //<>播放背景音乐
        mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Race), true);

        // The swipe threshold scales with screen width: a 1080-pixel-wide screen gives 1080 / 30 =
        // 36 pixels before a drag counts as a swipe.
        mMinDragDis = Screen.width / 30f;
        
        // A fresh path cursor for SetPonyRootTransform. The camera near plane is pushed to 1 for
        // the race and the old value kept for CleanContent to restore.
        mPathData = new ObjOnPathData();
        mCameraClipRecord = mMainCamera.nearClipPlane;
        mMainCamera.nearClipPlane = 1f;

        // The end line is looked up now, attached to the character in GameOverEffect and destroyed
        // in PlayEnd.
        mEndLineObj = GameObject.Find("EndLineParent");
        mCharacterRootTrans.gameObject.SetActive(true);

        //<>角色根
        mCharacterTrans.localPosition = Vector3.up * -0.7f;
        // The character sits at local y -0.7 under a parent at +0.7, so its feet are level with
        // the root; PonyJump tweens this y up to 1.6 and back to -0.7, and ChangeLine keeps the
        // parent's y at 0.7 while sliding its x between lanes.
        mCharacterTrans.localRotation = Quaternion.identity;
        mCharacterTrans.localScale = Vector3.one;

        mCharacterParentTrans.localPosition = Vector3.up * 0.7f;
        mCharacterParentTrans.localEulerAngles = new Vector3(0, 0, 0);
        mCharacterParentTrans.localScale = Vector3.one;

        // Auto-yaw is disabled so that only SetPonyRootTransform turns the root during the race;
        // CleanContent re-enables it.
        mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = false;
        mCharacterRootTrans.localPosition = Vector3.up * 0.01f;
        mCharacterRootTrans.localEulerAngles = new Vector3(0f, -180f, 0f);
        mCharacterRootTrans.localScale = Vector3.one;

        mCharacterTrans.gameObject.SetActive(true);
        // Applies the current dress and stops the idle animation; the character is hidden again
        // near the end of this method until SwitchToPrepareFlowMode shows it.
        mDressController.UpdateStyleItems(true);
        mDressController.StopCharacterIdleAnimation(true);

        // During the intro, PlayUpdate copies the pose of camera_move_focus_001 onto the camera
        // and looks at camera_move_path_001, while TimeCountDown plays the animation on the
        // former's parent.
        mCameraMoveTrans = GameObject.Find("camera_move_focus_001").transform;
        mCameraFocusTrans = GameObject.Find("camera_move_path_001").transform;

        mMainCamera.transform.position = mCameraMoveTrans.position;
        mMainCamera.transform.LookAt(mCameraFocusTrans);
        //<>速度线
        mRunSpeedLineController = GameObject.FindWithTag("SpeedLineBig").GetComponent<GameRaceSpeedLineController>();
        mRunSpeedLineController.transform.parent = mCharacterParentTrans;
        mRunSpeedLineController.transform.localPosition = Vector3.zero;
        mRunSpeedLineController.transform.localEulerAngles = new Vector3(-90, 180f, 0);

        mSprintSpeedLineController = GameObject.FindWithTag("SpeedLineSmall").GetComponent<GameRaceSpeedLineController>();
        mSprintSpeedLineController.transform.parent = mCharacterTrans;
        mSprintSpeedLineController.transform.localPosition = Vector3.zero;
        mSprintSpeedLineController.transform.localEulerAngles = new Vector3(-90, 180f, 0);

        mSprintLineController = GameObject.FindWithTag("SpeedLineMiddle").GetComponent<GameRaceSpeedLineController>();
        mSprintLineController.transform.parent = mCharacterTrans;
        mSprintLineController.transform.localPosition = Vector3.zero;
        mSprintLineController.transform.localEulerAngles = new Vector3(-90, 180f, 0);

        //道具
        mMagnetParent = GameObject.FindWithTag("Magnet");
        // The magnet collider starts disabled; the fly and magnet props enable it only for their
        // duration.
        mMagnetColliderObj = GameObject.FindWithTag("MagnetCollider");
        if (mMagnetColliderObj.GetComponent<Collider>().enabled)
        {
            mMagnetColliderObj.GetComponent<Collider>().enabled = false;
        }

        mMagnetParent.transform.parent = mCharacterTrans;
        mMagnetParent.transform.localPosition = Vector3.zero;
        // The magnet's own line effect, scrolled by PonyGetMagnetProp and hidden in
        // GameOverEffect.
        mMagnetEffctLineController = mMagnetParent.GetComponentInChildren<GameRaceSpeedLineController>();

        // The shield visual stays hidden until a Shield pickup and is hidden again when the shield
        // absorbs a vine.
        mShieldObj = GameObject.FindWithTag("Shield");
        mShieldObj.SetActive(false);
        mShieldObj.transform.parent = mCharacterTrans;
        mShieldObj.transform.localPosition = Vector3.zero;

        // Collisions move from the root's collider to a trigger capsule on the character. The
        // gravity-free Rigidbody is needed because Unity sends trigger messages only when one of
        // the two colliders has a Rigidbody.
        mCharacterRootTrans.GetComponent<Collider>().enabled = false;
        mCharacterCapsuleCollider = mCharacterTrans.gameObject.AddComponent<CapsuleCollider>();
        mCharacterCapsuleCollider.center = new Vector3(0f, 0.75f, 0f);
        mCharacterCapsuleCollider.isTrigger = true;
        mCharacterCapsuleCollider.radius = 0.65f;
        mCharacterCapsuleCollider.height = 1.6f;
        Rigidbody tBd = mCharacterTrans.gameObject.AddComponent<Rigidbody>();
        tBd.useGravity = false;

        // Pickup effects sit at (0, 0.7, 0.7) on the character; GetObstacleMessage and
        // PonyGetFlyProp play them only while their objects are active.
        mGetCoinEffectController = GameObject.FindWithTag("GetCoinEffect").GetComponentInChildren<GameGetPropEffectController>();
        mGetCoinEffectController.transform.parent = mCharacterTrans;
        mGetCoinEffectController.transform.localPosition = new Vector3(0f, .7f, 0.7f);

        mGetFlyEffectController = GameObject.FindWithTag("GetPropEffect").GetComponentInChildren<GameGetPropEffectController>();
        mGetFlyEffectController.transform.parent = mCharacterTrans;
        mGetFlyEffectController.transform.localPosition = new Vector3(0f, .7f, 0.7f);

        // 角色阴影

        mCharacterShadow = mCharacterRootTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
        // The shadow, when present, moves to the lane parent so jumps do not lift it; its scale
        // (3, 5, 3) is the size PonyJump shrinks it from and restores it to.
        if (mCharacterShadow != null)
        {
            mCharacterShadow.transform.parent = mCharacterParentTrans;
            mCharacterShadow.transform.localPosition = new Vector3(0.02f, -0.7f, 0f);
            mCharacterShadow.transform.localScale = new Vector3(3f, 5f, 3f);
        }

        // Mesh renderers are cached for PonyCollideWood and ResumePonyColor, which set them active
        // again; the character is then hidden until the prepare step.
        mMeshRenders = mCharacterTrans.GetComponentsInChildren<SkinnedMeshRenderer>();
        mCharacterTrans.gameObject.SetActive(false);

        // Track points used for root movement, track-index progress and the progress icon.
        mGameTrack = GameObject.Find("Race_Pony_Points").GetComponent<GameTrackPoints>();

        // Every run starts with no shield, sprint or flight.
        IsHaveShield = false;
        IsHaveSprint = false;
        IsHaveFly = false;

        // Two AI dolls. Slot 0 of mAnimFlowRoles is the player and slots 1 and 2 are filled by
        // CreateAiPlayers, which PonyRankingChange relies on when it compares all three runners.
        const int tAiCount = 2;

        mAnimFlowRoles = new TallenorAnimationFlowRole[tAiCount + 1];
        mAnimFlowRoles[0] = new TallenorAnimationFlowRole(mCharacterTrans.gameObject, mData.CharacterRootBoneName);

        //<> 角色音效表
        mRaceAudioClipDatas = new Dictionary<GameAudioClipType, AudioClip>();
        // Only clips registered here can be played by PlayEffectAudio or measured by
        // GetEffectAudioLength, and Dictionary.Add throws if a type is added twice.
        // mWinPersonAudio and mLosePersonAudio are not in this table.
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_TimeCutAudio, mTimeCutAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_GetCoinAudio, mGetCoinAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_GetFlyPropAudio, mGetFlyPropAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_GetPropAudio, mGetPropAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_CollideObstacleAudio, mCollideObstacleAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_JumpAudio, mJumpAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_CrouchAudio, mCrouchAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_CollideEndAudio, mCollideEndAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_ScoreAddingAudio, mScoreAddingAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_FontUIFallEffectAudio, mFontUIFallEffectAudio);
        mRaceAudioClipDatas.Add(GameAudioClipType.Race_ShowSysUIAudio, mShowSysUIAudio);

        // The dolls are created last because they copy the player root's position, which was set
        // above, and write into mAnimFlowRoles, which now exists.
        if (mIsShouldAddAiPlayers)
        {
            CreateAiPlayers(tAiCount);
        }
    }

    /// <summary>
    /// Undoes InitContent: restores the near plane, releases and destroys the AI dolls, re-enables
    /// the idle animation, root collider and auto-yaw, hides and resets the character, removes the
    /// added collider, Rigidbody and attached effects, and moves the shadow back under the
    /// character before the base clean-up.
    /// </summary>
    protected override void CleanContent()
    {
        mPlayStatus = PlayStatus.None;

        // CleanRaceAssets dereferences mGameTrack, mMeshRenders, mUITextures and mCharacterTrans
        // without null checks, so it relies on InitContent and InitUI having run.
        CleanRaceAssets();

        mAnimFlowRoles = null;
        mMainCamera.nearClipPlane = mCameraClipRecord;

        if (mCharacterAnimationController != null)
        {
            Destroy(mCharacterAnimationController);
        }

        if (mAIAnimRoles != null)
        {
            foreach (TallenorAnimationFlowRole tAnimRole in mAIAnimRoles)
            {
                // Dress clean-up is skipped when the shared dress controller no longer exists;
                // each doll object is destroyed either way.
                if (TallenorDressController.SharedController != null)
                {
                    TallenorDressController.SharedController.CleanDressCharacter(tAnimRole.RoleObject.transform);
                }
                Destroy(tAnimRole.RoleObject);
            }
            mAIAnimRoles = null;
        }

        if (mCharacterAnimationPlayer != null)
        {
            mCharacterAnimationPlayer.enabled = true;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.GetComponent<Collider>().enabled = true;
            mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = true;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
            mCharacterTrans.localPosition = Vector3.up * -0.7f;
            mCharacterTrans.localRotation = Quaternion.identity;
            mCharacterTrans.localScale = Vector3.one;

            // Destroys the trigger capsule and Rigidbody that InitContent added; the root's own
            // collider was re-enabled above.
            Destroy(mCharacterTrans.GetComponent<Collider>());
            Destroy(mCharacterTrans.GetComponent<Rigidbody>());

            // These effects were reparented under the character in InitContent, so they are
            // destroyed explicitly here.
            Destroy(mRunSpeedLineController.gameObject);
            Destroy(mSprintSpeedLineController.gameObject);
            Destroy(mSprintLineController.gameObject);

            Destroy(mMagnetParent);
            mMagnetParent = null;
            Destroy(mShieldObj);
            mShieldObj = null;
            Destroy(mGetCoinEffectController.gameObject);
            Destroy(mGetFlyEffectController.gameObject);
        }

        if (mCharacterParentTrans != null)
        {
            mCharacterParentTrans.localPosition = Vector3.up * 0.7f;
            mCharacterParentTrans.localRotation = Quaternion.identity;
            mCharacterParentTrans.localScale = Vector3.one;
        }

        if (mCharacterShadow != null)
        {
            // Moves the shadow back under the character at its pre-race offset and shows it, since
            // flight or an interaction jump may have left it hidden.
            mCharacterShadow.transform.parent = mCharacterTrans;
            mCharacterShadow.transform.localPosition = Vector3.up * 0.01f;
            mCharacterShadow.transform.localScale = new Vector3(3f, 5f, 3f);
            mCharacterShadow.gameObject.SetActive(true);
        }

        base.CleanContent();
    }

    /// <summary>
    /// Drops race references and unloads UI textures: each UITexture that has a main texture gets
    /// it unloaded with Resources.UnloadAsset and its slot cleared, after the track has cleaned its
    /// own assets.
    /// </summary>
    private void CleanRaceAssets()
    {
        mDollPrefab = null;

        mStarLabel = null;
        mRankSprite = null;
        mDistancePointTrans = null;
        mCountDownSprite = null;
        mCountDownPlayTween = null;
        mGrayUiBg = null;

        mFinalGiftLabel = null;
        mFinalStarLabel = null;
        mFinalTimeLabel = null;
        mFinalRankSprite = null;
        mStateUiObj = null;
        mFinalSureUiObj = null;
        mFinalResetUiObj = null;
        mFinalCloseUiObj = null;
        mNewRecordObj = null;
        mSystemUiObj = null;
        mGameTrack.CleanTrackAssets();
        mGameTrack = null;
        mPathData = null;
        mCurInteractionJump = null;

        mEndLineObj = null;

        mMagnetColliderObj = null;
        mMagnetEffctLineController = null;

        for (int i = 0; i < mMeshRenders.Length; i++)
            mMeshRenders[i] = null;
        mMeshRenders = null;

        mDressController = null;

        mTimeCutAudio = null;
        mGetCoinAudio = null;
        mGetFlyPropAudio = null;
        mGetPropAudio = null;
        mCollideObstacleAudio = null;
        mJumpAudio = null;
        mCrouchAudio = null;
        mCollideEndAudio = null;
        mScoreAddingAudio = null;
        mFontUIFallEffectAudio = null;
        mShowSysUIAudio = null;
        mWinPersonAudio = null;
        mLosePersonAudio = null;
        // Removes the AudioSource on the character, if it has one.
        AudioSource tAudioSource = mCharacterTrans.GetComponent<AudioSource>();
        if (tAudioSource != null)
        {
            Destroy(tAudioSource);
        }

        for (int i = 0; i < mUITextures.Length; i++)
        {
            if (mUITextures[i].mainTexture != null)
            {
                Texture2D tUnloadTex = (Texture2D)mUITextures[i].mainTexture;
                Resources.UnloadAsset(tUnloadTex);
                mUITextures[i] = null;
            }

        }
        mUITextures = null;

    }
    #endregion

    #region 界面视图布局

    /// 初始UI
    protected override void InitUI()
    {
        // Hooks every sprite button under the UI root to this manager, looks up and hides the
        // result, pause and tutorial widgets, and chooses tutorial or normal mode. GameObject.Find
        // returns only active objects, so each widget is found before it is deactivated; a later
        // lookup after SetActive(false) would return null.
        base.InitUI();

        GameUISpriteIDButton[] tBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton tBtn in tBtns)
        {
            tBtn.onWidgetClicked += OnSpriteButtonClicked;
            tBtn.onWidgetPressed += OnSpriteButtonPressed;
        }
        mGameScreenshotCapture = null;
        mIsScreenshotCapturing = false;
        // All UI textures are cached so CleanRaceAssets can unload them.
        mUITextures = mUiRootTrans.GetComponentsInChildren<UITexture>();
        mEffectController = FindObjectOfType<GameUIEffectController>();
        mAddScoreParticle = GameObject.Find("Particle_star_003").GetComponent<ParticleSystem>();
        mTimeCutUIPlayTween = GameObject.Find("TimeCutUI").GetComponent<UIPlayTween>();

        #region Tip步骤界面显示 声明
        // First-run mode depends only on whether the HaveEnteredRace preference key exists;
        // SetTipAllFinished creates it.
        mHaveEnteredRace = CheckHavaEnteredRace();//entered!
        if (!mHaveEnteredRace)
        {
            // The tutorial caps the speed at 1.2 instead of 1.8 until SetTipAllFinished restores
            // it, and loads the teaching prefab from Resources.
            mMaxPonySpeed = 1.2f;

            mTeachParentObj = Instantiate(Resources.Load("TeachTipParent", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
            
            mBottomBgObj = GameObject.Find("SpriteGiftBg");
            mBottomTipShieldObj = GameObject.Find("BottomTipShield");
            // Clicking the bottom shield ends the tutorial via OnBottomShieldClick; the shield
            // stays hidden until SetBottomShield shows it.
            UIEventListener.Get(mBottomTipShieldObj).onClick = OnBottomShieldClick;
            mBottomTipShieldObj.SetActive(false);

            mTipLeftUIObj = GameObject.Find("LeftTip");
            mTipLeftUIObj.SetActive(false);
            mTipRightUIObj = GameObject.Find("RightTip");
            mTipRightUIObj.SetActive(false);
            mTipUpUIObj = GameObject.Find("TopTip");
            mTipUpUIObj.SetActive(false);
            mTipBottomUIObj = GameObject.Find("BottomTip");
            mTipBottomUIObj.SetActive(false);
        }
        else
        {
            // Returning players get the whole tip UI hidden at once.
            GameObject tempObj = GameObject.Find("TipUI");
            tempObj.SetActive(false);
        }
        #endregion

        //第一次界面显示
        //跑马菌头像
        mDistancePointTrans = GameObject.Find("Sprite_pony").transform;
        // The progress icon shows the current role's button sprite.
        mDistancePointTrans.transform.FindChild("icon").GetComponent<UISprite>().spriteName = mData.getCurRoleBtnName();
        mStarLabel = GameObject.Find("Label - Gold").GetComponent<UILabel>();
        mStarLabel.text = mGetStarNum.ToString();
        mPlayTweenStarParent = mStarLabel.GetComponentInParent<UIPlayTween>();

        mCountDownPlayTween = GameObject.Find("PlayTween - CountDown").GetComponent<UIPlayTween>();
        mCountDownSprite = GameObject.Find("Label - CountDown").GetComponent<UISprite>();
        // The countdown sprite's atlas and, below, the gray backdrop's atlas are kept so CleanUI
        // can unload their textures.
        mUnloadRaceAtlas = mCountDownSprite.atlas;
        mCountDownSprite.gameObject.SetActive(false);

        mRankSprite = GameObject.Find("Label - Rank").GetComponent<UISprite>();
        mRankSprite.gameObject.SetActive(false);

        mRankTitle = GameObject.Find("Label - Rank_Title");
        mRankTitle.SetActive(false);

        mGrayUiBg = GameObject.Find("Sprite - GrayBg - State");
        mUnloadAtlas = mGrayUiBg.GetComponent<UISprite>().atlas;
        mGrayUiBg.SetActive(false);

        mStateUiObj = GameObject.Find("StateUI");

        mFinalStarLabel = GameObject.Find("Label - TotalScore").GetComponent<UILabel>();
        mFinalGiftLabel = GameObject.Find("Label - TotalGold").GetComponent<UILabel>();
        mFinalTimeLabel = GameObject.Find("Label - TotalTime").GetComponent<UILabel>();
        mNewRecordObj = GameObject.Find("Sprite - Factor");
        mNewRecordObj.SetActive(false);

        mFinalRankSprite = GameObject.Find("Sprite - FinalRank").GetComponent<UILabel>();
        mFinalRankSprite.gameObject.SetActive(false);


        // Result buttons start hidden. EndStateFlow reveals them, and ProcessBackEvent checks the
        // Next button to know the results are up.
        mFinalSureUiObj = GameObject.Find("UI - Sprite Button - Next");
        mFinalSureUiObj.SetActive(false);
        mFinalCloseUiObj = GameObject.Find("UI - Sprite Button - Close");
        mFinalCloseUiObj.SetActive(false);
        mFinalResetUiObj = GameObject.Find("UI - Sprite Button - Reset");
        mFinalResetUiObj.SetActive(false);

        mStateUiObj.SetActive(false);

        //第三次界面显示
        mSystemUiObj = GameObject.Find("SystemUI");
        mSystemUiObj.SetActive(false);

    }

    /// <summary>
    /// Unhooks the handlers InitUI added and unloads both atlas textures; all of it is skipped
    /// without a UI root, and it expects InitUI to have set both atlases.
    /// </summary>
    protected override void CleanUI()
    {
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] tBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton tBtn in tBtns)
            {
                tBtn.onWidgetClicked -= OnSpriteButtonClicked;
                tBtn.onWidgetPressed -= OnSpriteButtonPressed;
            }

            Texture2D tUnloadTex = (Texture2D)mUnloadAtlas.spriteMaterial.mainTexture;
            Resources.UnloadAsset(tUnloadTex);
            mUnloadAtlas = null;

            Texture2D _Race = (Texture2D)mUnloadRaceAtlas.spriteMaterial.mainTexture;
            Resources.UnloadAsset(_Race);
            mUnloadRaceAtlas = null;
        }

        base.CleanUI();
    }
    #endregion

    #region 数据和界面流程

    /// <总流程>
    protected override void ProcessWhenSceneInited()
    {
        // With AI players the dolls are dressed first and CharacterRandomDress then starts the
        // prepare step; otherwise the prepare step starts at once.
        base.ProcessWhenSceneInited();

        if (mIsShouldAddAiPlayers)
        {
            StartCoroutine(CharacterRandomDress());
        }
        else
        {
            StartCoroutine(SwitchToPrepareFlowMode());
        }
    }

    /// <summary>
    /// Per-frame input. Q, R, J, K, U and H act in any status, starting the fly prop, countdown,
    /// results flow, star tween, magnet prop and confetti. In RaceFlow, A, D and W change lane and
    /// jump, E lowers the target speed, and the current speed eases toward the target.
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();


        //<> 跳跃
        if (Input.GetKeyDown(KeyCode.Q))
        {
            StartCoroutine(PonyGetFlyProp());
        }

        //<> 状态监测
        if (Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(TimeCountDown());
        }

        //<> 状态监测
        if (Input.GetKeyDown(KeyCode.J))
        {
            StartCoroutine(EndStateFlow());
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            mPlayTweenStarParent.Play(true);
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            StartCoroutine(PonyGetMagnetProp());
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            CreateCompletePaperEffectObjs();
        }

        // During the intro camera animation the camera copies the animated transform each frame
        // and keeps looking at the focus object.
        if (mIsNeedCameraAnim)
        {
            mMainCamera.transform.position = mCameraMoveTrans.position;
            mMainCamera.transform.LookAt(mCameraFocusTrans);
        }

        switch (mPlayStatus)
        {
            case PlayStatus.CountDownFlow:
                break;
            case PlayStatus.RaceFlow:
                //<> 开关加速 (反加速器)
                if (Input.GetKeyDown(KeyCode.E))
                {
                    // E lowers the target by 0.5 unless an interaction jump holds the speed;
                    // PonySpeedAutoReduce adds 1 back on its next tick.
                    if (!IsInteractionJumpUp)
                    {
                        mPonyTempSpeed -= 0.5f;
                    }
                }

                //<> 角色处理
                if (mIsCanMove)
                {
                    //<> 平移思路
                    if (!IsGameOver)
                    {
                        if (Input.GetKeyDown(KeyCode.A))
                        {
                            PonyChangeLine(-1);
                        }
                        if (Input.GetKeyDown(KeyCode.D))
                        {
                            PonyChangeLine(1);
                        }
                        if (Input.GetKeyDown(KeyCode.W))
                        {
                            StartCoroutine(PonyJump());
                        }
                        if (Input.GetKeyDown(KeyCode.S))
                        {
                        }
                    }
                    if (!mIsLimitSpeed)
                    {
                        // Frame-rate scaled ease toward the target: at 60 frames per second and
                        // rate 5 each frame closes 5/60 ≈ 8.3% of the gap, so 0.5 heading to 1.8
                        // becomes about 0.61 after one frame. It is skipped during a collision
                        // slowdown because CollideWoodSpeedDown drives the speed then.
                        mPonySpeedValue = Mathf.Lerp(mPonySpeedValue, mPonyTempSpeed,Time.deltaTime*mPonyAcceleration);
                    }
                }
                break;
            case PlayStatus.StateFlow:
                break;
        }
    }

    /// <summary>
    /// In RaceFlow each fixed step moves the root along the track and eases lane and lean. When
    /// movement has stopped but a jump is still running, only the root's height is pinned to
    /// mContactPointY.
    /// </summary>
    protected override void FixedPlayUpdate()
    {
        base.FixedPlayUpdate();
        switch (mPlayStatus)
        {
            case PlayStatus.CountDownFlow:
                break;
            case PlayStatus.RaceFlow:

                if (mIsCanMove)
                {
                    //<> 轨道运动
                    SetPonyRootTransform();
                    ChangeLine();
                }
                else
                {
                    // Keeps the root at the contact height while movement is off and a jump is
                    // active.
                    if (IsJumpUp)
                        mCharacterRootTrans.position = new Vector3(mCharacterRootTrans.position.x, mContactPointY, mCharacterRootTrans.position.z);

                }
                break;
        }
    }
    protected override void PlayStart()
    {
        base.PlayStart();
    }

    /// <summary>
    /// Ends the race before a scene switch. The camera returns under the scene root, the end line
    /// is destroyed, coroutines stop, hidden meshes are shown, the dress controller is pointed back
    /// at the player after CharacterRandomDress pointed it at each AI doll, and the wing renderer
    /// is shown.
    /// </summary>
    protected override void PlayEnd()
    {
        mMainCamera.transform.parent = mSceneRotTrans;
        Destroy(mEndLineObj);
        // StopAllCoroutines ends the speed, ranking, timer and progress loops and any running prop
        // or collision timers on this component.
        StopAllCoroutines();
        ResumePonyColor();
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
        mWingRender = FindCurDressedStyleMeshRenderer("wing");
        if (mWingRender != null)
        {
            mWingRender.gameObject.SetActive(true);
        }

        mPlayStatus = PlayStatus.None;
        base.PlayEnd();
    }

    /// <summary>
    /// Back is always consumed. On the results screen it leaves for the map; otherwise it toggles
    /// the pause menu unless a tutorial tip or a running menu animation blocks it.
    /// </summary>
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mFinalSureUiObj.activeSelf)
        {
            mData.mIsClickOnMap = false;
            GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
            PlayEnd();
            return true;
        }

        if (!mIsLimitSysUI && !IsSystemUIsChanging)
        {
            IsSystemUIOnOff = !IsSystemUIOnOff;
            ShowSystemUIs();
        }

        return true;
    }

    /// <summary>
    /// Clicks are ignored only while the status is None, that is before the prepare step and after
    /// PlayEnd. Unhandled ids fall through to the base handler.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {

        if (mPlayStatus != PlayStatus.RaceFlow && mPlayStatus != PlayStatus.CountDownFlow && mPlayStatus != PlayStatus.StateFlow && mPlayStatus != PlayStatus.SwitchMode)
        {
            return false;
        }
        bool tIsButtonProcessed = true;
        GameUISpriteIDButton tIDButton = (GameUISpriteIDButton)pButton;

        switch (tIDButton.buttonId)
        {
            // 回地图

            case GameButtonId.Common_Back:
                mData.mIsClickOnMap = false;
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();

                break;
            case GameButtonId.Race_Pause:
                if (!mIsLimitSysUI && !IsSystemUIsChanging && !IsSystemUIOnOff)
                {
                    IsSystemUIOnOff = true;
                    ShowSystemUIs();
                }
                break;
            case GameButtonId.Race_Restart:
                // Restart first asks the reset button whether it may proceed; if not, nothing
                // happens.
                GameRaceResetButton tRaceResetButton = mFinalResetUiObj.GetComponent<GameRaceResetButton>();
                if (!tRaceResetButton.isCanShowRV())
                {
                    break;
                }

                // Starts closing the system menu unless it is mid-animation.
                if (!IsSystemUIsChanging)
                {
                    IsSystemUIOnOff = false;
                    ShowSystemUIs();
                }

                // 如果图片是全拿，则直接重生游戏
                if (mData.IsAllContentsObtained())
                {
                    // When every content is already obtained, the race reloads at once; otherwise
                    // a rewarded video must report true first, and a false result leaves the
                    // player on this screen.
                    mData.mIsClickOnMap = false;
                    GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Race);
                    PlayEnd();
                }
                else
                {
                    StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((pResult) =>
                    {
                        if (pResult)
                        {
                            mData.mIsClickOnMap = false;
                            GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Race);
                            PlayEnd();
                        }
                    }));
                }
                break;
            // 游戏暂停界面继续按钮

            case GameButtonId.Race_Continue:
                //<>暂停按钮点击设置
                Debug.LogWarning("00000");
                if (!IsSystemUIsChanging)
                {
                    Debug.LogWarning("1111");
                    IsSystemUIOnOff = false;
                    ShowSystemUIs();
                }
                break;
            case GameButtonId.Race_Back:
                // Back from the pause menu closes it first; ShowSystemUisComplete sees
                // IsShouldGoMapScene and switches to the map when the closing animation ends.
                if (!IsSystemUIsChanging)
                {
                    IsSystemUIOnOff = false;
                    IsShouldGoMapScene = true;
                    ShowSystemUIs();
                }
                break;
            case GameButtonId.Race_Next:
                mData.mIsClickOnMap = false;
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                break;

            // 重新开始游戏
            case GameButtonId.Race_Reset:

                mData.mIsClickOnMap = false;
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Race);
                PlayEnd();

                break;
            // Race_Faster, Race_Jump and Race_ChangeCamera mirror the key and swipe actions;
            // InitCamera with its default index cycles through the three camera presets.
            case GameButtonId.Race_Faster:
                PonyRunFaster();
                break;
            case GameButtonId.Race_Jump:
                StartCoroutine(PonyJump());
                break;
            case GameButtonId.Race_ChangeCamera:
                InitCamera(false);
                break;

            case GameButtonId.Hospital_CloseCheckList:
                mData.mIsClickOnMap = false;
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                break;

            default:
                tIsButtonProcessed = false;
                break;
        }

        if (!tIsButtonProcessed)
        {
            tIsButtonProcessed = base.ProcessButtonClick(pButton);
        }
        return tIsButtonProcessed;
    }

    /// <监听手势>

    protected override void InitSceneGestureTypes()
    {
        // Tap and drag are added to the valid gestures so that swipes reach
        // ProcessSceneDragAfterBase.
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
    }

    protected override bool AllowSceneTouch
    {
        get
        {
            // Scene touches are always allowed during the race, whatever the base rule says.
            if (mPlayStatus == PlayStatus.RaceFlow)
            {
                return true;
            }
            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// Turns a drag into at most one action. On the first update past mMinDragDis, a mostly
    /// horizontal drag sets mOperationIndex to 1 (left) or 2 (right) and a mostly vertical one with
    /// positive y difference sets 3; PonyChangeLine and PonyJump set IsDrag, which blocks further
    /// updates until Ended. Example: from (100, 100) to (160, 120) with a 36-pixel threshold the
    /// length is about 63 and 60 - 20 &gt; 0, so index 2 moves one lane right.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        // Drags are refused while the tutorial has locked them, while the pause menu animates, or
        // outside the race.
        if (!mIsCanDrag || IsSystemUIsChanging || mPlayStatus != PlayStatus.RaceFlow)
        {
            return false;
        }
        
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                break;
            case ContinuousGesturePhase.Updated:
                if (!IsDrag)
                {
                    float IsLeftOrRightValue = (pDragGesture.Position.x - pDragGesture.StartPosition.x);
                    float IsUpOrDownValue = (pDragGesture.Position.y - pDragGesture.StartPosition.y);
                    float distanceOfTwoPoint = Mathf.Sqrt(Mathf.Pow(IsLeftOrRightValue, 2) + Mathf.Pow(IsUpOrDownValue, 2));
                    if (distanceOfTwoPoint > mMinDragDis)
                    {
                        float IsLeftRight_UpDownValue = Mathf.Abs(IsLeftOrRightValue) - Mathf.Abs(IsUpOrDownValue);
                        if (IsLeftRight_UpDownValue > 0)
                        {
                            if (IsLeftOrRightValue > 0)//right
                            {
                                mOperationIndex=2;
                            }
                            else if (IsLeftOrRightValue < 0)//left
                            {
                                mOperationIndex=1;
                            }
                        }
                        else if (IsUpOrDownValue > 0)
                        {
                            // A mostly vertical drag with a negative y difference sets no action,
                            // so only the upward case jumps.
                            mOperationIndex=3;
                        }
                    }
                    // In tutorial mode only the swipe the current tip asks for counts, and IsDrag
                    // is not set here, so each update of a matching drag adds one; the second
                    // matching update finishes the tip through FinishedTipStep.
                    if (!mHaveEnteredRace)
                    {
                        if (mOperationIndex==mNeedOperaIndex)
                        {
                            mNeedWorkLimitNum++;
                            if (mNeedWorkLimitNum == 2 )
                            {
                                FinishedTipStep(mOperationIndex);
                            }
                            return false;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        switch (mOperationIndex)
                        {
                            case 1:
                                PonyChangeLine(-1);
                                break;
                            case 2:
                                PonyChangeLine(1);
                                break;
                            case 3:
                                StartCoroutine(PonyJump());
                                break;
                        }
                    }
                }
                break;
            case ContinuousGesturePhase.Ended:
                // Ending the drag clears the stored direction and re-arms the next swipe.
                mOperationIndex = 0;
                IsDrag = false;
                break;
        }

        return true;
    }
    #endregion

    #region 截图回调        
    /// <summary>
    /// Clears the capture, asks the main controller to clean assets, and allows a new screenshot.
    /// </summary>
    private void OnScreenshotProcessFinished()
    {
        mGameScreenshotCapture = null;
        mGameMainController.RequestCleanAssets();
        mIsScreenshotCapturing = false;
    }
    #endregion

    #region Race Logic
    //—-—- <跑酷>
    IEnumerator SwitchToPrepareFlowMode()
    {
        // Marks the copied dress as prepared for the main controller and readies the scene for a
        // countdown. The white fade runs only when entering from RaceFlow; from any other status
        // the reset happens without a fade.
        mGameMainController.CopyDressStartPrepared = true;
        bool isFading = mPlayStatus == PlayStatus.RaceFlow;
        mPlayStatus = PlayStatus.SwitchMode;

        mCharacterTrans.gameObject.SetActive(true);

        if (isFading)
        {
            isFading = true;
            yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 1f));
        }
        // The content root returns to its identity pose between the fade out and the fade back in.
        mContentRootTrans.localPosition = Vector3.zero;
        mContentRootTrans.localRotation = Quaternion.identity;
        mContentRootTrans.localScale = Vector3.one;

        if (isFading)
        {
            mGameMainController.ScreenFadeMask(new Color(1f, 1f, 1f, 0f), 1f);
        }

        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Common_Idle, WrapMode.Loop, 1.0f);

        //等待界面加载完毕
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            // Polls each frame until the scene transition has finished, so the countdown never
            // starts under it.
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(TimeCountDown());
    }

    /// <角色随机换装>        
    IEnumerator CharacterRandomDress()
    {
        // Dresses each AI doll with random items, one at a time. The reject map starts as a copy
        // of the player's current style items, and the same map is passed by ref to every doll's
        // random pick.
        List<bool> IsUnlock = new List<bool>();
        IsUnlock.Add(false);
        IsUnlock.Add(false);
        IsUnlock.Add(false);
        IsUnlock.Add(false);

        Dictionary<string, TallenorDressStyleCategoryItemData> rejectitemdata = new Dictionary<string, TallenorDressStyleCategoryItemData>();
        foreach (string key in mDressController.CurrStyleItemDatas.Keys)
        {
            rejectitemdata.Add(key, mDressController.CurrStyleItemDatas[key]);
        }

        for (int i = 0; i < mAIAnimRoles.Length; i++)
        {
            // Points the dress controller at this doll; PlayEnd points it back at the player.
            mDressController.SetDressCharacter(mAIAnimRoles[i].RoleObject.transform,mData.CharacterRootBoneName);

            mDressController.PrepareRandomStyleItems(false, ref rejectitemdata, true);
            //<>等待换装处理完成后
            while (!mDressController.AllWillAddedStyleItemsIsReady)
            {
                // Waits frame by frame until all queued items are ready before applying them.
                yield return new WaitForEndOfFrame();
            }

            // 换装
            mDressController.UpdateStyleItems(false, false, true);
            GameObject pObj = GameObject.Find("asset_dress_001_item_001");
            if (pObj!=null)
            {
                pObj.SetActive(false);
            }
             // mAiControllers[i] belongs to the same doll as mAIAnimRoles[i], since
             // CreateAiPlayers fills both with the same index.
             mAiControllers[i].InitShadow();
        }
        yield return new WaitForEndOfFrame();
        StartCoroutine(SwitchToPrepareFlowMode());
    }

    /// <summary>
    /// Plays a registered race sound; nothing plays when music is off or the type is not in the
    /// table. One-shot requests alternate between the character's GameAnimPlayerController and this
    /// object's AudioSource, starting with the character, so a coin followed by a jump goes to two
    /// different sources. Other requests replace the clip on this object's source and play it with
    /// the given loop flag and volume.
    /// </summary>
    public void PlayEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsOneShot = false, float pVolume = 1.0f)
    {
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }

        AudioSource tAudio = transform.GetComponent<AudioSource>();
        if (tAudio == null)
        {
            tAudio = this.gameObject.AddComponent<AudioSource>();
        }
        if (!mRaceAudioClipDatas.ContainsKey(pTargetType))
        {
            Debug.LogWarning("not exist");
            return;
        }
        AudioClip tAudioClip = mRaceAudioClipDatas[pTargetType];
        if (pIsOneShot)
        {
            if (!mIsChangeAudioSouce)
            {
                mCharacterAnimationController.PlayTargetAudio(tAudioClip, false);
            }
            else
            {
                tAudio.PlayOneShot(tAudioClip);
            }

            mIsChangeAudioSouce = !mIsChangeAudioSouce;
        }
        else
        {
            tAudio.volume = pVolume;
            tAudio.loop = pIsLoop;
            tAudio.clip = tAudioClip;
            tAudio.Play();
        }
    }

    /// <summary>
    /// Stops this object's AudioSource, where non-one-shot sounds such as the looped score count
    /// play; it does nothing when music is off.
    /// </summary>
    public void StopEffectAudio()
    {
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }

        AudioSource tAudio = this.gameObject.GetComponent<AudioSource>();
        if (tAudio == null)
        {
            tAudio = this.gameObject.AddComponent<AudioSource>();
        }
        tAudio.Stop();
    }

    /// <summary>
    /// Returns the clip length in seconds, or 0 when the type is unregistered or its clip is null.
    /// </summary>
    public float GetEffectAudioLength(GameAudioClipType pTargetType)
    {
        if (!mRaceAudioClipDatas.ContainsKey(pTargetType))
        {
            Debug.LogWarning("not exist");
            return 0;
        }
        AudioClip tAudioClip = mRaceAudioClipDatas[pTargetType];
        if (tAudioClip == null)
        {
            return 0;
        }
        return tAudioClip.length;
    }

    /// <summary>
    /// Plays a clip on this object's AudioSource after stopping what it was playing; a null clip
    /// leaves the source stopped. With pIsOnece the clip is fired through PlayOneShot and the
    /// source's assigned clip stays as it was.
    /// </summary>
    public void PlayAnimFlowAudio(AudioClip pTargetAudio, bool pIsLooped = false, bool pIsOnece = false, float pAudioVolum = 1f)
    {
        AudioSource tAudio = this.gameObject.GetComponent<AudioSource>();

        if (tAudio == null)
        {
            tAudio = this.gameObject.AddComponent<AudioSource>();
        }

        tAudio.playOnAwake = false;
        tAudio.Stop();
        AudioClip tAudioClip = pTargetAudio;
        if (tAudioClip == null)
        {
            return;
        }

        if (!pIsOnece)
        {
            tAudio.clip = tAudioClip;
            tAudio.loop = pIsLooped;
            tAudio.Play();
        }
        else
        {
            tAudio.PlayOneShot(tAudioClip);
        }
    }

    /// <summary>
    /// Pauses or plays this object's AudioSource, but only when a clip is assigned. CleanAnimAudio
    /// clears the countdown clip once it has played, so a later resume finds no clip and returns.
    /// </summary>
    public void PauseAnimFlowAudio(bool pIsPause = true)
    {
        if (this.GetComponent<AudioSource>() == null)
        {
            return;
        }
        if (this.GetComponent<AudioSource>().clip == null)
        {
            return;
        }
        if (pIsPause)
        {
            this.GetComponent<AudioSource>().Pause();
        }
        else
        {
            this.GetComponent<AudioSource>().Play();
        }

    }

    /// <summary>
    /// While true, PlayUpdate makes the camera follow the intro animation; TimeCountDown holds it
    /// for that animation's length.
    /// </summary>
    bool mIsNeedCameraAnim { get; set; }

    /// <倒计时开始>
    IEnumerator TimeCountDown()
    {
        // Start sequence: intro camera animation, progress set-up, 3-2-1-go sprites 0.7 seconds
        // apart, then a one-second camera tween to the race view and SwitchToRaceFlow. The status
        // is CountDownFlow during the numbers and SwitchMode during the tween. The main
        // controller's status value rises by one per race and stops at 3, so 2 becomes 3 and 3
        // stays 3.
        if (GameMainController.SharedController.GameGetPonyStatusValue < 3)
        {
            GameMainController.SharedController.GameGetPonyStatusValue = GameMainController.SharedController.GameGetPonyStatusValue + 1;
        }

        mCameraMoveTrans.parent.GetComponent<Animation>().Play();
        mIsNeedCameraAnim = true;

        mPlayStatus = PlayStatus.CountDownFlow;

        yield return new WaitForSeconds(1.5f);

        //<>界面视图变换坐标位置
        mLimitHeight = 518;

        // Icon speed is the bar height spread over 29 seconds: 518 / 29 ≈ 17.9 units per second,
        // used as iTween's speed for each icon move and handed to every AI's own indicator.
        mPointUiMoveSpeed = (1f / 29f) * mLimitHeight;
        if (mIsShouldAddAiPlayers)
        {
            for (int i = 0; i < mAiControllers.Length; i++)
            {
                mAiControllers[i].InitStoogeUi(mPointUiMoveSpeed, mLimitHeight);
            }
        }

        // Index 2 means the first Race_ChangeCamera press cycles to preset 0.
        mCameraPosIndex = 2;

        mCountDownSprite.gameObject.SetActive(true);
        if (mGameMainController.MusicIsOn)
        {
            // The countdown clip is cleared from the source after its own length through the
            // delayed CleanAnimAudio.
            PlayAnimFlowAudio(mTimeCutAudio);
            float tTimeCutLength = mTimeCutAudio.length;
            Invoke("CleanAnimAudio", tTimeCutLength);
        }

        // Pausing is allowed from here until GameOverEffect sets isCantPause again.
        isCantPause = false;

        // Takes 200 strength through the strength controller for this race.
        GameStrengthController.SharedController.AddStrengthValue(-200, 0);

        TimeCountChange("race_time_3", 0.5f);

        yield return new WaitForSeconds(0.7f);

        TimeCountChange("race_time_2", 0.5f);

        yield return new WaitForSeconds(0.7f);

        TimeCountChange("race_time_1", 0.5f);

        yield return new WaitForSeconds(0.7f);

        TimeCountChange("race_go", 0.5f);

        // The race view is applied only after the intro camera animation has finished.
        while (mCameraMoveTrans.parent.GetComponent<Animation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsNeedCameraAnim = false;
        mPlayStatus = PlayStatus.SwitchMode;

        yield return new WaitForEndOfFrame();
        ///进行镜头插值值
        iTween.RotateTo(mMainCamera.gameObject, iTween.Hash("rotation", new Vector3(12f, -180f, 0f), "islocal", true, "time", 1f));
        // Tweens the camera to the same local pose as InitCamera preset 0 (a yaw of -180 equals
        // 180) over one second; the 1.1-second wait lets it finish before the race starts.
        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("position", new Vector3(0f, 2.78f, 5.58f), "islocal", true, "time", 1f));

        yield return new WaitForSeconds(1.1f);
        StartCoroutine(SwitchToRaceFlow());

    }

    /// <summary>
    /// Shows one countdown frame: resets the scale, swaps the sprite, sizes it to the sprite's
    /// native size and replays the pop tween forward.
    /// </summary>
    private void TimeCountChange(string pSpritename, float pChangeTime)
    {
        mCountDownSprite.transform.localScale = Vector3.one;
        mCountDownSprite.spriteName = pSpritename;
        mCountDownSprite.MakePixelPerfect();
        mCountDownPlayTween.Play(true);
    }

    /// <summary>
    /// Invoked after the countdown clip's length; it clears the source's clip only if that is still
    /// the countdown clip, so a clip set in the meantime is kept.
    /// </summary>
    private void CleanAnimAudio()
    {
        if (this.GetComponent<AudioSource>() == null)
        {
            return;
        }
        if (this.GetComponent<AudioSource>().clip != mTimeCutAudio)
        {
            return;
        }
        this.GetComponent<AudioSource>().clip = null;
    }

    /// <跑马菌开始奔跑>
    IEnumerator SwitchToRaceFlow()
    {
        //<跑马菌监测小技能是否运转满>
        if (IsHaveSprint)
        {
            // A sprint item starts the race at full speed with a 0.7-second sprint effect; without
            // it a 0.3-second sprint window opens instead.
            mPonyTempSpeed = mMaxPonySpeed;
            mPonySpeedValue = mMaxPonySpeed;
            StartCoroutine(PonySprintEffect(0.7f));
        }
        else
        {
            StartCoroutine(PonyCanSprint(0.3f));
        }
        mFactorValue = 1f;
        mGetStarNum = 0;

        // isRunFaster marks the opening window: a boost inside it jumps straight to mMaxPonySpeed
        // instead of adding 1, and PonyCanSprint clears it when a window ends.
        isRunFaster = true;
        // Parenting the camera to the lane parent makes it follow the character's lane and track
        // position.
        mMainCamera.transform.parent = mCharacterParentTrans;

        mPlayStatus = PlayStatus.RaceFlow;
        mIsCanMove = true;
        if (!mHaveEnteredRace)
        {
            // Tutorial runs start with swipes locked; each tip trigger in GetObstacleMessage
            // unlocks them.
            mIsCanDrag =false;
        }

        if (mIsShouldAddAiPlayers)
        {
            mRankSprite.gameObject.SetActive(true);
            mRankTitle.SetActive(true);
        }

        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop, 1.0f);

        // Started by name so PonyRunFaster can end it with StopCoroutine("PonyCanSprint"); Unity's
        // string form stops only coroutines started with a string.
        StartCoroutine("PonyCanSprint", 0.7f);

        // The race loops run side by side: target speed and speed lines each second, ranking every
        // 0.1 seconds when AI exist, track-index advance, the progress icon every 0.2 seconds, and
        // the elapsed-seconds counter.
        StartCoroutine(PonySpeedAutoReduce());
        if (mIsShouldAddAiPlayers)
        {
            StartCoroutine(PonyRankingChange());
        }

        StartCoroutine(PonyAutoFindWay());
        //<>检查当前进度坐标 
        StartCoroutine(CheckCrossedDistance());

        StartCoroutine(PonyUsedTimeAutoAdd());


        // The dolls start at once for returning players; in the tutorial SetTipAllFinished starts
        // them.
        if (mIsShouldAddAiPlayers && mHaveEnteredRace)
        {
            foreach (var tController in mAiControllers)
            {
                tController.SetAiStart();
            }
        }
        yield break;

    }

    /// <summary>
    /// Boost from the Race_Faster button. Outside a sprint window it adds mPonyAcceleration (5 by
    /// default, times 0.6 while slowed) to the target and clamps, so 0.5 + 5 = 5.5 is clamped to
    /// 1.8. Inside a window it shows a 0.5-second sprint effect, sets the target to max in the
    /// opening window or otherwise adds 1 to both target and current speed, then closes the named
    /// window so one window gives one boost.
    /// </summary>
    private void PonyRunFaster()
    {
        if (mPlayStatus != PlayStatus.RaceFlow)
        {
            return;
        }
        if (!mIsCanRunFaster || !mIsCanMove || IsInteractionJumpUp || IsGameOver)
        {
            return;
        }
        float tFactorValue = mPonyAcceleration;
        if (mIsLimitSpeed)
        {
            tFactorValue *= 0.6f;
        }
        if (!mIsCanSprint)
        {
            mPonyTempSpeed += tFactorValue;
            mPonyTempSpeed = Mathf.Clamp(mPonyTempSpeed, mMinPonySpeed, mMaxPonySpeed);
        }
        else
        {
            StartCoroutine(PonySprintEffect(0.5f));
            if (isRunFaster)
            {
                mPonyTempSpeed = mMaxPonySpeed;
            }
            else
            {
                mPonyTempSpeed += 1;
                mPonyTempSpeed = Mathf.Clamp(mPonyTempSpeed, mMinPonySpeed, mMaxPonySpeed);

                mPonySpeedValue += 1;
                mPonySpeedValue = Mathf.Clamp(mPonySpeedValue, mMinPonySpeed, mMaxPonySpeed);
            }
            StopCoroutine("PonyCanSprint");
            mIsCanSprint = false;
        }
    }

    private void CanRunFaster(bool pCanRunFaster)
    {
        // PonyRunFaster returns early while this flag is false.
        mIsCanRunFaster = pCanRunFaster;
    }

    /// <pony跳跃>        
    IEnumerator PonyJump()
    {
        // IsDrag is set before the guards, so a swipe that asked for a jump uses up its gesture
        // even when the jump is refused.
        IsDrag = true;
        if (mPlayStatus != PlayStatus.RaceFlow)
        {
            yield break;
        }
        // No jump while already jumping, during an interaction jump or a jump-limit zone, when
        // movement is off, after the finish, or during a collision slowdown. mJumpLimitTime of 1
        // allows one jump at a time.
        if (IsJumpUp || IsInteractionJumpUp || IsJumpUpLimit || !mIsCanMove || IsGameOver || mIsLimitSpeed)
        {
            yield break;
        }
        if (mCurJumpTimes >= mJumpLimitTime)
        {
            yield break;
        }

        mCurJumpTimes++;
        IsJumpUp = true;

        PlayEffectAudio(GameAudioClipType.Race_JumpAudio, false, true);

        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Jump, WrapMode.Once, 1.0f);


        // Rise: the shadow shrinks to (1, 2, 1) while the character's local y goes from -0.7 to
        // 1.6 over 0.3 seconds; the fall reverses both, 0.6 seconds in all.
        iTween.ScaleTo(mCharacterShadow.gameObject, iTween.Hash("scale", new Vector3(1f, 2f, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(mCharacterTrans.gameObject, iTween.Hash("y", 1.6f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));

        yield return new WaitForSeconds(0.3f);
        iTween.MoveTo(mCharacterTrans.gameObject, iTween.Hash("y", -0.7f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
        iTween.ScaleTo(mCharacterShadow.gameObject, iTween.Hash("scale", new Vector3(3f, 5f, 3f), "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
        yield return new WaitForSeconds(0.3f);

        // The run animation resumes only if no interaction jump, stop or slowdown took over during
        // the jump.
        if (!IsInteractionJumpUp && mIsCanMove && !mIsLimitSpeed)
        {
            mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop, 1.0f);
        }
        // Clearing IsJumpUp also lets SetPonyRootTransform resume its ground raycast.
        mCurJumpTimes--;
        IsJumpUp = false;
    }
    /// <summary>
    /// Crouch: lowers the trigger capsule's center from y 0.75 to 0 for 0.767 seconds, then
    /// restores the value InitContent set. It has the same guards as PonyJump except that a
    /// collision slowdown does not block it, and IsDrag is set first.
    /// </summary>
    IEnumerator PonyCrouch()
    {
        IsDrag = true;
        if (mPlayStatus != PlayStatus.RaceFlow)
        {
            yield break;
        }
        if (IsCrouch || IsInteractionJumpUp || IsJumpUpLimit || !mIsCanMove || IsGameOver)
        {
            yield break;
        }
        IsCrouch = true;

        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Crouch, WrapMode.Once, 1.0f);
        mCharacterCapsuleCollider.center = Vector3.zero;
        yield return new WaitForSeconds(0.767f);
        mCharacterCapsuleCollider.center = Vector3.up * 0.75f;

        if (!IsInteractionJumpUp && mIsCanMove)
        {
            mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop, 1.0f);
        }
        IsCrouch = false;
    }

    /// <summary>
    /// Steps one lane in direction pDire (-1 left, 1 right) and gives a lean of ±mChangeLineRot; at
    /// an edge lane the request does nothing. Example: Center with 1 becomes Right with a 60-degree
    /// lean. It also clears the stored swipe direction and marks the gesture as used.
    /// </summary>
    void PonyChangeLine(int pDire)
    {
        mOperationIndex = 0;
        IsDrag = true;
        switch (mPonyTrackState)
        {
            case PonyTrackState.Left:
                if (pDire == 1)
                {
                    mTempCharacterTransEulY = mChangeLineRot;
                    mPonyTrackState = PonyTrackState.Center;
                }

                break;
            case PonyTrackState.Center:
                if (pDire == -1)
                {
                    mTempCharacterTransEulY = -mChangeLineRot;
                    mPonyTrackState = PonyTrackState.Left;
                }
                else if (pDire == 1)
                {
                    mTempCharacterTransEulY = mChangeLineRot;
                    mPonyTrackState = PonyTrackState.Right;
                }

                break;
            case PonyTrackState.Right:
                if (pDire == -1)
                {
                    mTempCharacterTransEulY = -mChangeLineRot;
                    mPonyTrackState = PonyTrackState.Center;
                }
                break;
        }
    }

    /// <summary>
    /// Eases lean and lane each fixed step with factor Time.deltaTime × 10. The lean target decays
    /// toward 0 while the actual lean chases it, so a 60-degree impulse rises and falls back. Lane
    /// x heads for -2.2, 0 or 2.2: with a 0.02-second step the factor is 0.2, so x goes from 0 to
    /// 0.44 and then 0.79 on the way to 2.2. The parent's y and z are rewritten to 0.7 and 0 every
    /// step.
    /// </summary>
    void ChangeLine()
    {
        float tDistance = mCharacterParentTrans.localPosition.x;

        mTempCharacterTransEulY = Mathf.Lerp(mTempCharacterTransEulY, 0, Time.deltaTime * 10);
        mCharacterTransEulY = Mathf.Lerp(mCharacterTransEulY, mTempCharacterTransEulY, Time.deltaTime * 10);

        switch (mPonyTrackState)
        {
            case PonyTrackState.Left:
                tDistance = Mathf.Lerp(tDistance, -2.2f, Time.deltaTime * 10);

                break;
            case PonyTrackState.Center:
                tDistance = Mathf.Lerp(tDistance, 0, Time.deltaTime * 10);
                break;
            case PonyTrackState.Right:
                tDistance = Mathf.Lerp(tDistance, 2.2f, Time.deltaTime * 10);

                break;
        }

        mCharacterParentTrans.localPosition = new Vector3(tDistance, 0.7f, 0);
        mCharacterTrans.localEulerAngles = new Vector3(0, mCharacterTransEulY, 0);
    }

    /// <pony改变镜头>        
    void InitCamera(bool isChange = false, int pTempIndex = 10)
    {
        // Places the camera at one of three local presets. The default pTempIndex of 10 cycles 0 →
        // 1 → 2 → 0, and any other value selects that preset directly; it only acts in countdown
        // or race.
        if (mPlayStatus != PlayStatus.RaceFlow && mPlayStatus != PlayStatus.CountDownFlow)
        {
            return;
        }
        if (pTempIndex == 10)
        {
            mCameraPosIndex++;
            if (mCameraPosIndex > 2)
            {
                mCameraPosIndex = 0;
            }
        }
        else
        {
            mCameraPosIndex = pTempIndex;
        }
        switch (mCameraPosIndex)
        {
            case 0:
                mMainCamera.transform.localEulerAngles = new Vector3(12f, 180f, 0f);
                mMainCamera.transform.localPosition = new Vector3(0f, 2.78f, 5.58f);
                break;
            case 1:
                mMainCamera.transform.localEulerAngles = new Vector3(18f, 90f, 0f);
                mMainCamera.transform.localPosition = new Vector3(-11f, 5f, 0f);
                break;
            case 2:
                mMainCamera.transform.localEulerAngles = new Vector3(18f, 0f, 0f);
                mMainCamera.transform.localPosition = new Vector3(0f, 5f, -11.8f);
                break;
        }
    }
    #endregion

    #region 主角特殊行为

    /// <再跑马菌属性技能中增加冲刺开关>        
    IEnumerator PonyCanSprint(float pCanTime)
    {
        // Opens a sprint window for pCanTime seconds, which PonyRunFaster can close early. When
        // the window ends it also ends the opening-window rule by clearing isRunFaster.
        mIsCanSprint = true;
        yield return new WaitForSeconds(pCanTime);
        if (isRunFaster)
        {
            isRunFaster = false;
        }
        mIsCanSprint = false;
    }

    /// <pony在冲刺状态下射光弹药>        
    void OpenPonySprintEffect(bool isOpenEffect)
    {
        // Instant on or off form of PonySprintEffect, used around interaction jumps. Switching off
        // also clears IsRunFastestLineOn, so PonySpeedAutoReduce restarts the max-speed line style
        // on its next tick if the target is at max.
        if (isOpenEffect)
        {
            IsOpenFastestEffect = true;
            mSprintSpeedLineController.SetCurUseColor(0);
            mSprintSpeedLineController.StartOrStopUvChange(true);
            mSprintSpeedLineController.SetUvChangeSpeed(3);
            mSprintLineController.SetCurUseColor(0);
            mSprintLineController.StartOrStopUvChange(true);
            mSprintLineController.SetUvChangeSpeed(3);
        }
        else
        {
            mSprintSpeedLineController.StartOrStopUvChange(false);
            mSprintLineController.StartOrStopUvChange(false);
            IsRunFastestLineOn = false;
            IsOpenFastestEffect = false;
        }
    }

    /// <summary>
    /// Sprint look for pTime seconds: both sprint lines use color 0 and scroll at speed 3, and
    /// IsOpenFastestEffect keeps PonySpeedAutoReduce from restyling them until it ends.
    /// </summary>
    IEnumerator PonySprintEffect(float pTime)
    {
        IsOpenFastestEffect = true;
        mSprintSpeedLineController.SetCurUseColor(0);
        mSprintSpeedLineController.StartOrStopUvChange(true);
        mSprintSpeedLineController.SetUvChangeSpeed(3);
        mSprintLineController.SetCurUseColor(0);
        mSprintLineController.StartOrStopUvChange(true);
        mSprintLineController.SetUvChangeSpeed(3);
        yield return new WaitForSeconds(pTime);

        mSprintSpeedLineController.StartOrStopUvChange(false);
        mSprintLineController.StartOrStopUvChange(false);
        IsRunFastestLineOn = false;
        IsOpenFastestEffect = false;

    }

    /// <pony获取障碍物信息>
    public void GetObstacleMessage(GameObstacleType pObstacleType, GameObject pCollideObj = null)
    {
        // Handles trigger reports by type. Vines slow the character unless it is flying, and a
        // shield absorbs one vine and is used up. Touching an AI doll slows the character unless
        // flying, and the shield does not help there. Shield, Fly and Magnet hide the pickup, so
        // they need pCollideObj, and the tip types pause the game for the tutorial.
        switch (pObstacleType)
        {
            case GameObstacleType.BottomVine:
                if (!IsHaveShield)
                {
                    if (!IsHaveFly)
                    {
                        // Stopping and restarting by name means a second hit restarts the
                        // two-second slowdown rather than running two at once.
                        StopCoroutine("PonyCollideWood");
                        StartCoroutine("PonyCollideWood", false);
                        // Only bottom vines add to mGetObstacleNum.
                        mGetObstacleNum++;
                    }
                }
                else
                {
                    IsHaveShield = false;
                    mShieldObj.SetActive(false);
                }
                break;
            case GameObstacleType.MiddleVine:
                if (!IsHaveShield)
                {
                    if (!IsHaveFly)
                    {
                        StopCoroutine("PonyCollideWood");
                        StartCoroutine("PonyCollideWood", false);
                    }
                }
                else
                {
                    IsHaveShield = false;
                    mShieldObj.SetActive(false);
                }
                break;
            case GameObstacleType.Coin:

                PlayEffectAudio(GameAudioClipType.Race_GetCoinAudio, false, true);
                // The coin effect is skipped once GameOverEffect has deactivated it; the star
                // still counts.
                if (mGetCoinEffectController.gameObject.activeSelf)
                {
                    mGetCoinEffectController.PlayEffct();
                }
                mGetStarNum++;
                mStarLabel.text = mGetStarNum.ToString();
                mPlayTweenStarParent.Play(true);
                break;
            case GameObstacleType.Shield:
                PlayEffectAudio(GameAudioClipType.Race_GetPropAudio, false, true);
                IsHaveShield = true;
                mShieldObj.SetActive(true);
                pCollideObj.SetActive(false);
                break;
            case GameObstacleType.Fly:
                PlayEffectAudio(GameAudioClipType.Race_GetPropAudio, false, true);
                StartCoroutine(PonyGetFlyProp());
                pCollideObj.SetActive(false);
                break;
            case GameObstacleType.Magnet:
                PlayEffectAudio(GameAudioClipType.Race_GetPropAudio, false, true);
                StartCoroutine(PonyGetMagnetProp());
                pCollideObj.SetActive(false);
                break;
            case GameObstacleType.AiPlayer:
                if (!IsHaveFly)
                {
                    StopCoroutine("PonyCollideWood");
                    StartCoroutine("PonyCollideWood", true);
                }
                break;
            // 提示学习的障碍物
            case GameObstacleType.TipLeft:
                // Tip trigger: lock the pause menu, disable the trigger so it fires once, freeze
                // time, store the swipe the tip needs (1 left, 2 right, 3 up), show the tip and
                // unlock swipes with a fresh gesture. ProcessSceneDragAfterBase counts matching
                // swipes while time is frozen.
                mIsLimitSysUI = true;
                pCollideObj.GetComponent<Collider>().enabled = false;
                Time.timeScale = 0;
                mNeedOperaIndex = 1;
                mTipLeftUIObj.SetActive(true);
                TweenPosition tLeftTp=mTipLeftUIObj.GetComponentInChildren<TweenPosition>();
                tLeftTp.enabled = true;
                mIsCanDrag = true;
                IsDrag = false;
                break;
            case GameObstacleType.TipRight:
                mIsLimitSysUI = true;
                pCollideObj.GetComponent<Collider>().enabled = false;
                Time.timeScale = 0;
                mNeedOperaIndex = 2;
                mTipRightUIObj.SetActive(true);
                TweenPosition tRightTp=mTipRightUIObj.GetComponentInChildren<TweenPosition>();
                tRightTp.enabled = true;
                mIsCanDrag = true;
                IsDrag = false;
                break;
            case GameObstacleType.TipUp:
                mIsLimitSysUI = true;
                pCollideObj.GetComponent<Collider>().enabled = false;
                Time.timeScale = 0;
                mNeedOperaIndex = 3;
                mIsCanDrag = true;
                IsDrag = false;
                mTipUpUIObj.SetActive(true);
                TweenPosition tUpTp=mTipUpUIObj.GetComponentInChildren<TweenPosition>();
                tUpTp.enabled = true;
                break;
            case GameObstacleType.TipGetStar:
                mIsLimitSysUI = true;
                pCollideObj.GetComponent<Collider>().enabled = false;
                // Index 4 matches no swipe, so this tip ends only through the bottom shield click.
                // The rotate tween ignores the frozen time scale and calls SetBottomShield when it
                // completes.
                mNeedOperaIndex = 4;
                Time.timeScale = 0;
                mTipBottomUIObj.SetActive(true);
                mBottomBgObj = GameObject.Find("SpriteGiftBg");
                iTween.RotateFrom(mBottomBgObj,iTween.Hash("rotation",Vector3.right *90,"time",0.01f,"oncomplete","SetBottomShield","oncompletetarget",this.gameObject,"ignoretimescale",true));
                break;

        }
    }
    ///设置可拖动界面
    void SetCanDrag()
    {
        // Re-allows swipes.
        mIsCanDrag = true;
    }
    /// 提示界面触发设置
    void SetBottomShield()
    {
        // Tween callback for the star tip: shows the click shield and allows the click by setting
        // mIsCanDrag.
        mBottomTipShieldObj.SetActive(true);
        mIsCanDrag = true;
    }

    void OnBottomShieldClick(GameObject pObj)
    {
        // Clicks before SetBottomShield has run are ignored; otherwise the background rotates to
        // 90 degrees about x over 0.5 seconds of real time and SetTipAllFinished runs at the end.
        if (!mIsCanDrag)
        {
            return;
        }
        iTween.RotateTo(mBottomBgObj, iTween.Hash("rotation", Vector3.right * 90, "time", 0.5f, "oncomplete", "SetTipAllFinished", "oncompletetarget", this.gameObject, "ignoretimescale", true));
    }

    /// <summary>
    /// Ends the tutorial: creates the HaveEnteredRace key (only its presence is checked, see
    /// CheckHavaEnteredRace), unfreezes time, starts the AI dolls that SwitchToRaceFlow held back
    /// and restores the 1.8 speed cap.
    /// </summary>
    void SetTipAllFinished()
    {
        mHaveEnteredRace = true;

        PlayerPrefs.SetInt("HaveEnteredRace", 0);

        Time.timeScale = 1;
        mTipBottomUIObj.SetActive(false);
        mIsLimitSysUI = false;
        IsDrag = false;
        foreach (var tController in mAiControllers)
        {
            tController.SetAiStart();
        }
        mMaxPonySpeed = 1.8f;
    }

    /// <summary>
    /// Completes tips 1 to 3 after two matching swipe updates: hides the tip, unfreezes time,
    /// performs the asked action (left, right or jump) and locks swipes until the next tip. Any
    /// other index does nothing.
    /// </summary>
    public void FinishedTipStep(int pIndex)
    {
        switch (pIndex)
        {
            case 1:
                TweenPosition tLeftTp = mTipLeftUIObj.GetComponentInChildren<TweenPosition>();    
                tLeftTp.enabled = false;
                mTipLeftUIObj.SetActive(false);
                Time.timeScale = 1;
                PonyChangeLine(-1);
                mIsCanDrag = false;
                mNeedWorkLimitNum = 0;
                mIsLimitSysUI = false;
                break;
            case 2:
                TweenPosition tRightTp = mTipRightUIObj.GetComponentInChildren<TweenPosition>();  
                tRightTp.enabled = false;
                mTipRightUIObj.SetActive(false);
                Time.timeScale = 1;
                PonyChangeLine(1);
                mIsCanDrag = false;
                mNeedWorkLimitNum = 0;
                mIsLimitSysUI = false;
                break;
            case 3:
                TweenPosition tUpTp = mTipUpUIObj.GetComponentInChildren<TweenPosition>();  
                tUpTp.enabled = false;
                mTipUpUIObj.SetActive(false);
                Time.timeScale = 1;
                StartCoroutine(PonyJump());
                mIsCanDrag = false;
                mNeedWorkLimitNum = 0;
                mIsLimitSysUI = false;
                break;

        }
    }

    /// <pony获取特殊交互物信息>     
    public void GetInteractionMessage(GameInteractionType pType)
    {
        // Special trigger reports. JumpLimit blocks jumping until JumpLimitResum, which runs the
        // same reset as the end of an interaction jump. EndLine ends the race, sends the
        // completion event with session duration and number, and starts the finish sequence.
        switch (pType)
        {
            case GameInteractionType.JumpLimit:
                IsJumpUpLimit = true;
                break;
            case GameInteractionType.JumpLimitResum:
                InteractionFallProgress();
                break;
            case GameInteractionType.EndLine:
                // IsGameOver stops the timer, progress and ranking loops and blocks key steering,
                // jumps and boosts.
                IsGameOver = true;

                Dictionary<string, object> tempDic = new Dictionary<string, object>();
                tempDic.Add("Game_Duration", GameData.SharedData.GameDuration);
                tempDic.Add("Session_Number", GameData.SharedData.SessionNumber);

                TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, tempDic);

                StartCoroutine(GameOverEffect());
                break;
        }
    }

    ///飞行道具
    IEnumerator PonyGetFlyProp()
    {
        // Flight prop of about 5.7 seconds. The target goes to mMaxPonySpeed + 0.8 (2.6 with the
        // normal cap), though PonySpeedAutoReduce clamps it back to the cap on its next tick.
        // Height tweens from the ground to 26 over 0.7 seconds while the camera pulls back, drops
        // toward 20.01 at 4.7 seconds, and control returns at 5.2 seconds; IsHaveFly lasts half a
        // second longer, so vines just after landing are ignored.
        if (mGetFlyEffectController.gameObject.activeSelf)
        {
            mGetFlyEffectController.PlayEffct();
        }
        // IsInteractionJumpUp stops the ground raycast, so mContactPointY is left to the height
        // tweens during flight.
        IsInteractionJumpUp = true;
        IsHaveFly = true;

        mPonyTempSpeed = mMaxPonySpeed + 0.8f;

        // Flight enables the magnet collider for its duration, as the magnet prop does.
        mMagnetColliderObj.GetComponent<Collider>().enabled = true;

        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Fly_Glide, WrapMode.Loop, 1.0f);

        PlayEffectAudio(GameAudioClipType.Race_GetFlyPropAudio, false, true);
        mCharacterShadow.gameObject.SetActive(false);
        StartCoroutine(PonySprintEffect(5f));


        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("z", -7.5f, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeInCubic));
        iTween.ValueTo(gameObject, iTween.Hash("from", mContactPointY, "to", 26f, "easetype", iTween.EaseType.easeOutQuad, "time", 0.7f, "onupdate", "OnItweenJumpHeihtValue"));

        yield return new WaitForSeconds(4.7f);
        mCharacterShadow.gameObject.SetActive(true);
        iTween.ValueTo(gameObject, iTween.Hash("from", mContactPointY, "to", 20.01f, "easetype", iTween.EaseType.easeOutQuad, "time", 0.5f, "onupdate", "OnItweenJumpHeihtValue"));
        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("z", -5.58f, "islocal", true, "time", 0.6f, "easetype", iTween.EaseType.easeOutCubic));

        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop, 1.0f);

        yield return new WaitForSeconds(0.5f);
        IsInteractionJumpUp = false;
        mMagnetColliderObj.GetComponent<Collider>().enabled = false;

        yield return new WaitForSeconds(0.5f);
        // Sets the capsule height back to its InitContent value.
        mCharacterCapsuleCollider.height = 1.6f;
        IsHaveFly = false;
    }
    //磁铁道具
    IEnumerator PonyGetMagnetProp()
    {
        // Magnet prop: enables the magnet collider and scrolls its line effect for five seconds,
        // then turns both off.
        mMagnetColliderObj.GetComponent<Collider>().enabled = true;
        mMagnetEffctLineController.StartOrStopUvChange(true);
        yield return new WaitForSeconds(5f);
        mMagnetEffctLineController.StartOrStopUvChange(false);
        mMagnetColliderObj.GetComponent<Collider>().enabled = false;
    }

    //碰撞效果
    IEnumerator PonyCollideWood(bool pIsAi)
    {
        // Collision slowdown: sound, a collide-then-run animation, target 0 and current speed
        // halved, then tweened to 0 over 1.8 seconds through CollideWoodSpeedDown; from 1.8 the
        // speed drops to 0.9 and falls to 0. After 2 seconds the slowdown lifts and the target
        // returns to max, so PlayUpdate eases back up. pIsAi only picks the log text.
        string pMessage = pIsAi ? "collide AI !" : "collide vine";
        Debug.LogWarning(pMessage);
        // A hit during an existing slowdown sets every cached mesh active again first.
        if (mIsLimitSpeed)
        {
            foreach (var item in mMeshRenders)
            {
                item.gameObject.SetActive(true);
            }
        }
        mIsLimitSpeed = true;
        PlayEffectAudio(GameAudioClipType.Race_CollideObstacleAudio, false, true);

        mPonyTempSpeed = 0;
        mPonySpeedValue = mPonySpeedValue / 2;
        iTween.ValueTo(gameObject, iTween.Hash("from", mPonySpeedValue, "to", 0, "time", 1.8f, "onupdate", "CollideWoodSpeedDown"));

        mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Collide, GameCharacterAnimType.Race_Run, true, AnimListPlayMode.RandomList);
        yield return new WaitForSeconds(2.0f);

        mIsLimitSpeed = false;
        mPonyTempSpeed = mMaxPonySpeed;
    }

    /// <summary>
    /// iTween update callback that carries the collision slowdown value into the current speed.
    /// </summary>
    void CollideWoodSpeedDown(float pValue)
    {
        mPonySpeedValue = pValue;
    }

    /// <summary>
    /// Sets every cached character mesh active; PlayEnd calls it before handing the character back.
    /// </summary>
    void ResumePonyColor()
    {
        foreach (var item in mMeshRenders)
        {
            item.gameObject.SetActive(true);
        }
    }
    #endregion

    #region 进度条的移动

    /// <进度条自动更新>        
    IEnumerator PonyAutoFindWay()
    {
        // Advances mCurTrackIndex through the track one point at a time, waiting at each step
        // until the root has passed the next point, and stops when the index reaches the last
        // point.
        mCurTrackIndex = 0;
        int pIndex = mGameTrack.mPathPoints.Length;
        if (!mIsCanMove)
        {
            mIsCanMove = true;
        }
        while (mCurTrackIndex < pIndex - 1)
        {
            yield return StartCoroutine(CheckRemainingDistance(mCurTrackIndex));
            yield return new WaitForFixedUpdate();
        }
    }

    /// <统计花费时间>        
    IEnumerator PonyUsedTimeAutoAdd()
    {
        // Counts whole race seconds. WaitForSeconds follows Time.timeScale, so time frozen by the
        // pause menu or tutorial is not counted.
        mFinalTimeValue = 0;
        while (!IsGameOver)
        {
            yield return new WaitForSeconds(1);
            mFinalTimeValue = mFinalTimeValue + 1;
        }
    }

    /// <检查当前进度坐标>        
    IEnumerator CheckRemainingDistance(int pPointIndex)
    {
        // The track runs toward smaller z: the next point counts as passed once the root's z is at
        // or below it. Example: root z -40 and point z -45 gives 5, so it keeps waiting; at z -45
        // the gap is 0 and the index moves on.
        Vector3 pCurPointPos = mGameTrack.mPathPoints[pPointIndex + 1];

        float pDistance = mCharacterRootTrans.position.z - pCurPointPos.z;
        while (pDistance > 0)
        {
            yield return new WaitForFixedUpdate();
            pDistance = mCharacterRootTrans.position.z - pCurPointPos.z;
        }
        mCurTrackIndex++;
    }

    /// <检查当前进度坐标>        

    IEnumerator CheckCrossedDistance()
    {
        // Every 0.2 seconds while racing, starts a new iTween from the icon's current height to
        // the height for the current track index, moving at mPointUiMoveSpeed.
        while (!IsGameOver)
        {
            float pFromValue = mDistancePointTrans.localPosition.y;
            // The track index is scaled against the last path index and clamped to the bar height. The 25
            // is added after the clamp, so the icon ranges from 25 to mLimitHeight + 25. Example:
            // index 82 of 165 points gives 82 / 164 * 518 = 259, then 284.
            float pDisPercent = mCurTrackIndex / (mGameTrack.mPathPoints.Length - 1f) * mLimitHeight;
            pDisPercent = Mathf.Clamp(pDisPercent, 0, mLimitHeight) + 25f;

            iTween.ValueTo(gameObject, iTween.Hash("from", pFromValue, "to", pDisPercent, "speed", mPointUiMoveSpeed, "onupdate", "SetSliderValue"));
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// iTween update callback: sets only the icon's y, keeps its x and puts z at 0.
    /// </summary>
    void SetSliderValue(float pValue)
    {
        float tTempX = mDistancePointTrans.localPosition.x;

        mDistancePointTrans.localPosition = new Vector3(tTempX, pValue, 0);
    }

    #endregion

    #region 跑马菌结束跑道

    /// <summary>
    /// Finish sequence. Effects are hidden, the current speed is set to 1.5 with target 0 and ease
    /// rate 1.3, and the loop waits until PlayUpdate has eased it to 0.6 or below;
    /// PonySpeedAutoReduce may raise a target of 0 to mMinPonySpeed (0.5), which is still under
    /// 0.6. Then movement stops, pausing is blocked, and the win or lose animations play before
    /// EndStateFlow.
    /// </summary>
    IEnumerator GameOverEffect()
    {
        mPonyAcceleration = 1.3f;
        mPonyTempSpeed = 0;
        mPonySpeedValue = 1.5f;
        mRunSpeedLineController.gameObject.SetActive(false);
        mSprintLineController.gameObject.SetActive(false);
        mSprintSpeedLineController.gameObject.SetActive(false);
        mRunSpeedLineController.gameObject.SetActive(false);
        mMagnetEffctLineController.gameObject.SetActive(false);
        mGetCoinEffectController.gameObject.SetActive(false);
        if (mShieldObj.activeSelf)
        {
            mShieldObj.SetActive(false);
        }

        PlayEffectAudio(GameAudioClipType.Race_CollideEndAudio, false, true);

        // The end line is parented to the lane parent and the camera to the end line, so the end
        // line's 20-second elastic rotation also swings the camera while it moves in to (0, 0.8,
        // 3.5).
        mEndLineObj.transform.parent = mCharacterParentTrans;
        mEndLineObj.transform.localPosition = Vector3.zero;
        mMainCamera.transform.parent = mEndLineObj.transform;

        iTween.RotateTo(mEndLineObj, iTween.Hash("rotation", Vector3.zero, "islocal", true, "time", 20f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("position", new Vector3(0f, 0.8f, 3.5f), "time", 5f, "islocal", true));

        while (mPonySpeedValue > 0.6f)
        {
            yield return new WaitForEndOfFrame();
        }

        //设置角色无法移动
        mIsCanMove = false;
        // isCantPause blocks the pause menu from here on.
        isCantPause = true;
        // mRanking 0 means no runner is ahead in PonyRankingChange, that is first place.
        if (mRanking == 0)
        {
            mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Win, GameCharacterAnimType.Race_WinLoop, true, AnimListPlayMode.OneByOneCycle);
            CreateCompletePaperEffectObjs();
            yield return new WaitForSeconds(2);

            CreateCompleteFireworkEffectObjs();
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Lose, GameCharacterAnimType.Common_Idle, true, AnimListPlayMode.RandomList);
            yield return new WaitForSeconds(3);
        }

        StartCoroutine(EndStateFlow());

    }

    /// <summary>
    /// Advances the path cursor by the current speed and places the root: yaw from the path angle,
    /// x and z from the path's 2D mid point (its y becomes world z). Height comes from a downward
    /// linecast from y 80 to -80 with layer mask 4096, plus 0.01; during any jump, or when the cast
    /// hits nothing, the last mContactPointY is kept.
    /// </summary>
    private void SetPonyRootTransform()
    {
        mPathData = mGameTrack.SetNextMidPointandRotationNew(mPathData, mPonySpeedValue);
        float mTempEulY = mCharacterRootTrans.localEulerAngles.x;
        float mTempEulZ = mCharacterRootTrans.localEulerAngles.z;
        mCharacterRootTrans.localEulerAngles = new Vector3(mTempEulY, mPathData.mCurrentAngle, mTempEulZ);

        float mTempX = mPathData.mCurrentMidPoint.x;
        float mTempZ = mPathData.mCurrentMidPoint.y;

        //在非交互区域运动，统一计算
        if (!IsInteractionJumpUp && !IsJumpUp)
        {
            RaycastHit hitInfo;
            Vector3 tempCharacterPos = new Vector3(mCharacterRootTrans.position.x, 80, mCharacterRootTrans.position.z);
            Vector3 tempCharacterPos2 = new Vector3(mCharacterRootTrans.position.x, -80, mCharacterRootTrans.position.z);

            if (Physics.Linecast(tempCharacterPos, tempCharacterPos2, out hitInfo, 4096))
            {
                mContactPointY = hitInfo.point.y + 0.01F;
            }
        }

        mCharacterRootTrans.position = new Vector3(mTempX, mContactPointY, mTempZ);
    }
    #endregion

    #region 跑马菌高级跳跃物
    /// 交互行为值激活
    public void InteractionJumpActive(GameSceneContentInteractionJump pJump)
    {
        // Launch from a jump interaction: hides the shadow, raises the ease rate to 25 so the
        // speed quickly reaches the interaction's mPassSpeed, slows the jump animation to 0.3 and
        // turns the sprint look on. With mIsLimitUse it stops there without an arc; otherwise the
        // height tweens at 30 units per second to mJumpTopPosY and InteractionJumpUpProgress
        // continues.
        mCurInteractionJump = pJump;
        PlayEffectAudio(GameAudioClipType.Race_GetFlyPropAudio, false, true);
        mCharacterShadow.gameObject.SetActive(false);

        mPonyAcceleration = 25;
        mPonyTempSpeed = mCurInteractionJump.mPassSpeed;
        mCharacterAnimationController.SetCharacterAnimSpeed(GameCharacterAnimType.Race_Jump, 0.3f);
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Jump, WrapMode.Once, 1.0f);
        OpenPonySprintEffect(true);
        if (pJump.mIsLimitUse)
        {
            return;
        }

        IsInteractionJumpUp = true;
        iTween.ValueTo(gameObject, iTween.Hash("from", mContactPointY, "to", mCurInteractionJump.mJumpTopPosY, "easetype", iTween.EaseType.easeOutQuad, "speed", 30f, "onupdate", "OnItweenJumpHeihtValue", "oncomplete", "InteractionJumpUpProgress"));
    }

    /// <summary>
    /// Second leg of the arc: from the top height to mJumpFallPosY at the same speed, ending in
    /// InteractionFallProgress.
    /// </summary>
    void InteractionJumpUpProgress()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", mCurInteractionJump.mJumpTopPosY, "to", mCurInteractionJump.mJumpFallPosY, "easetype", iTween.EaseType.easeInQuad, "speed", 30f, "onupdate", "OnItweenJumpHeihtValue", "oncomplete", "InteractionFallProgress"));
    }

    /// <summary>
    /// Landing reset, also used for JumpLimitResum: clears the jump flags and jump count, turns the
    /// sprint look off, shows the shadow, resumes the run and returns the jump animation speed to
    /// 1.
    /// </summary>
    void InteractionFallProgress()
    {
        IsJumpUpLimit = false;
        IsInteractionJumpUp = false;
        OpenPonySprintEffect(false);
        mCharacterShadow.gameObject.SetActive(true);
        mCurJumpTimes = 0;
        IsJumpUp = false;
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Race_Run, WrapMode.Loop, 1.0f);
        mCharacterAnimationController.SetCharacterAnimSpeed(GameCharacterAnimType.Race_Jump, 1);
    }

    /// <summary>
    /// iTween update callback for every height tween; values are kept within 0 to 100, so -3
    /// becomes 0 and 26 stays 26.
    /// </summary>
    void OnItweenJumpHeihtValue(float pValue)
    {
        mContactPointY = pValue;
        mContactPointY = Mathf.Clamp(mContactPointY, 0, 100);
    }
    #endregion

    #region 速度值相关

    /// <速度值></速度值>
    IEnumerator PonySpeedAutoReduce()
    {
        // Once a second while the character can move, raises the target speed by 1 (not during an
        // interaction jump, after the finish or during a slowdown) and clamps it to
        // [mMinPonySpeed, mMaxPonySpeed]; with a cap of 1.8 any target from 0.8 up reaches the cap
        // in one tick. It then styles the speed lines and sets the run animation speed, and ends
        // when GameOverEffect clears mIsCanMove.
        int pTimeIndex = 0;


        while (mIsCanMove)
        {
            if (!IsInteractionJumpUp && !IsGameOver)
            {
                if (!mIsLimitSpeed)
                {
                    mPonyTempSpeed++;
                }
            }
            mPonyTempSpeed = Mathf.Clamp(mPonyTempSpeed, mMinPonySpeed, mMaxPonySpeed);

            if (!IsOpenFastestEffect)
            {
                // At the max target, with no sprint effect showing, both sprint lines switch to
                // color 1 once and then scroll at 1.5 times the current speed.
                if (mPonyTempSpeed == mMaxPonySpeed)
                {
                    if (!IsRunFastestLineOn)
                    {
                        mSprintLineController.SetCurUseColor(1);
                        mSprintLineController.StartOrStopUvChange(true);
                        mSprintSpeedLineController.SetCurUseColor(1);
                        mSprintSpeedLineController.StartOrStopUvChange(true);
                        IsRunFastestLineOn = true;
                    }

                    mSprintLineController.SetUvChangeSpeed(mPonySpeedValue * 1.5f);
                    mSprintSpeedLineController.SetUvChangeSpeed(mPonySpeedValue * 1.5f);
                }
                else
                {
                    if (IsRunFastestLineOn)
                    {
                        mSprintLineController.StartOrStopUvChange(false);
                        mSprintSpeedLineController.StartOrStopUvChange(false);
                        IsRunFastestLineOn = false;
                    }
                }
            }
            // The big run line scrolls whenever the target is at least 1 and stops below that.
            if (mPonyTempSpeed >= 1)
            {
                if (!IsRunSpeedLineOn)
                {
                    mRunSpeedLineController.StartOrStopUvChange(true);
                    IsRunSpeedLineOn = true;
                }
                mRunSpeedLineController.SetUvChangeSpeed(mPonySpeedValue * 1.5f);
            }
            else
            {
                if (IsRunSpeedLineOn)
                {
                    mRunSpeedLineController.StartOrStopUvChange(false);
                    IsRunSpeedLineOn = false;
                }
            }
            // Run animation speed is 1.1 times the current speed with a floor of 0.9: 1.8 gives
            // 1.98, while 0.5 gives 0.55 and is raised to 0.9.
            mAnimationSpeed = Mathf.Clamp(mPonySpeedValue * 1.1f, 0.9f, Mathf.Infinity);
            mCharacterAnimationController.SetCharacterAnimSpeed(GameCharacterAnimType.Race_Run, mAnimationSpeed);
            yield return new WaitForSeconds(1);
            pTimeIndex++;
        }
        yield break;

    }

    /// <设置跑马菌的名次>        
    IEnumerator PonyRankingChange()
    {
        // Every 0.1 seconds gives each runner the number of others with a smaller z, which on a
        // track running toward smaller z are the runners ahead, so 0 is first. Index 0 is the
        // player and AI i gets slot i + 1; equal z gives equal ranks. Example: player at z -50 and
        // AIs at -60 and -40 give the player 1, shown as race_rank_2.
        int pRoleNum = mAnimFlowRoles.Length;
        int[] pRankings = new int[pRoleNum];

        while (!IsGameOver)
        {
            for (int i = 0; i < mAnimFlowRoles.Length; i++)
            {
                for (int j = 0; j < mAnimFlowRoles.Length; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }
                    float pFirstPos = mAnimFlowRoles[i].RoleObject.transform.position.z;
                    float pSecontPos = mAnimFlowRoles[j].RoleObject.transform.position.z;

                    if (pFirstPos > pSecontPos)
                    {
                        pRankings[i]++;
                    }
                }
            }

            for (int i = 0; i < mAiControllers.Length; i++)
            {
                mAiControllers[i].mRankingvalue = pRankings[i + 1];
            }

            // The badge changes only when the rank differs from the previous pass; mRanking is
            // updated after the wait and the counts are zeroed for the next pass.
            switch (pRankings[0])
            {
                case 0:
                    if (pRankings[0] != mRanking)
                        mRankSprite.spriteName = "race_rank_1";
                    break;
                case 1:
                    if (pRankings[0] != mRanking)
                        mRankSprite.spriteName = "race_rank_2";
                    break;
                case 2:
                    if (pRankings[0] != mRanking)
                        mRankSprite.spriteName = "race_rank_3";
                    break;
            }
            yield return new WaitForSeconds(0.1f);
            mRanking = pRankings[0];

            for (int i = 0; i < pRankings.Length; i++)
            {
                pRankings[i] = 0;
            }
        }
    }
    #endregion

    #region 最终状态

    /// <summary>
    /// Stars collected this run; reset in SwitchToRaceFlow and turned into gifts in EndStateFlow.
    /// </summary>
    int mGetStarNum { get; set; }

    int mTempGoldNum { get; set; }
    /// <summary>
    /// Player's last rank from PonyRankingChange, 0 for first; it decides the win or lose effects,
    /// the result text and the gift threshold.
    /// </summary>
    int mRanking { get; set; }

    /// <summary>
    /// Star count shown while the results screen counts up.
    /// </summary>
    int mGetScoreValue { get; set; }
    /// <summary>
    /// Gifts shown on the results screen, one added per GetGiftEffect.
    /// </summary>
    int mGetGiftValue { get; set; }

    /// <summary>
    /// Whole seconds from PonyUsedTimeAutoAdd, shown as minutes and seconds by FactorChange.
    /// </summary>
    int mFinalTimeValue { get; set; }

    int mGetObstacleNum { get; set; }

    int mCurScoreNum { get; set; }

    /// <summary>
    /// True during the opening sprint window; see PonyRunFaster.
    /// </summary>
    bool isRunFaster { get; set; }

    float mFactorValue { get; set; }

    float TempSpeedValue { get; set; }

    #region 控制系统        

    /// <操作系统>        
    bool IsInteractionJumpUp { get; set; }

    /// <summary>
    /// Set during PonyJump; together with IsInteractionJumpUp it stops the ground raycast.
    /// </summary>
    bool IsJumpUp { get; set; }

    bool IsCrouch { get; set; }

    /// <summary>
    /// Set by a JumpLimit interaction and cleared by InteractionFallProgress; it blocks jumps and
    /// crouches.
    /// </summary>
    bool IsJumpUpLimit { get; set; }

    /// <summary>
    /// Set at the end line; it ends the timer, progress and ranking loops.
    /// </summary>
    bool IsGameOver { get; set; }

    /// <速度线状态系统>        

    bool IsRunSpeedLineOn { get; set; }

    /// <summary>
    /// Whether the max-speed line style is on, so PonySpeedAutoReduce switches the lines only on a
    /// change.
    /// </summary>
    bool IsRunFastestLineOn { get; set; }

    /// <summary>
    /// True while a sprint effect controls the sprint lines.
    /// </summary>
    bool IsOpenFastestEffect { get; set; }

    /// <> 道具系统
    bool IsHaveShield { get; set; }

    bool IsHaveSprint { get; set; }

    /// <summary>
    /// Flight in progress; vine and AI collisions are ignored while set.
    /// </summary>
    bool IsHaveFly { get; set; }

    /// <summary>
    /// Marks the current drag as used; cleared when the drag ends, by tip triggers and when the
    /// tutorial finishes.
    /// </summary>
    private bool IsDrag { get; set; }

    /// <summary>
    /// Blocks the pause menu; cleared when the countdown starts and set once the finish has slowed
    /// the runner.
    /// </summary>
    bool isCantPause { get; set; }

    #endregion

    /// <summary>
    /// Results sequence: shows the panel and rank text, counts the stars up, awards one gift per
    /// mGiftScore stars, waits for the last gift animation, then reveals Next, Close and Reset and
    /// sets StateFlow. Example: 130 stars give 130 / 25 = 5 gifts after a win and 130 / 50 = 2
    /// after a loss, since integer division drops the rest.
    /// </summary>
    IEnumerator EndStateFlow()
    {
        yield return new WaitForSeconds(0.5f);

        //<> 进入最终界面        
        mPlayStatus = PlayStatus.SwitchMode;

        mStateUiObj.SetActive(true);
        mGrayUiBg.SetActive(true);
        FactorChange(true);

        iTween.ScaleFrom(mStateUiObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.8f, "easetype", iTween.EaseType.easeOutElastic));

        yield return new WaitForSeconds(0.8f);
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Common_Idle, WrapMode.Loop, 1.0f);
        
        mFinalRankSprite.gameObject.SetActive(true);
        iTween.ScaleFrom(mFinalRankSprite.gameObject, iTween.Hash("scale", Vector3.one * 3f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(0.2f);

        PlayEffectAudio(GameAudioClipType.Race_FontUIFallEffectAudio, false, true);

        yield return new WaitForEndOfFrame();

        //<> 星星数
        if (mRanking == 0)
        {
            mGiftScore = 25;
        }
        else
        {
            mGiftScore = 50;
        }
        yield return StartCoroutine(GetChampionEffect());
        int giftCount = mGetStarNum / mGiftScore;
        // The gifts are added to the data in one call after the count-up; the count-up's gift
        // animations only update the label.
        mData.AddFeedGiftCount(giftCount);

        yield return new WaitForEndOfFrame();

        // Waits for the gift animation started by the last multiple before showing the buttons.
        while (mIsAddGiftNum)
        {
            yield return new WaitForEndOfFrame();
        }

        mFinalSureUiObj.SetActive(true);
        iTween.ScaleFrom(mFinalSureUiObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        mFinalCloseUiObj.SetActive(true);
        iTween.ScaleFrom(mFinalCloseUiObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        mFinalResetUiObj.SetActive(true);
        GameRaceResetButton tResetBtn = mFinalResetUiObj.GetComponent<GameRaceResetButton>();
        // The reset button's look depends on whether a rewarded ad is ready or all contents are
        // obtained, the same case in which Race_Restart skips the ad.
        if (TallenorAdRewardController.SharedController.IsRvAdsReady() || mData.IsAllContentsObtained())
        {
            tResetBtn.setResetBtn(false);
        }
        else
        {
            tResetBtn.setResetBtn(true);
        }
        iTween.ScaleFrom(mFinalResetUiObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(0.51f);

        mPlayStatus = PlayStatus.StateFlow;
    }

    /// <summary>
    /// Star-count setter for a tween: updates the label and, when the value actually changed to a
    /// positive multiple of mGiftScore, starts a gift animation. Example: 50 with a threshold of 25
    /// starts one, and setting 50 again does not.
    /// </summary>
    void ItweenStarValueChange(int pValue)
    {
        bool tPureAdd = mGetScoreValue == pValue ? false : true;
        mGetScoreValue = pValue;
        mFinalStarLabel.text = mGetScoreValue.ToString();

        int tTempA = mGetScoreValue % mGiftScore;
        if (tPureAdd && mGetScoreValue > 0 && tTempA == 0)
        {
            mIsAddGiftNum = true;
            StartCoroutine(GetGiftEffect());
        }
    }

    /// <summary>
    /// Counts mGetScoreValue up to mGetStarNum, one step per 0.03 seconds with the looped score
    /// sound, starting a gift animation at each multiple of mGiftScore; 130 stars take about 3.9
    /// seconds and hit 25, 50, 75, 100 and 125.
    /// </summary>
    IEnumerator GetChampionEffect()
    {
        PlayEffectAudio(GameAudioClipType.Race_ScoreAddingAudio, true, false);
        while (mGetScoreValue < mGetStarNum)
        {
            mGetScoreValue++;
            mFinalStarLabel.text = mGetScoreValue.ToString();
            int tTempA = mGetScoreValue % mGiftScore;
            if (mGetScoreValue > 0 && tTempA == 0)
            {
                mIsAddGiftNum = true;
                StartCoroutine(GetGiftEffect());
            }
            yield return new WaitForSeconds(.03f);
        }
        StopEffectAudio();
    }

    /// <summary>
    /// Plays the UI effect, waits its duration, then plays the sound and particles, adds one gift
    /// to the label and clears mIsAddGiftNum.
    /// </summary>
    IEnumerator GetGiftEffect()
    {
        mEffectController.PlayTargetEffect();

        yield return new WaitForSeconds(mEffectController.durationTime);

        PlayEffectAudio(GameAudioClipType.Race_FontUIFallEffectAudio, false, true);
        mAddScoreParticle.Play();

        yield return new WaitForSeconds(0.1f);

        mGetGiftValue++;
        mFinalGiftLabel.text = mGetGiftValue.ToString();
        mIsAddGiftNum = false;
    }

    /// <summary>
    /// True while a gift animation runs; EndStateFlow waits on it.
    /// </summary>
    bool mIsAddGiftNum { get; set; }

    /// <计算结算时候的相关数值>        
    void FactorChange(bool isSetFactor = false)
    {
        // Fills the results panel: the time as two-digit minutes and seconds, so 125 seconds shows
        // 02:05, and the localized win or lose text. After a win the star and gift labels stay at
        // 0 for the count-up; after a loss they show the star total and 0 at once.
        int tTempMinuteValue = mFinalTimeValue / 60;
        int tTempSecondValue = mFinalTimeValue % 60;
        mFinalTimeLabel.text = String.Format("{0:D2}:{1:D2}", tTempMinuteValue, tTempSecondValue);

        mFinalStarLabel.text = "0";
        mFinalGiftLabel.text = "0";
        mGetGiftValue = 0;
        
        // 设置层数

            switch (mRanking)
            {
                case 0:
                    mFinalRankSprite.text = Localization.Get("txt_race_win");
                    break;
                default:
                    mFinalRankSprite.text = Localization.Get("txt_race_lose");
                    break;

            }
            mFinalRankSprite.MakePixelPerfect();

        if (mRanking == 0)
        {
            return;
        }
        mFinalStarLabel.text = mGetStarNum.ToString();
        mFinalGiftLabel.text = mGetGiftValue.ToString();
    }

    /// <summary>
    /// True when pCurValue beats the stored RaceScoreRecord. With no record yet it stores pCurValue
    /// and returns true; an existing record is compared but not rewritten.
    /// </summary>
    bool CheckScoreIsNewRecord(float pCurValue)
    {
        if (PlayerPrefs.HasKey("RaceScoreRecord"))
        {
            float tValue = PlayerPrefs.GetFloat("RaceScoreRecord");
            if (pCurValue > tValue)
            {
                return true;
            }
            return false;
        }
        PlayerPrefs.SetFloat("RaceScoreRecord", pCurValue);
        return true;
    }

    /// <summary>
    /// Spawns the confetti prefab under the object named Top with an identity local transform and
    /// Top's layer, since parenting an instance does not change its layer.
    /// </summary>
    private void CreateCompletePaperEffectObjs()
    {
        Transform tTopTrans = GameObject.Find("Top").transform;
        GameObject tempObj = Instantiate(mCongratulationPrefab) as GameObject;
        tempObj.transform.parent = tTopTrans;
        tempObj.transform.localPosition = Vector3.zero;
        tempObj.transform.localEulerAngles = Vector3.zero;
        tempObj.transform.localScale = Vector3.one;
        tempObj.layer = tTopTrans.gameObject.layer;
    }
    /// <summary>
    /// Same as the confetti, for the firework prefab under the object named Bottom.
    /// </summary>
    private void CreateCompleteFireworkEffectObjs()
    {
        Transform tBottomTrans = GameObject.Find("Bottom").transform;
        GameObject tempObj = Instantiate(mFireWorkPrefab) as GameObject;
        tempObj.transform.parent = tBottomTrans;
        tempObj.transform.localPosition = Vector3.zero;
        tempObj.transform.localEulerAngles = Vector3.zero;
        tempObj.transform.localScale = Vector3.one;
        tempObj.layer = tBottomTrans.gameObject.layer;
    }
    private void OnSceneInteractionFnished(GameSceneContentInteraction pInteraction, bool pInterrupted)
    {
        if (mPlayStatus != PlayStatus.RaceFlow)
        {
            return;
        }

    }

    /// <summary>
    /// Opens or closes the pause menu according to IsSystemUIOnOff, which callers set first;
    /// nothing happens while isCantPause is set. Opening pauses the flow audio, shows the backdrop,
    /// scales the menu in, sets Time.timeScale to 0 (hence the tween ignores time scale) and stops
    /// a resume countdown in progress. Closing scales the menu out, and both report to
    /// ShowSystemUisComplete with true for open and false for close.
    /// </summary>
    private void ShowSystemUIs()
    {
        if (isCantPause)
        {
            return;
        }
        IsSystemUIsChanging = true;

        PlayEffectAudio(GameAudioClipType.Race_ShowSysUIAudio, false, true);

        if (IsSystemUIOnOff)
        {
            PauseAnimFlowAudio();
            mGrayUiBg.SetActive(true);

            mSystemUiObj.transform.localScale = Vector3.one * .01f;
            mSystemUiObj.SetActive(true);
            iTween.ScaleTo(mSystemUiObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "ShowSystemUisComplete", "oncompletetarget", this.gameObject, "oncompleteparams", true, "ignoretimescale", true));
            Time.timeScale = 0f;
            StopCoroutine("PauseTimeCut");
        }
        else
        {
            mSystemUiObj.transform.localScale = Vector3.one;
            iTween.ScaleTo(mSystemUiObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "ShowSystemUisComplete", "oncompletetarget", this.gameObject, "oncompleteparams", false, "ignoretimescale", true));
        }

    }

    /// <summary>
    /// Tween completion. After closing, a running race resumes through the PauseTimeCut countdown;
    /// otherwise time resumes at once and the flow audio plays again unless leaving. If Back was
    /// chosen, time resumes and the scene switches to the map.
    /// </summary>
    private void ShowSystemUisComplete(bool pIsPauseOrResume = false)
    {
        if (!pIsPauseOrResume)
        {
            mSystemUiObj.SetActive(false);
            mGrayUiBg.SetActive(false);
        }
        if (!pIsPauseOrResume)
        {
            if (mPlayStatus == PlayStatus.RaceFlow && !IsShouldGoMapScene)
            {
                // Started by name so ShowSystemUIs can stop it if the menu is reopened during the
                // countdown.
                StartCoroutine("PauseTimeCut");
            }
            else
            {
                Time.timeScale = 1f;
                if (!IsShouldGoMapScene)
                {
                    PauseAnimFlowAudio(false);
                }
            }
        }

        IsSystemUIsChanging = false;
        if (IsShouldGoMapScene)
        {
            mCountDownSprite.gameObject.SetActive(false);
            Time.timeScale = 1f;

            mData.mIsClickOnMap = false;
            GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
            PlayEnd();
        }

    }

    /// <summary>
    /// Resume countdown while Time.timeScale is still 0. WaitForSeconds would never finish then, so
    /// it waits on RealTime.time; the numbers appear 0.7 seconds apart and time resumes 0.52
    /// seconds after go, 2.62 seconds in all.
    /// </summary>
    IEnumerator PauseTimeCut()
    {
        if (mGameMainController.MusicIsOn)
        {
            PlayAnimFlowAudio(mTimeCutAudio);
            float tTimeCutLength = mTimeCutAudio.length;
            Invoke("CleanAnimAudio", tTimeCutLength);
        }

        TimeCountChange("race_time_3", 0.5f);

        float pTimeDuration = RealTime.time + 0.7f;
        while (RealTime.time < pTimeDuration)
        {
            yield return new WaitForEndOfFrame();
        }

        TimeCountChange("race_time_2", 0.5f);

        pTimeDuration = RealTime.time + 0.7f;
        while (RealTime.time < pTimeDuration)
        {
            yield return new WaitForEndOfFrame();
        }

        TimeCountChange("race_time_1", 0.5f);

        pTimeDuration = RealTime.time + 0.7f;
        while (RealTime.time < pTimeDuration)
        {
            yield return new WaitForEndOfFrame();
        }
        TimeCountChange("race_go", 0.5f);

        pTimeDuration = RealTime.time + 0.52f;
        while (RealTime.time < pTimeDuration)
        {
            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = 1;
    }

    /// <summary>
    /// True while the pause menu tween runs; blocks new toggles.
    /// </summary>
    bool IsSystemUIsChanging { get; set; }

    /// <summary>
    /// Desired pause menu state that ShowSystemUIs acts on.
    /// </summary>
    bool IsSystemUIOnOff { get; set; }

    /// <summary>
    /// Set by Race_Back so that the closing menu leads to the map.
    /// </summary>
    bool IsShouldGoMapScene { get; set; }

    /// <summary>
    /// On return from an application pause, opens the pause menu if the game is in countdown or
    /// race, or isCantPause is set, unless a tip, a running menu animation or an open menu blocks
    /// it.
    /// </summary>
    void OnApplicationPause(bool pIsPaused)
    {
        if (!pIsPaused)
        {
            // 恢复时，如果有系统界面，则保持原界面，如果没有则打开暂停界面
            Debug.LogWarning(mPlayStatus + " sss " + isCantPause);
            if (mPlayStatus != PlayStatus.CountDownFlow && mPlayStatus != PlayStatus.RaceFlow && !isCantPause ) return;
            if (!mIsLimitSysUI && !IsSystemUIsChanging && !IsSystemUIOnOff)
            {
                IsSystemUIOnOff = true;
                ShowSystemUIs();
            }

        }
    }

    /// <> Tip界面是否进入过跑道
    
    private bool CheckHavaEnteredRace()
    {
        // Only the key's presence counts; SetTipAllFinished stores it with value 0.
        if (PlayerPrefs.HasKey("HaveEnteredRace"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restart from the results: fades through white when coming from StateFlow, sets CountDownFlow
    /// so InitCamera accepts preset 0, and replays the countdown.
    /// </summary>
    IEnumerator RestartRace()
    {
        bool isFading = mPlayStatus == PlayStatus.StateFlow;
        mPlayStatus = PlayStatus.SwitchMode;

        if (isFading)
        {
            isFading = true;
            yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 1f));
        }

        if (isFading)
        {
            mGameMainController.ScreenFadeMask(new Color(1f, 1f, 1f, 0f), 1f);
        }

        mPlayStatus = PlayStatus.CountDownFlow;
        InitCamera(true, 0);
        StartCoroutine(TimeCountDown());
    }

    void ResetRaceDatas()
    {

    }

    #endregion

    #region 添加Pony Ai对象

    /// <summary>
    /// Tells every AI controller to stop.
    /// </summary>
    void ClearAiPlayers()
    {
        foreach (var tController in mAiControllers)
        {
            tController.SetAiEnd();
        }
    }

    /// <summary>
    /// Builds pAiNum dolls, each as root, rotate parent and doll, mirroring the player's root, lane
    /// parent (0.7 up) and character (-0.7 down) offsets. AI 0 sits in the left lane at x -2.2 and
    /// every later AI in the right lane at 2.2. The rotate parent carries a thin trigger box 6
    /// units ahead tagged AIPlayerRoot and the doll a trigger capsule matching the player's, tagged
    /// AIPlayer; both get gravity-free Rigidbodies so trigger messages are sent.
    /// </summary>
    private void CreateAiPlayers(int pAiNum)
    {
        mAIAnimRoles = new TallenorAnimationFlowRole[pAiNum];
        mAiControllers = new GameAIPlayerController[pAiNum];
        for (int i = 0; i < pAiNum; i++)
        {

            GameObject AiPonyRoot = new GameObject("AI_Pony_Root_" + i);
            Vector3 tPos = Vector3.zero;
            if (i >= 1)
            {
                tPos = new Vector3(2.20f, 0.01f, 0f);
            }
            else
            {
                tPos = new Vector3(-2.20f, 0.01f, 0f);
            }
            AiPonyRoot.transform.position = mCharacterRootTrans.position;
            AiPonyRoot.transform.eulerAngles = new Vector3(0f, -180f, 0f);

            GameObject tEmptyParent = new GameObject("AI_RotateParent_" + i);
            tEmptyParent.transform.parent = AiPonyRoot.transform;
            tEmptyParent.transform.localScale = Vector3.one;
            tEmptyParent.transform.localPosition = new Vector3(0f, 0.7f, 0f) + tPos;
            tEmptyParent.transform.localEulerAngles = Vector3.zero;

            BoxCollider tEmptyColider = tEmptyParent.AddComponent<BoxCollider>();
            tEmptyColider.center = new Vector3(0f, 0.5f, 6f);
            tEmptyColider.size = new Vector3(1f, 2f, 0.1f);
            tEmptyColider.isTrigger = true;
            tEmptyParent.tag = "AIPlayerRoot";


            Rigidbody tBd1 = tEmptyParent.AddComponent<Rigidbody>();
            tBd1.useGravity = false;



            GameObject AiPony = Instantiate(mDollPrefab) as GameObject;
            AiPony.name = "AI_Character_" + i;
            AiPony.tag = "AIPlayer";
            AiPony.transform.parent = tEmptyParent.transform;
            AiPony.transform.localScale = Vector3.one;
            AiPony.transform.localPosition = new Vector3(0f, -0.7f, 0f);
            AiPony.transform.localEulerAngles = Vector3.zero;
            CapsuleCollider tCapsuleCollider = AiPony.AddComponent<CapsuleCollider>();
            tCapsuleCollider.center = new Vector3(0f, 0.75f, 0f);
            tCapsuleCollider.isTrigger = true;
            tCapsuleCollider.radius = 0.65f;
            tCapsuleCollider.height = 1.6f;
            Rigidbody tBd2 = AiPony.AddComponent<Rigidbody>();
            tBd2.useGravity = false;

            // Each doll is registered in mAIAnimRoles for dressing and clean-up, in
            // mAiControllers, and in mAnimFlowRoles at i + 1, after the player, for ranking.
            mAIAnimRoles[i] = new TallenorAnimationFlowRole(AiPony, AiPony.name);

            //<创建AI控制器>
            GameAIPlayerController tAiController = AiPony.AddComponent<GameAIPlayerController>();
            GameAnimPlayerController tAiAnisCtrl = AiPony.AddComponent<GameAnimPlayerController>();
            tAiController.InitStoogeTrans(tEmptyParent.transform, AiPonyRoot.transform,tAiAnisCtrl, i);

            mAiControllers[i] = tAiController;

            mAnimFlowRoles[i + 1] = new TallenorAnimationFlowRole(AiPony, mData.CharacterRootBoneName);

            // Direct children of the doll whose names contain wing are hidden.
            foreach (Transform tTrans in AiPony.transform)
            {
                if (tTrans.name.Contains("wing"))
                {
                    tTrans.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <获取当前模型相应装备中指定类型的渲染器的手段>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        // Returns the first dressed renderer whose item category equals categoryName ignoring
        // case, or null for an empty name or no match.
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }
        foreach (var tPair in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer tRenderer = tPair.Value;
            if (tRenderer != null)
            {
                TallenorDressStyleCategoryItemData tData = mDressController.GetDressStyleCategoryItemData(tRenderer.gameObject);
                if (tData != null && tData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return tRenderer;
                }
            }
        }
        return null;
    }
    #endregion

    #region 游戏格式

    // 游戏状态
    private enum PlayStatus
    {
        /// <summary>
        /// None blocks button clicks; CountDownFlow and RaceFlow allow InitCamera and the resume
        /// pause menu; RaceFlow alone runs movement, lane keys and swipe actions; SwitchMode covers
        /// transitions; StateFlow marks the settled results screen.
        /// </summary>
        None,

        CountDownFlow,
        RaceFlow,
        StateFlow,

        SwitchMode
    }

    //跑马菌位置状态
    private enum PonyTrackState
    {
        /// <summary>
        /// Lane values match the sign of PonyChangeLine's direction and of the lane x targets in
        /// ChangeLine.
        /// </summary>
        Left = -1,
        Center = 0,
        Right = 1
    }
    #endregion

    #region 全局变量

    //红色地形轨道
    private GameTrackPoints mGameTrack;
    /// <summary>
    /// Path cursor that SetNextMidPointandRotationNew returns anew each fixed step; created in
    /// InitContent.
    /// </summary>
    private ObjOnPathData mPathData;

    //AI player dolls
    private GameAIPlayerController[] mAiControllers;

    /// <summary>
    /// Inspector-assigned clips; InitContent registers these eleven in the sound table.
    /// </summary>
    public AudioClip mTimeCutAudio, mGetCoinAudio, mGetFlyPropAudio, mGetPropAudio, mCollideObstacleAudio,mJumpAudio,mCrouchAudio,mCollideEndAudio,mScoreAddingAudio, mFontUIFallEffectAudio, mShowSysUIAudio;
    /// <summary>
    /// These two clips are not registered in the sound table.
    /// </summary>
    public AudioClip mWinPersonAudio, mLosePersonAudio;
    /// <summary>
    /// Atlases whose textures CleanUI unloads.
    /// </summary>
    private UIAtlas mUnloadAtlas;
    private UIAtlas mUnloadRaceAtlas;
    /// <summary>
    /// UI textures unloaded in CleanRaceAssets.
    /// </summary>
    private UITexture[] mUITextures;

    //红色地形的移动状态
    private PonyTrackState mPonyTrackState;
    //红色地形位移值
    private float mCharacterTransEulY, mTempCharacterTransEulY;

    /// <summary>
    /// Wing renderer found and shown in PlayEnd.
    /// </summary>
    private SkinnedMeshRenderer mWingRender;
    /// <summary>
    /// Character meshes cached in InitContent.
    /// </summary>
    private SkinnedMeshRenderer[] mMeshRenders;
    private GameGetPropEffectController mGetCoinEffectController;
    private GameGetPropEffectController mGetFlyEffectController;

    #region 截图捕捉

    public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";
    #endregion

    /// <summary>
    /// True during a collision slowdown: PlayUpdate stops easing, jumps are refused, boosts are
    /// weakened and the target is not raised.
    /// </summary>
    private bool mIsLimitSpeed;
    /// <summary>
    /// Current camera preset for InitCamera.
    /// </summary>
    private int mCameraPosIndex;
    /// <summary>
    /// True inside a sprint window opened by PonyCanSprint.
    /// </summary>
    private bool mIsCanSprint;
    
    /// <速度线效果>
    private GameRaceSpeedLineController mRunSpeedLineController;
    private GameRaceSpeedLineController mSprintSpeedLineController;
    private GameRaceSpeedLineController mSprintLineController;
    #endregion

    #region 游戏道具初始化-参数

    /// <summary>
    /// Finish object found in InitContent, moved in GameOverEffect and destroyed in PlayEnd.
    /// </summary>
    private GameObject mEndLineObj;
    /// <summary>
    /// Collider enabled by the fly and magnet props.
    /// </summary>
    private GameObject mMagnetColliderObj;
    private GameObject mMagnetParent;
    private GameRaceSpeedLineController mMagnetEffctLineController;
    private GameObject mShieldObj;


    #endregion

    #region 跑者动态检查

    /// <summary>
    /// Index of the last passed track point, advanced by CheckRemainingDistance and read by the
    /// progress icon.
    /// </summary>
    private int mCurTrackIndex;
    #endregion
    //检查红色地形跳跃次数
    int mCurJumpTimes;

    //判断红色地形是否可以动
    private bool mIsCanMove;
    /// <summary>
    /// Ground height for the root: set by the raycast, or by the height tweens during flight and
    /// interaction jumps.
    /// </summary>
    float mContactPointY;

    #region Race_Interaction
    /// <summary>
    /// Interaction whose heights the arc tweens read.
    /// </summary>
    private GameSceneContentInteractionJump mCurInteractionJump;

    #endregion

    /// <音效播放器>
    private Dictionary<GameAudioClipType, AudioClip> mRaceAudioClipDatas;
    /// <summary>
    /// Alternates one-shot sounds between the character and this object.
    /// </summary>
    private bool mIsChangeAudioSouce;

    /// <特效播放器>
    public GameObject mFireWorkPrefab;
    /// <summary>
    /// Confetti prefab spawned after a win.
    /// </summary>
    public GameObject mCongratulationPrefab;

    #region <新手引导>

    /// <新手引导父对象>
    GameObject mTeachParentObj;
    /// < 是否是第一次进入跑道 >

    bool mHaveEnteredRace ;

    /// <UI相关>
    private GameObject mTipLeftUIObj, mTipRightUIObj, mTipUpUIObj, mTipBottomUIObj;

    /// < 判断左右，上下，手势点击动作 >
    private int mOperationIndex;

    /// < 当前需求的操作序列值 >
    private int mNeedOperaIndex;

    /// < 按干扰次数限制 >
    private int mNeedWorkLimitNum;
    /// <播放教学相关的镜头动画过程或者动画结束前不可拖动屏幕 ；true表示不可以拖动屏幕，但这时还是运行状态>
    private bool mIsLimitSysUI;

    /// <提示界面屏幕底部过渡图片>
    GameObject mBottomTipShieldObj;
    /// <summary>
    /// Background rotated by the bottom tip; looked up again when the star tip appears.
    /// </summary>
    GameObject mBottomBgObj;
    #endregion

    #region 闪烁
    /// <summary>
    /// Star counter pop tween replayed for each coin.
    /// </summary>
    private UIPlayTween mPlayTweenStarParent;
    //获得层数的特殊效果
    private GameUIEffectController mEffectController;
    //获得层数的粒子效果
    private ParticleSystem mAddScoreParticle;


    /// <summary>
    /// Near plane saved in InitContent and restored in CleanContent.
    /// </summary>
    private float mCameraClipRecord;

    /// <时间暂停UI动画>     
    private UIPlayTween mTimeCutUIPlayTween;

    //摄像机焦点与位置
    private Transform mCameraFocusTrans, mCameraMoveTrans;
    #endregion
}
