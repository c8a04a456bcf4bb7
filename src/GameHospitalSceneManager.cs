using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CocoCharacters;
using CocoDefines;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.TaskExecutionManagement;
using RenreRia.AnimationManagement;
using RenreRia.DressOrganization;

/// <summary>
/// Scene manager for the hospital mode. Other code reaches the live instance through
/// SharedHospitalController, which is filled in only when MainController is assigned.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Hospital")]
public class GameHospitalSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// Name of the Unity level that Init loads with Application.LoadLevel. Clean loads the level
    /// named "Empty" in its place.
    /// </summary>
    public string FlyingLevelName = "Hospital";

    public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";
    /// <summary>
    /// Resource name handed to GenerateBackgroundUiTexture in InitBackground to build the backdrop
    /// texture.
    /// </summary>
    public string backgroundResourceName = "pony_hospital_bg";

    /// <summary>
    /// Event name reported through ActivitiesNumberCount, together with game duration and session
    /// number, when the eighth task is completed.
    /// </summary>
    private string Flurry_completed = "Clinic_completed";

    //页面流控制状态
    private enum PlayStatus
    {
        /// <summary>
        /// None is set by CleanContent, PlayEnd and the start of the finale coroutine. In None,
        /// ProcessButtonClick returns false without consulting the base class, and drags are not
        /// handled here.
        /// </summary>
        None,
        PrepareFlow,
        /// <summary>
        /// Set by SwitchToPrepareFlowMode once the scene is no longer locked. From then on, buttons
        /// are handled.
        /// </summary>
        PlayFlow,
        /// <summary>
        /// In this state PlayUpdate eases the character's yaw toward the drag target, and drags
        /// rotate the character. The Q key in PlayUpdate is the only assignment of this value in
        /// the code here.
        /// </summary>
        StateFlow,
        SwitchMode,
    }

    /// <summary>
    /// Central gate for button handling, drag handling and the per-frame switch in PlayUpdate.
    /// </summary>
    private PlayStatus mPlayStatus = PlayStatus.None;

    private GameData mData = null;  // 游戏数据

    /// <summary>
    /// Tracks which tool task is active. SetCurMessionStep compares against it and runs exit
    /// handling for the X-ray task before replacing it.
    /// </summary>
    private GameHospitalMessionType mCurMessionType = GameHospitalMessionType.WashMession;      //当前游戏状态


    /// <summary>
    /// Reassigned in InitContent from mCharacterTrans.parent. From then on, its local Euler Y is
    /// what StateFlow rotates.
    /// </summary>
    private Transform mCharacterParentTrans = null;             //角色容器父节点
    private Transform mSceneRotTrans = null;                    //场景的父节点
    private TallenorSceneObjectShadow mCharacterShadow = null;      //角色阴影对象
    private GameAnimPlayerController mCharacterAnimationController = null;      //角色动画播放
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer = null;      //角色动画播放

    private TallenorDressController mDressController = null;         //换装数据
    #region

    /// <summary>
    ///背景移动角色播放动画
    /// </summary>
    private TallenorAnimationFlowRole[] mAnimFlowRoles;
    #endregion
    /// <summary>
    /// The clone named "Stooge" built in CreatCharacter. All hospital animations and one-shot voice
    /// lines run on it while the real character is hidden, and CleanContent destroys it.
    /// </summary>
    private GameObject mTempPonyRole = null;                    //使用Stooge动画播放


    private GameObject mGameBackgroundObj = null;           //整个背景所属物体

    /// <summary>
    /// Saved in RecordInitSceneInfos and written back in ResumeInitSceneInfos. This undoes the
    /// camera pose that InitContent forces for this scene.
    /// </summary>
    private Vector3 mMainCameraOriginPos = Vector3.zero;                    //主相机原始位置
    private Quaternion mMainCameraOriginRotation = Quaternion.identity;    //主相机原始旋转


    private GameScreenshotCapture mGameScreenshotCapture = null;    //用于截图的对象
    /// <summary>
    /// While true, AllowSceneTouch reports false so touches are ignored. InitUI and
    /// OnScreenshotProcessFinished reset it to false.
    /// </summary>
    private bool mIsScreenshotCapturing = false;    //判断是否处于截屏处理中


    private GameObject mTrayUIObj;

    private UITexture mBackground = null;
    private Transform mBackgroundTrans = null;      //背景对象
    /// <summary>
    /// Share of the background height treated as usable. InitBackground fixes it at 0.9 before
    /// computing the edge offsets.
    /// </summary>
    private float mBackgroundEdgeRatio = 0f;           // 当外轮廓放在底部时候 描边占纹理高度比例

    // X光按钮对象数组
    private GameObject[] mXRayCheckColliderObjs;

    // X光透视阴影对象数组
    private GameObject[] mXRayShiledBoneObjs;

    /// <summary>
    /// Resource paths indexed by the random X-ray index, which is 0, 1 or 2. The array therefore
    /// needs at least three entries.
    /// </summary>
    public string[] spliceBoneResName;

    /// <summary>
    /// Bone model instantiated in SwitchToPrepareFlowMode from spliceBoneResName. It stays inactive
    /// until StartSpliceBoneProgress scales it in, and ProcessBackEvent checks its active state.
    /// </summary>
    private GameObject mSpliceBoneObj;


    // 治疗列表数据脚本对象
    private GameHospitalCureListData mCureListData;


    // X光检查功能类
    private GameHospitalXRayController targetXRayController;

    // 绷带胶布功能类
    private GameHospitalWoundplastController targetWoundplastController;

    /// <summary>
    /// 全挂载的声音数据
    /// </summary>

    public AudioClip mCureListShowAudio;
    public AudioClip mMessionCompleteAudio;
    public AudioClip mClipCollideAudio;
    public AudioClip mInjectionWorkAudio;
    public AudioClip mWashAudion;
    public AudioClip mInPlateAudio;
    public AudioClip mSprayAudio;
    public AudioClip mThermometerAudio;
    public AudioClip mWoundplastWorkAudio;
    public AudioClip mHeartWorkAudio;
    public AudioClip mSpliceBoneAudio;
    public AudioClip mXRayMachineMoveAudio;
    public AudioClip mEatMedcineAudio;
    public AudioClip mXRayFindAudio;
    public AudioClip mSinleCompleteAudio;

    public AudioClip mEatMedcinePersonAudio;
    public AudioClip mSickPersonAudio;
    public AudioClip mSprayPersonAudio;
    public AudioClip mInjectionOrClipPersonAudio;
    public AudioClip mRecoveryPersonAudio;
    public AudioClip mAllCompleteEffectAudio;

    public AudioClip mToolCompletePersonAudio;
    public AudioClip mTapToolAudio;




    /// <summary>
    /// Latches after the recovery voice line has played once in StateFlow, so later frames with the
    /// same animation running do not replay it.
    /// </summary>
    private bool mIsAllComplete = false;

    /// <summary>
    /// Target yaw accumulated from horizontal drags in ProcessSceneDragAfterBase.
    /// </summary>
    private float mCameraRotateY = 0;   // 来源于旋转
    /// <summary>
    /// Smoothed yaw that PlayUpdate moves toward mCameraRotateY each frame and applies to the
    /// character parent.
    /// </summary>
    private float mCameraLerpY = 0;     // 插值最终角度



    /// <summary>
    /// Every UITexture under the UI root, collected in InitUI. CleanHospitalAssets unloads their
    /// textures.
    /// </summary>
    private UITexture[] mUITextures;  // 当前使用的图片总数组

    /// <summary>
    /// Atlas of the first UISprite under the UI root. CleanUI unloads its texture.
    /// </summary>
    private UIAtlas mUnloadAtlas;
    /// <summary>
    /// Atlas of the check list sprite, unloaded in CleanUI in the same way.
    /// </summary>
    private UIAtlas mUnloadListAtlas;

    private GameObject mCheckListObj;

    /// <summary>
    /// Maps each audio type to a clip assigned in the inspector. InitContent fills it with
    /// Dictionary.Add, which throws on a repeated key, so each type can appear only once.
    /// </summary>
    private Dictionary<GameAudioClipType, AudioClip> mHospitalAudioClipDatas;


    public GameObject mFireWorkPrefab;
    public GameObject mCongratulationPrefab;
    public GameObject mGetGiftPrefab;

    public GameObject mAllCompleteStrengthPrefab;
    public GameObject mPillPrefab;
    /// <summary>
    /// Latest pill instance from CreatePill. Each call overwrites it, and every instance destroys
    /// itself after 100 seconds.
    /// </summary>
    GameObject PillObj;
    public Transform Pillposition;

    /// <summary>
    /// Six woundplast hint objects: three backgrounds followed by three tip circles. Built by
    /// GetTipObjs and toggled as one group.
    /// </summary>
    private GameObject[] tipObjs;


    public Material mFaceRedMaterialPrefab;
    /// <summary>
    /// Per-instance copy of mFaceRedMaterialPrefab made in CreatCharacter and placed in the second
    /// material slot of the clone's body. Exposed through FaceRedMaterial.
    /// </summary>
    private Material mFaceRedMaterial;


    private UICamera mUICamera;

    private GameFeedGiftEffect giftEffect;

    private GameScrollViewArrawController mTargetArrawController;

    /// <summary>
    /// Flips on every one-shot played by PlayEffectAudio. Consecutive one-shots therefore alternate
    /// between the animation controller's audio and this object's AudioSource, which lets two short
    /// clips overlap.
    /// </summary>
    private bool mIsChangeAudioSouce;

    //返回单例
    private static GameHospitalSceneManager mSharedHospitalController = null;
    /// <summary>
    /// Assigning the controller also performs the singleton registration and caches the scene
    /// transforms.
    /// </summary>
    public override ITallenorSceneManagerController MainController
    {

        set
        {
            base.MainController = value;
            // Runs only after the base setter has stored a non-null controller.
            if (mGameMainController != null)
            {
                // 如果已经存在，则退出处理        
                if (mSharedHospitalController != null)
                {
                    // Destroys this component, not its GameObject. The manager already registered
                    // stays the shared instance.
                    GameObject.Destroy(this);
                    return;
                }
                mSharedHospitalController = this;
                mCharacterParentTrans = mGameMainController.SceneCharaterParentTrans;
                mSceneRotTrans = mGameMainController.SceneRootTrans;
                // The idle player is switched off so it does not drive the character here.
                // Instantiate copies the disabled state, so the Stooge clone also starts with it
                // off.
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                if (mCharacterAnimationPlayer != null)
                {
                    mCharacterAnimationPlayer.enabled = false;
                }
            }

        }
    }

    //初始化 读取场景的相关表格
    protected override void Init()
    {
        base.Init();
        // Kept false until SwitchToPrepareFlowMode sets it to true after the X-ray targets are
        // chosen.
        mGameMainController.CopyDressStartPrepared = false;

        mDressController = TallenorDressController.SharedController;

        mData = GameData.SharedData;


        // Loading the level is the last step, after the shared dress controller and game data are
        // cached.
        Application.LoadLevel(FlyingLevelName);
    }


    /// <summary>
    /// 检测场景预备处理是否完毕
    /// </summary>
    protected override bool IsSceneReadyForInitialization
    {
        get
        {

            // Initialisation is held back until every basic dress item is ready, and only then is
            // the base readiness checked.
            if (!mDressController.AllBasicDressPrepareIsReady)
            {
                return false;
            }


            return base.IsSceneReadyForInitialization;
        }
    }

    /// <summary>
    /// 清理场景内容
    /// </summary>
    protected override void Clean()
    {
        // The placeholder level is loaded before the base cleanup runs.
        Application.LoadLevel("Empty");
        base.Clean();
    }

    /// <summary>
    /// 初始化场景控制需求元素种类
    /// </summary>
    protected override void InitSceneElementTypes()
    {


        base.InitSceneElementTypes();
        // 添加默认场景控制元素种类
        mOwnedSceneElementTypes |= SceneElementType.UI |
                                     SceneElementType.Content |
                                     SceneElementType.Background;
    }

    /// <summary>
    /// 记录初始场景信息
    /// </summary>
    protected override void RecordInitSceneInfos()
    {
        base.RecordInitSceneInfos();

        // 记录主相机初始信息（如果已被创建）
        mMainCameraOriginPos = mMainCamera.transform.localPosition;
        // This must run before InitContent moves the camera, or ResumeInitSceneInfos would restore
        // the hospital pose instead of the original one.
        mMainCameraOriginRotation = mMainCamera.transform.localRotation;
    }

    /// <summary>
    /// 恢复初始场景信息
    /// </summary>
    protected override void ResumeInitSceneInfos()
    {


        // 恢复主相机初始信息（如果已被创建）
        if (mMainCamera != null)
        {
            // Position and rotation are restored and scale is forced to one before the base class
            // resumes its own state.
            mMainCamera.transform.localPosition = mMainCameraOriginPos;
            mMainCamera.transform.localRotation = mMainCameraOriginRotation;
            mMainCamera.transform.localScale = Vector3.one;
        }



        base.ResumeInitSceneInfos();
    }

    /// <summary>
    /// 检测场景预备退出是否完毕
    /// </summary>
    protected override bool IsSceneReadyForExit
    {
        get
        {

            return base.IsSceneReadyForExit;
        }
    }

    /// <summary>
    /// 取得单例
    /// </summary>
    public static GameHospitalSceneManager SharedHospitalController
    {
        get
        {
            return mSharedHospitalController;
        }
    }

    /// <summary>
    /// 初始化背景距离
    /// </summary>
    protected override void InitBackgroundDistance()
    {

        base.InitBackgroundDistance();

        //  修正距离
        mBackgroundDistance /= 1f;
    }

    /// <summary>
    /// 初始化背景
    /// </summary>
    protected override void InitBackground()
    {
        base.InitBackground();
        // 创建背景
        mBackground = GenerateBackgroundUiTexture(new Vector3(1.89f, 1.7f, 1.7f),
                                                    0,
                                                    null,
                                                    backgroundResourceName
                                                   );
        mBackground.transform.localScale = new Vector3(1.7f, 1.9f, 1.7f);
        // Fits the UV rect to the texture. The backdrop is then centred, and its parent is raised
        // 0.6 while keeping its depth.
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground, false);
        mBackgroundTrans = mBackground.transform;
        mBackgroundTrans.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        mBackgroundTrans.parent.localPosition = new Vector3(0f, 0.6f, mBackgroundTrans.parent.localPosition.z);
        mBackgroundEdgeRatio = 0.9f;//当参考设计分辨率改变的时候，这个要重新计算，留出来给多比例用


        // 设置背景边界
        float halfBackgroundSceneWidth = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;
        Vector3 backgroundLocalPoint = mBackgroundTrans.localPosition;
        backgroundLocalPoint.y += halfBackgroundSceneWidth;
        // The top and bottom edge points are offset from the backdrop's centre and converted to
        // world space through mBackgroundRootTrans.
        Vector3 targetPoint = mBackgroundRootTrans.TransformPoint(backgroundLocalPoint);
        backgroundLocalPoint = mBackgroundTrans.localPosition;
        backgroundLocalPoint.y -= halfBackgroundSceneWidth;
        targetPoint = mBackgroundRootTrans.TransformPoint(backgroundLocalPoint);

    }

    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            // Destroys the generated backdrop object before the base background cleanup runs.
            GameObject.Destroy(mBackground.gameObject);
            mBackground = null;
        }
        base.CleanBackground();
    }

    protected override void InitContent()
    {
        base.InitContent();
        // Starts the looping activities background music as the first content step.
        mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Activities), true);
        mCharacterParentTrans = mCharacterTrans.parent;
        mCharacterRootTrans.gameObject.SetActive(true);
        // The root's capsule collider is disabled for this scene and re-enabled in CleanContent.
        CapsuleCollider tempCapsuleCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
        if (tempCapsuleCollider != null)
        {
            tempCapsuleCollider.enabled = false;
        }

        // The parent is raised 0.7 and the character lowered 0.7, so the two offsets cancel and
        // the character stays at the root while the parent is the node that StateFlow spins about
        // Y.
        mCharacterParentTrans.localPosition = Vector3.up * 0.7f;
        mCharacterParentTrans.localRotation = Quaternion.identity;
        mCharacterParentTrans.localScale = Vector3.one;
        mCharacterTrans.localPosition = Vector3.down * 0.7f;
        mCharacterTrans.localRotation = Quaternion.identity;
        mCharacterTrans.localScale = Vector3.one;

        // 场景初始化完成后，设置Stooge局部四元数
        mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = false;
        mCharacterRootTrans.localEulerAngles = new Vector3(0, 90, 0);
        //在场景绘制之前将人物面向修改过来
        mMainCamera.transform.localPosition = new Vector3(0f, 0.46f, 2.02f);
        mMainCamera.transform.localEulerAngles = new Vector3(0, -180, 0);
        mMainCamera.transform.localScale = Vector3.one;
        // 更新舞台初始形象

        mDressController.UpdateStyleItems(true, true, true);
        mDressController.StopCharacterIdleAnimation(true);
        // The background collider stays off during the scene and is re-enabled in CleanContent.
        mBackgroundRootTrans.GetComponent<Collider>().enabled = false;
        mCharacterTrans.gameObject.SetActive(true);
        // The shadow is hidden here and shown again in CleanContent.
        mCharacterShadow = mCharacterRootTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
        if (mCharacterShadow != null)
        {
            mCharacterShadow.gameObject.SetActive(false);
        }

        mAnimFlowRoles = new TallenorAnimationFlowRole[] {
                                                        new TallenorAnimationFlowRole(mCharacterTrans.gameObject,mData.CharacterRootBoneName)
                                                        };

        // 准备对应的播放声音资源

        mHospitalAudioClipDatas = new Dictionary<GameAudioClipType, AudioClip>();
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_CureListShowAudio, mCureListShowAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_MessionCompleteAudio, mMessionCompleteAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_ClipCollideAudio, mClipCollideAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_InjectionWorkAudio, mInjectionWorkAudio);

        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_WashAudion, mWashAudion);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_InPlateAudio, mInPlateAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_SprayAudio, mSprayAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_ThermometerAudio, mThermometerAudio);

        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_WoundplastWorkAudio, mWoundplastWorkAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_HeartWorkAudio, mHeartWorkAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_SpliceBoneAudio, mSpliceBoneAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_XRayMachineMoveAudio, mXRayMachineMoveAudio);

        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_EatMedcineAudio, mEatMedcineAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_XRayFindAudio, mXRayFindAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_SingleCompleteAudio, mSinleCompleteAudio);


        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_EatMedcinePersonAudio, mEatMedcinePersonAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_SickPersonAudio, mSickPersonAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_SprayPersonAudio, mSprayPersonAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_InjectionOrClipPersonAudio, mInjectionOrClipPersonAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_RecoveryPersonAudio, mRecoveryPersonAudio);


        mHospitalAudioClipDatas.Add(GameAudioClipType.AllCompleteAudio, mAllCompleteEffectAudio);

        // The mission-complete voice key is backed by mToolCompletePersonAudio.
        // GetMessionCompleteMessage plays it after every completed task.
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_MessionCompletePersonAudio, mToolCompletePersonAudio);
        mHospitalAudioClipDatas.Add(GameAudioClipType.Hospital_TapToolAudio, mTapToolAudio);

    }

    /// <summary>
    /// 清理场景内容
    /// </summary>
    protected override void CleanContent()
    {
        // Setting None first stops PlayUpdate from rotating the character parent while the objects
        // below are being torn down.
        mPlayStatus = PlayStatus.None;

        // The main camera is returned under the scene root transform before the content is
        // cleared.
        mMainCamera.transform.parent = mSceneRotTrans;

        CleanHospitalAssets();


        // 已创建角色判断处理
        if (mTempPonyRole != null)
        {
            // The Stooge clone is destroyed. The real character is reset and hidden further down,
            // and PlayEnd reapplies its dress.
            GameObject.Destroy(mTempPonyRole);
            mTempPonyRole = null;
        }
        mAnimFlowRoles = null;

        if (mCharacterAnimationController != null)
        {
            GameObject.Destroy(mCharacterAnimationController);
        }

        if (mCharacterRootTrans != null)
        {
            // Reverses the InitContent changes to the character root: auto-yaw and the capsule
            // collider are enabled again.
            mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = true;
            CapsuleCollider tempCapsuleCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
            if (tempCapsuleCollider != null)
            {
                tempCapsuleCollider.enabled = true;
            }
        }

        if (mBackgroundRootTrans != null)
        {
            mBackgroundRootTrans.GetComponent<Collider>().enabled = true;
        }
        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
            // The character's local pose is reset to the same offsets InitContent uses, so the
            // next entry starts from a known state.
            mCharacterTrans.localPosition = Vector3.down * 0.7f;
            mCharacterTrans.localRotation = Quaternion.identity;
            mCharacterTrans.localScale = Vector3.one;
        }
        if (mCharacterParentTrans != null)
        {
            mCharacterParentTrans.localPosition = Vector3.up * 0.7f;
            mCharacterParentTrans.localRotation = Quaternion.identity;
            mCharacterParentTrans.localScale = Vector3.one;
        }

        if (mCharacterShadow != null)
        {
            mCharacterShadow.gameObject.SetActive(true);
        }
        base.CleanContent();
    }

    /// <summary>
    /// Clears the inspector prefabs, materials, audio clips and cached scene objects. It also
    /// unloads the UI textures collected in InitUI.
    /// </summary>
    private void CleanHospitalAssets()
    {
        mFireWorkPrefab = null;
        mCongratulationPrefab = null;
        mGetGiftPrefab = null;
        mAllCompleteStrengthPrefab = null;
        mFaceRedMaterialPrefab = null;
        mFaceRedMaterial = null;
        mFinishedParitlce = null;

        mDressController = null;

        mRightParentObj = null;
        mCheckListObj = null;

        /// 声音对象
        mCureListShowAudio = null;
        mMessionCompleteAudio = null;
        mClipCollideAudio = null;
        mInjectionWorkAudio = null;
        mWashAudion = null;
        mInPlateAudio = null;
        mSprayAudio = null;
        mThermometerAudio = null;
        mWoundplastWorkAudio = null;
        mHeartWorkAudio = null;
        mSpliceBoneAudio = null;
        mXRayMachineMoveAudio = null;
        mEatMedcineAudio = null;
        mXRayFindAudio = null;
        mSinleCompleteAudio = null;

        mEatMedcinePersonAudio = null;
        mSickPersonAudio = null;
        mSprayPersonAudio = null;
        mInjectionOrClipPersonAudio = null;
        mRecoveryPersonAudio = null;

        // The loop has a fixed count of three, matching the arrays built in InitUI and
        // SwitchToPrepareFlowMode. Both arrays are expected to exist when this runs.
        for (int i = 0; i < 3; i++)
        {
            mXRayCheckColliderObjs[i] = null;
            mXRayShiledBoneObjs[i] = null;
        }

        mXRayCheckColliderObjs = null;
        mXRayShiledBoneObjs = null;

        for (int i = 0; i < mUITextures.Length; i++)
        {
            // Only slots whose texture is set are unloaded and cleared. The whole array reference
            // is dropped afterwards in any case.
            if (mUITextures[i].mainTexture != null)
            {
                Texture2D tempTexture2D = (Texture2D)mUITextures[i].mainTexture;

                Resources.UnloadAsset(tempTexture2D);
                mUITextures[i] = null;
            }
        }
        mUITextures = null;

    }

    /// <summary>
    /// 预备界面初始化
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        // Every sprite button under the UI root is subscribed here. CleanUI removes the same two
        // handlers.
        GameUISpriteIDButton[] tempSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var item in tempSpriteButtons)
        {
            item.onWidgetClicked += OnSpriteButtonClicked;
            item.onWidgetPressed += OnSpriteButtonPressed;
        }

        mUITextures = mUiRootTrans.GetComponentsInChildren<UITexture>();
        mUnloadAtlas = mUiRootTrans.GetComponentInChildren<UISprite>().atlas;


        mUICamera = GameObject.FindObjectOfType<UICamera>();
        // Multi-touch is turned off on the first UICamera found, so only one touch drives the
        // tools.
        mUICamera.allowMultiTouch = false;
        mTargetArrawController = mUiRootTrans.GetComponentInChildren<GameScrollViewArrawController>();

        // GameObject.Find only returns active objects, so these named UI objects must be active
        // when InitUI runs.
        mCheckListObj = GameObject.Find("SpriteCheckList");
        mUnloadListAtlas = mCheckListObj.GetComponent<UISprite>().atlas;
        mShiledButtonsObj = GameObject.Find("ShieldMenus");
        // The shield's collider is enabled but its object is hidden. SetHospitalShieldActive shows
        // it while the TopRight press is held.
        mShiledButtonsObj.GetComponent<Collider>().enabled = true;
        mShiledButtonsObj.SetActive(false);

        mRightParentObj = GameObject.Find("TopRight");

        // Assigning onPress replaces any earlier press handler on TopRight rather than adding to
        // it.
        UIEventListener.Get(mRightParentObj).onPress = OnSpecialButtonPressed;


        // Looks up the three shield bone sprites named SpriteShiledBone_0 to SpriteShiledBone_2.
        // Their indexes line up with the X-ray colliders found in SwitchToPrepareFlowMode.
        mXRayShiledBoneObjs = new GameObject[3];
        for (int i = 0; i < mXRayShiledBoneObjs.Length; i++)
        {
            string shiledBoneSpriteName = "SpriteShiledBone_" + i.ToString();
            mXRayShiledBoneObjs[i] = GameObject.Find(shiledBoneSpriteName);
        }
        // The particle systems under these three named objects become the round-robin pools used
        // by the particle helper methods.
        mSmallTaskCompleteEffectPars = GameObject.Find("SmallCompleteParticles").GetComponentsInChildren<ParticleSystem>();
        mBigTaskCompleteEffectPars = GameObject.Find("BigCompleteParticles").GetComponentsInChildren<ParticleSystem>();
        mSpliceBoneParticlePars = GameObject.Find("SpliceBoneParticle").GetComponentsInChildren<ParticleSystem>();
        mTrayUIObj = GameObject.Find("Sprite_Tray");
        targetXRayController = mUiRootTrans.GetComponentInChildren<GameHospitalXRayController>();
        targetWoundplastController = mUiRootTrans.GetComponentInChildren<GameHospitalWoundplastController>();
        mCureListData = mUiRootTrans.GetComponentInChildren<GameHospitalCureListData>();

        // Screenshot state is reset, so touches are allowed again on re-entry.
        mGameScreenshotCapture = null;
        mIsScreenshotCapturing = false;
    }

    /// <summary>
    /// 预备界面清理
    /// </summary>
    protected override void CleanUI()
    {
        if (mUiRootTrans != null)
        {

            GameUISpriteIDButton[] tempSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (var item in tempSpriteButtons)
            {
                // Unsubscribes the handlers added in InitUI, so reopened scenes do not stack
                // duplicate callbacks.
                item.onWidgetClicked -= OnSpriteButtonClicked;
                item.onWidgetPressed -= OnSpriteButtonPressed;
            }

            // The atlas textures cached in InitUI are unloaded here, and only while the UI root
            // still exists.
            Texture2D tempTexture2D = (Texture2D)mUnloadAtlas.spriteMaterial.mainTexture;

            Resources.UnloadAsset(tempTexture2D);
            mUnloadAtlas = null;

            tempTexture2D = (Texture2D)mUnloadListAtlas.spriteMaterial.mainTexture;
            Resources.UnloadAsset(tempTexture2D);
            mUnloadListAtlas = null;
        }
        base.CleanUI();

    }


    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();


        // Starts the chain CreatCharacter → SwitchToPrepareFlowMode, which ends by entering
        // PlayFlow.
        StartCoroutine(CreatCharacter());

    }

    /// <summary>
    /// 内容更新处理
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();

        if (Input.GetKeyDown(KeyCode.Q))// 测试用代码
        {
            //QA测试，点击按钮结束流程用
            CreateCompleteEffectObjs();
            // This forced state change is the only path in this code into StateFlow. It makes drag
            // rotation and the easing below active and plays the finished particle.
            mPlayStatus = PlayStatus.StateFlow;             // 作为特殊情况处理
            IsDragToRotateCamera = true;                    //状态改变的时候开启相机拖动
            mFinishedParitlce.Play();


        }

        // Runs the full finale coroutine at once, regardless of how many tasks are done.
        if (Input.GetKeyDown(KeyCode.W))
        {
            //QA测试，瞬时完成结束流程用
            StartCoroutine(SwitchToFinishedAllMessionMode());
        }

        switch (mPlayStatus)
        {
            case PlayStatus.PrepareFlow:

                break;

            case PlayStatus.PlayFlow:

                break;

            case PlayStatus.StateFlow:
                // The easing factor is deltaTime × 10. At 60 fps that is about 0.167, so a 30° gap
                // closes by about 5° in the first frame and shrinks each frame after. Despite the
                // name, the character parent rotates, not the camera.
                mCameraLerpY = Mathf.Lerp(mCameraLerpY, mCameraRotateY, Time.deltaTime * 10);
                Vector3 tempCamerRo = new Vector3(0f, mCameraLerpY, 0f);
                mCharacterParentTrans.localEulerAngles = tempCamerRo;

                //首次播放恢复活力音效
                if (mCharacterAnimationController.IsPlayingAnimation("dress_01") && !mIsAllComplete)
                {
                    PlayEffectAudio(GameAudioClipType.Hospital_RecoveryPersonAudio, false, true);
                    mIsAllComplete = true;
                }
                break;
        }



    }

    /// <summary>
    /// 内容结束处理
    /// </summary>
    protected override void PlayEnd()
    {

        // Status is cleared before the real character's dress is reapplied from game data, which
        // undoes any changes made during the scene.
        NGUIDebug.Clear();
        mPlayStatus = PlayStatus.None;
        // 恢复人物身上的的编辑状态的换装效果
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
        base.PlayEnd();
    }

    /// <summary>
    ///  处理返回键按下事件
    /// </summary>   
    public override bool ProcessBackEvent()
    {
        // Each check returns as soon as it handles the press, so one back press closes only one
        // layer: cure list, then bone view, then woundplast plate, and finally the scene itself.
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mSceneStatus != SceneStatus.ScenePlay)
        {
            return false;
        }
        //治疗列表显示，则关闭
        if (mCureListData != null && mCureListData.IsCheckListShow == true)
        {
            mCureListData.ShowOrHideCureList(false);
            IsDragToRotateCamera = true;
            return true;
        }
        //骨骼展示展示，则返回绷带功能区
        if (mSpliceBoneObj.activeSelf)
        {
            targetXRayController.ResumeXRayController();
            return true;
        }
        //绷带界面展开，则关闭
        if (targetWoundplastController.mIsShowPlate)
        {
            StartCoroutine(targetWoundplastController.HideWoundplastPlate());
            return true;
        }
        //其他状态则直接退出功能
        mData.mIsClickOnMap = false;
        // Leaving through back clears the map-click flag, queues the map scene and ends play, the
        // same as the pause button.
        mGameMainController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
        return true;
    }


    /// <summary>
    /// 处理按钮点击
    /// </summary>
    /// <returns>按钮点击的处理结果，true表示处理，false表示忽略</returns>    
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {


        // 判断是否播放内部动效
        if (mPlayStatus != PlayStatus.PlayFlow && mPlayStatus != PlayStatus.PrepareFlow && mPlayStatus != PlayStatus.StateFlow)
        {
            return false;
        }

        // 默认执行播放下一个流程
        bool isProcessed = true;

        // 按钮值类型
        GameUISpriteIDButton tempButton = (GameUISpriteIDButton)pButton;
        switch (tempButton.buttonId)
        {

            // Continue and close-check-list both hide the cure list and re-enable drag rotation.
            // Back shows the list and leaves the drag flag unchanged.
            case GameButtonId.Race_Continue:
                PlayEffectAudio(GameAudioClipType.Hospital_CureListShowAudio, false, true);
                mCureListData.ShowOrHideCureList(false);
                IsDragToRotateCamera = true;                    //状态改变的时候开启相机拖动
                break;

            case GameButtonId.Race_Back:
                PlayEffectAudio(GameAudioClipType.Hospital_CureListShowAudio, false, true);
                mCureListData.ShowOrHideCureList(true);
                break;

            case GameButtonId.Race_Pause:
                mData.mIsClickOnMap = false;
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                break;

            case GameButtonId.Hospital_CloseCheckList:
                PlayEffectAudio(GameAudioClipType.Hospital_CureListShowAudio, false, true);
                mCureListData.ShowOrHideCureList(false);
                IsDragToRotateCamera = true;                    //状态改变的时候开启相机拖动
                break;
            default:
                isProcessed = false;
                break;
        }

        // 非自身相应按钮处理
        if (!isProcessed)
        {
            // Button ids not listed above fall through to the base class.
            isProcessed = base.ProcessButtonClick(pButton);
        }

        return isProcessed;
    }



    private void OnSpecialButtonPressed(GameObject pObj, bool pIsDown)
    {
        // Pressing TopRight shows the shield and disables the check list collider, and releasing
        // reverses both.
        SetHospitalShieldActive(pIsDown);
    }


    /// <summary>
    /// 处理单任务完成逻辑
    /// </summary>
    /// <param name="pCompleteMession">当前完成的任务类型</param>
    public void GetMessionCompleteMessage(GameHospitalMessionType pCompleteMession)
    {
        //处理任务栏动画播放
        if (mCheckListObj.GetComponent<Animation>().isPlaying)
        {
            // A check list animation already running is stopped and rewound, so each completion
            // replays it from the start.
            mCheckListObj.GetComponent<Animation>().Stop();
            mCheckListObj.GetComponent<Animation>().Rewind();//让动画在没有停止的情况下重置动画
        }
        mCheckListObj.GetComponent<Animation>().Play();

        // Counts completed tasks toward the fixed total of eight.
        messionTotalCompleteNum++;
        mCureListData.ActiveCureStepFinishedObj(pCompleteMession);

        // Progress is the count divided by eight. The third completion, for example, sets 3 / 8 =
        // 0.375.
        float tempProgressValue = messionTotalCompleteNum / 8f;
        mCureListData.SetCureProgressValue(tempProgressValue);

        //将X光的碰撞体取消激活，让肢体功能恢复
        if (pCompleteMession == GameHospitalMessionType.XRayMession)
        {
            // After the X-ray task, all three X-ray colliders and shield bones are hidden, not
            // just the one chosen at random.
            for (int i = 0; i < 3; i++)
            {
                mXRayCheckColliderObjs[i].SetActive(false);
                mXRayShiledBoneObjs[i].SetActive(false);
            }
        }

        //构建混合动画播放队列
        PlayCurAnimationQueue(GameCharacterAnimType.Hospital_Wash, GameCharacterAnimType.Hospital_CureIdle);

        //添加每次完成任务的音效
        PlayEffectAudio(GameAudioClipType.Hospital_MessionCompletePersonAudio, false, true);
        // Paging runs on every completion but the eighth. The first page counter is checked first:
        // at four, the tool menu slides down 770. Otherwise the menu returns to zero once the
        // second page counter reaches four.
        if (messionTotalCompleteNum != 8)
        {
            if (firstPageMessionFinishedNum == 4)
            {
                mTargetArrawController.MoveToolMenu(Vector3.down * 770f);
            }
            else if (secondPageMessionFinishedNum == 4)
            {
                mTargetArrawController.MoveToolMenu(Vector3.zero);
            }
        }

        //处理单任务完成后的统计任务
        else//全任务完成 过渡到结束界面
        {

            // On the eighth completion the completion event is reported and the finale coroutine
            // takes over.
            Dictionary<string, object> tempInfoDic = new Dictionary<string, object>()
            {
                {"Game_Duration",GameData.SharedData.GameDuration},
                {"Session_Number", GameData.SharedData.SessionNumber}
            };
            TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, tempInfoDic);

            StartCoroutine(SwitchToFinishedAllMessionMode());

        }
    }

    /// <summary>
    /// 治疗整个环节完成  流程动画和特效处理 机会处理礼物动画
    /// </summary>
    /// <returns>The to finished all mession mode.</returns>
    private IEnumerator SwitchToFinishedAllMessionMode()
    {
        // Setting None here means buttons are ignored and drags are not handled for the whole
        // finale.
        mPlayStatus = PlayStatus.None;

        IsDragToRotateCamera = true;                    //状态改变的时候开启相机拖动
        // Timeline: a 0.5 s pause and a 1.5 s camera move to (0, 0.7, 2.9), then effects, a 1.3 s
        // root rotation and the finale animations. After 4.5 s the strength effect runs for 2.5 s.
        // That is about 9 s before the gift appears.
        yield return new WaitForSeconds(0.5f);
        Vector3 TempPosVec = new Vector3(0, 0.7f, 2.9f);
        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("position", TempPosVec, "time", 1.5f));
        yield return new WaitForSeconds(1.5f);

        CreateCompleteEffectObjs();
        iTween.RotateTo(mCharacterRootTrans.gameObject, iTween.Hash("rotation", Vector3.zero, "local", true, "time", 1.3f));
        mCharacterAnimationController.PlayCharacterAnimListToList(GameCharacterAnimType.Hospital_MessionAllComplete, GameCharacterAnimType.Shower_AllComplete);
        yield return new WaitForSeconds(4.5f);

        GameObject strengthObj = GameObject.Instantiate(mAllCompleteStrengthPrefab, mCharacterRootTrans.position, Quaternion.identity) as GameObject;
        PlayEffectAudio(GameAudioClipType.AllCompleteAudio, false, true);

        yield return new WaitForSeconds(2.5f);
        GameObject.Destroy(strengthObj);
        mPlayStatus = PlayStatus.None;

        // 过渡界面
        yield return new WaitForEndOfFrame();
        // 预备过渡界面----下期游戏需求 物体礼物   
        GameObject pGiftParentObj = GameObject.Find("GiftCenter");
        // The gift effect is parented under GiftCenter, and one gift is added to the feed count
        // before waiting for the effect.
        GameObject giftEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mGetGiftPrefab);
        giftEffectObj.transform.localPosition = Vector3.zero;

        giftEffect = giftEffectObj.GetComponent<GameFeedGiftEffect>();
        giftEffect.UiCategoryButtonTrans = GameObject.Find("Sprite - Button - Home").transform;
        giftEffect.autoDisappear = true;
        giftEffect.GiftCategory = GameFeedCategory.Gift;
        mData.AddFeedRemainingCount(GameFeedCategory.Gift, 1);

        // The scene waits frame by frame until the gift effect reports hidden, then enters the map
        // scene.
        while (!giftEffect.IsGiftEffectHide)
        {
            yield return new WaitForEndOfFrame();
        }
        EnterGameScene(GameSceneId.Map);
    }

    /// <summary>
    /// 创建烟花鞭炮等的特效对象
    /// </summary>
    private void CreateCompleteEffectObjs()
    {
        //地方的烟花对象
        Transform pBottomParentObj = GameObject.Find("Bottom").transform;
        GameObject curInstanceObj = GameObject.Instantiate(mFireWorkPrefab) as GameObject;
        curInstanceObj.transform.parent = pBottomParentObj;
        curInstanceObj.transform.localPosition = Vector3.zero;
        curInstanceObj.transform.localEulerAngles = Vector3.zero;
        curInstanceObj.transform.localScale = Vector3.one;
        curInstanceObj.layer = pBottomParentObj.gameObject.layer;
        curInstanceObj.transform.position = curInstanceObj.transform.TransformPoint(Vector3.up);

        // When music is off, every AudioSource in the fireworks is muted, matching the checks in
        // the audio helpers.
        if (!mGameMainController.MusicIsOn)
        {
            AudioSource[] tempAudioSourcesArr = curInstanceObj.GetComponentsInChildren<AudioSource>();
            for (int i = 0; i < tempAudioSourcesArr.Length; i++)
            {
                tempAudioSourcesArr[i].mute = true;
            }
        }

        //顶部的气球鞭炮对象
        pBottomParentObj = GameObject.Find("Top").transform;
        // The congratulation effect is placed under the Top object with the same local reset.
        curInstanceObj = GameObject.Instantiate(mCongratulationPrefab) as GameObject;
        curInstanceObj.transform.parent = pBottomParentObj;

        curInstanceObj.transform.localPosition = Vector3.zero;
        curInstanceObj.transform.localEulerAngles = Vector3.zero;
        curInstanceObj.transform.localScale = Vector3.one;
        curInstanceObj.layer = pBottomParentObj.gameObject.layer;
    }

    /// <summary>
    /// 治疗完一个完整任务，环绕对象产生对应效果
    /// </summary>
    public void CreatePill()
    {
        // Assigning the parent keeps the prefab's world placement. The animation starts
        // immediately, and the instance destroys itself after 100 seconds.
        PillObj = GameObject.Instantiate(mPillPrefab) as GameObject;
        PillObj.transform.parent = Pillposition;//PlayerPos
        PillObj.GetComponent<Animation>().Play();
        GameObject.Destroy(PillObj, 100f);
    }

    /// <summary>
    /// 获取绷带功能界面上，即将开启的功能区的按钮tip对象
    /// </summary>
    private void GetTipObjs()
    {
        // GameObject.Find cannot see inactive objects, so the six hint objects must be active when
        // this runs from SwitchToPrepareFlowMode.
        GameObject pTipObj1 = GameObject.Find("Woundplast_1_bg");

        GameObject pTipObj2 = GameObject.Find("Woundplast_2_bg");

        GameObject pTipObj3 = GameObject.Find("Woundplast_3_bg");
        GameObject pTipClick1 = GameObject.Find("SpriteTipCircle_1");
        GameObject pTipClick2 = GameObject.Find("SpriteTipCircle_2");
        GameObject pTipClick3 = GameObject.Find("SpriteTipCircle_3");
        tipObjs = new GameObject[] { pTipObj1, pTipObj2, pTipObj3, pTipClick1, pTipClick2, pTipClick3 };
    }
    /// <summary>
    /// 根据当前任务类型显示或隐藏绷带功能的提示对象
    /// </summary>
    /// <param name="selfMessionType">Self mession type.</param>
    public void SetWoundplastTip(GameHospitalMessionType selfMessionType)
    {
        // Every non-woundplast task hides all hints. The woundplast task shows them immediately.
        switch (selfMessionType)
        {
            case GameHospitalMessionType.WashMession:
            case GameHospitalMessionType.ClipMession:
            case GameHospitalMessionType.InjectionMession:
            case GameHospitalMessionType.SprayMession:
            case GameHospitalMessionType.XRayMession:
            case GameHospitalMessionType.EchormeterMession:
            case GameHospitalMessionType.MedicineMession:
                // The string overload of StopCoroutine only stops a ShowWoundTip started by name.
                StopCoroutine("ShowWoundTip");
                if (tipObjs != null)
                {
                    foreach (GameObject value in tipObjs)
                    {
                        value.SetActive(false);
                    }
                }
                break;
            case GameHospitalMessionType.WoundplastMession:

                if (tipObjs != null)
                {
                    foreach (GameObject value in tipObjs)
                    {
                        value.SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 延时显示绷带功能的提示对象
    /// </summary>
    /// <returns>The wound tip.</returns>
    public IEnumerator ShowWoundTip()
    {
        // After 2.3 seconds all six hint objects are shown, provided GetTipObjs has built the
        // array.
        yield return new WaitForSeconds(2.3f);
        if (tipObjs != null)
        {
            foreach (GameObject value in tipObjs)
            {
                value.SetActive(true);
            }
        }
    }

    private GameObject mShiledButtonsObj;
    private GameObject mRightParentObj;
    /// <summary>
    /// Found in CreatCharacter and played by the Q shortcut. CleanHospitalAssets clears the
    /// reference.
    /// </summary>
    public ParticleSystem mFinishedParitlce;



    public void ShowOrHideTrayObj(bool pIsShow, GameObject pIncludeObj = null)
    {
        // The tray slides to local x 150 when shown and to x −150 when hidden, using back easing
        // over 0.5 s.
        if (pIsShow)
        {
            iTween.MoveTo(mTrayUIObj, iTween.Hash("position", new Vector3(150f, 0f, 0f), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            iTween.MoveTo(mTrayUIObj, iTween.Hash("position", new Vector3(-150f, 0f, 0f), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
            // The extra object moves only on hide, to (−150, 10). On show it is ignored.
            if (pIncludeObj == null)
            {
                return;
            }

            iTween.MoveTo(pIncludeObj, iTween.Hash("position", new Vector3(-150f, 10f, 0f), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));

        }
    }
    public GameObject TrayObj
    {
        get
        {
            return mTrayUIObj;
        }
    }

    /// <summary>
    /// 根据当前骨骼治疗类型映射到对应的步骤，完成治疗流程中的切筋和骨骼融合
    /// </summary>
    /// <param name="pType">当前骨骼容器类型</param>
    public void SetCurMessionStep(GameHospitalMessionType pType)
    {
        // Re-selecting the current task does nothing. Leaving the X-ray task calls
        // ResumeXRayController before the new type is stored, so switching from X-ray to Wash
        // resumes the X-ray view first.
        if (mCurMessionType == pType)
        {
            return;
        }
        switch (mCurMessionType)
        {
            case GameHospitalMessionType.XRayMession:
                targetXRayController.ResumeXRayController();
                break;

            case GameHospitalMessionType.WoundplastMession:

                break;
        }


        mCurMessionType = pType;

    }

    public GameHospitalMessionType CurrentMessionType
    {
        get
        {
            return mCurMessionType;
        }
    }
    public Material FaceRedMaterial
    {
        get
        {
            return mFaceRedMaterial;
        }
    }

    /// <summary>
    /// 创建用于播放动画的替身角色
    /// </summary>
    private IEnumerator CreatCharacter()
    {
        // The clone copies the real character at its current pose and is parented under the
        // character parent. The real character is then hidden, so only the clone is seen and
        // animated.
        mTempPonyRole = GameObject.Instantiate(mCharacterTrans.gameObject, mCharacterTrans.position, mCharacterTrans.rotation) as GameObject;
        mTempPonyRole.name = "Stooge";
        mTempPonyRole.transform.parent = mCharacterParentTrans;
        mCharacterTrans.gameObject.SetActive(false);
        mFinishedParitlce = GameObject.Find("FinishedParticle_Hospital").GetComponent<ParticleSystem>();

        // An animation controller is added if the clone lacks one, then initialised and set to the
        // looping cure idle animation.
        mCharacterAnimationController = mTempPonyRole.GetComponent<GameAnimPlayerController>();
        if (mCharacterAnimationController == null)
        {
            mCharacterAnimationController = mTempPonyRole.AddComponent<GameAnimPlayerController>();
        }
        mCharacterAnimationController.InitAnimationCompoment(mTempPonyRole.transform);
        mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Hospital_CureIdle, WrapMode.Loop, 1f);

        // 隐藏装饰部件，并给身体添加脸红材质
        foreach (Transform childTrans in mTempPonyRole.transform)
        {
            // Only direct children are checked. Any child whose name contains wing, dress, shoes
            // or accessories is hidden.
            if (childTrans.name.Contains("wing") || childTrans.name.Contains("dress") || childTrans.name.Contains("shoes") || childTrans.name.Contains("accessories"))
            {
                childTrans.gameObject.SetActive(false);
            }
            if (childTrans.name.Contains("body"))
            {
                SkinnedMeshRenderer bodyMesh = childTrans.GetComponent<SkinnedMeshRenderer>();
                // The body receives two material slots: a copy of its original material and a new
                // blush material. If several children's names contain body, mFaceRedMaterial is
                // the copy made for the last one.
                Material firstMaterial = Instantiate<Material>(bodyMesh.material);
                mFaceRedMaterial = Instantiate<Material>(mFaceRedMaterialPrefab);
                bodyMesh.materials = new Material[2];
                Material[] tempMaterials = bodyMesh.materials;
                tempMaterials[0] = firstMaterial;
                tempMaterials[1] = mFaceRedMaterial;
                bodyMesh.materials = tempMaterials;
            }
        }

        // One frame passes before the prepare flow starts.
        yield return new WaitForEndOfFrame();
        StartCoroutine(SwitchToPrepareFlowMode());
    }

    #region
    public int thornCompleteNum { get; set; }

    public int washCompleteNum { get; set; }

    public int sprayCompleteNum { get; set; }

    public int medicineCompleteNum { get; set; }

    public int spliceBoneCompleteNum { get; set; }

    public int woundplastCompleteNum { get; set; }

    /// <summary>
    /// 记录总共完成的任务数
    /// </summary>
    private int messionTotalCompleteNum
    {
        // Private counter raised only in GetMessionCompleteMessage, where reaching eight starts
        // the finale.
        get;
        set;
    }

    /// <summary>
    /// 第一页任务已完成
    /// </summary>
    public int firstPageMessionFinishedNum { get; set; }

    /// <summary>
    /// 第二页任务已完成
    /// </summary>
    public int secondPageMessionFinishedNum { get; set; }
    #endregion

    /// <summary>
    /// 从截屏功能返回
    /// </summary>
    private void OnScreenshotProcessFinished()
    {
        // The capture object is cleared, an asset cleanup is requested, and touches are allowed
        // again.
        mGameScreenshotCapture = null;
        mGameMainController.RequestCleanAssets();
        mIsScreenshotCapturing = false;
    }


    #region
    /// <summary>
    /// Adds Drag to the gestures the base class already accepts, so ProcessSceneDragAfterBase
    /// receives drags.
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        // 基类处理  滑屏处理
        base.InitSceneGestureTypes();
        // 添加默认场景支持的手势种类Drag
        mValidGestureTypes |= TallenorGestureType.Drag;
    }

    /// <summary>
    /// 获取编辑器场景优先触摸控制状态
    /// </summary>
    protected override bool AllowSceneTouch
    {
        get
        {
            // 如果正在截取屏幕图像，不允许触摸
            if (mIsScreenshotCapturing)
            {
                return false;
            }

            return base.AllowSceneTouch;
        }
    }

    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        // 是否已处理
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        // 判断播放流程状态
        if (mPlayStatus != PlayStatus.StateFlow)
        {
            return false;
        }



        // 如果支持拖拽主角，则拖拽
        if (IsDragToRotateCamera)
        {
            // The target yaw drops by ΔX × deltaTime × 8. A 50-pixel drag at 60 fps lowers it by
            // about 6.7°. The drag counts as handled even when rotation is disabled.
            mCameraRotateY -= pDragGesture.DeltaMove.x * Time.deltaTime * 8;
        }

        // 处理完毕
        return true;
    }
    /// <summary>
    /// Turned on when the cure list closes and on entering the finale or the Q shortcut.
    /// </summary>
    private bool IsDragToRotateCamera
    {
        get;
        set;
    }
    #endregion
    #region 预加载流程
    private IEnumerator SwitchToPrepareFlowMode()
    {
        // Finds XRayCollider0 to XRayCollider2. Random.Range with integer bounds returns 0, 1 or
        // 2.
        mXRayCheckColliderObjs = new GameObject[3];
        for (int i = 0; i < mXRayCheckColliderObjs.Length; i++)
        {
            string pColliderName = "XRayCollider" + i.ToString();
            mXRayCheckColliderObjs[i] = GameObject.Find(pColliderName);
        }
        int mXRayShieldIndex = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < 3; i++)
        {
            // Every collider and shield bone except the chosen one is hidden, so exactly one limb
            // is left for the X-ray to find.
            if (mXRayShieldIndex != i)
            {
                mXRayCheckColliderObjs[i].SetActive(false);
                mXRayShiledBoneObjs[i].SetActive(false);
            }
        }


        // After the dress flag is set, the content root is reset and the coroutine waits for the
        // scene transition to finish.
        mGameMainController.CopyDressStartPrepared = true;
        mContentRootTrans.localPosition = Vector3.zero;
        mContentRootTrans.localRotation = Quaternion.identity;
        mContentRootTrans.localScale = Vector3.one;
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        // 创建骨骼模型
        mSpliceBoneObj = GameObject.Instantiate(Resources.Load(spliceBoneResName[mXRayShieldIndex], typeof(GameObject))) as GameObject;
        GameObject tempParentObj = GameObject.Find("Center");
        mSpliceBoneObj.transform.parent = tempParentObj.transform;
        mSpliceBoneObj.transform.localScale = Vector3.one;
        mSpliceBoneObj.transform.localPosition = Vector3.zero;
        mSpliceBoneObj.SetActive(false);

        //获取绷带功能界面显示的提示按钮对象
        GetTipObjs();


        // PlayFlow starts only after the scene lock clears, and that is when buttons begin to
        // respond.
        while (SceneIsLocking)
        {
            yield return new WaitForEndOfFrame();
        }

        mPlayStatus = PlayStatus.PlayFlow;
    }

    private void PlayAnimFlowAudio(string pAudioResName, bool pIsLooped = false, bool pIsOnece = false, float pAudioVolum = 0.7f)
    {
        // When music is off, nothing plays. Otherwise the clip is loaded from Resources and played
        // on this object's AudioSource, which is added if missing, either as the assigned clip or
        // as a one-shot.
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }
        AudioSource avatarAudioSource = transform.GetComponent<AudioSource>();
        if (avatarAudioSource == null)
        {
            avatarAudioSource = gameObject.AddComponent<AudioSource>();
        }
        // 加载播放对应的声音流程
        AudioClip pTargetAudioClip = Resources.Load(pAudioResName, typeof(AudioClip)) as AudioClip;
        if (pTargetAudioClip == null)
        {
            return;
        }
        if (!pIsOnece)
        {
            avatarAudioSource.clip = pTargetAudioClip;
            avatarAudioSource.loop = pIsLooped;
            avatarAudioSource.Play();
        }
        else
        {
            avatarAudioSource.PlayOneShot(pTargetAudioClip);
        }

    }

    private void StopAnimFlowAudio()
    {
        if (mCharacterTrans == null)
        {
            return;
        }
        // Stop and pause act on the character's AudioSource, not on the one on this object used by
        // the play helpers.
        AudioSource avatarAudioSource = mCharacterTrans.GetComponent<AudioSource>();
        if (avatarAudioSource == null)
        {
            return;
        }
        if (avatarAudioSource.clip == null)
        {
            return;
        }
        avatarAudioSource.Stop();
        avatarAudioSource.loop = false;
        // The stopped clip is unloaded and the source's clip cleared, so a later pause call
        // returns early.
        Resources.UnloadAsset(avatarAudioSource.clip);
        avatarAudioSource.clip = null;
    }

    private void PauseAnimFlowAudio(bool pIsPause = true)
    {
        if (mCharacterTrans == null)
        {
            return;
        }
        AudioSource avatarAudioSource = mCharacterTrans.GetComponent<AudioSource>();
        if (avatarAudioSource == null)
        {
            return;
        }
        if (avatarAudioSource.clip == null)
        {
            return;
        }
        // Passing false resumes playback through Play.
        if (pIsPause)
        {
            avatarAudioSource.Pause();
        }
        else
        {
            avatarAudioSource.Play();
        }
    }
    #endregion

    /// <summary>
    /// 播放特效播放中添加的声音
    /// </summary>
    /// <param name="pTargetType">游戏声音</param>
    /// <param name="pIsLoop">是否循环</param>
    /// <param name="pIsOneShot">是否播放一次</param>	
    public void PlayEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsOneShot = false, float pVolume = 1f)
    {
        // When music is off, nothing plays at all. An AudioSource is added to this object on first
        // use.
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }

        AudioSource avatarAudioSource = transform.GetComponent<AudioSource>();
        if (avatarAudioSource == null)
        {
            avatarAudioSource = gameObject.AddComponent<AudioSource>();
        }

        // 根据PlaySound的字典查找
        if (!mHospitalAudioClipDatas.ContainsKey(pTargetType))
        {
            Debug.LogWarning("not exist");
            return;
        }
        //依据传入的类型播放相应的声音
        AudioClip tempClip = mHospitalAudioClipDatas[pTargetType];

        if (pIsOneShot)
        {
            // One-shots alternate. The first call goes through the Stooge's animation controller,
            // the second through this object's AudioSource, and so on.
            if (!mIsChangeAudioSouce)
            {
                mCharacterAnimationController.PlayTargetAudio(tempClip, false, false, 1f);
            }
            else
            {
                avatarAudioSource.PlayOneShot(tempClip);
            }

            mIsChangeAudioSouce = !mIsChangeAudioSouce;
        }
        else
        {
            // Non-one-shot playback replaces the clip on this object's source. The volume argument
            // is only applied on this path.
            avatarAudioSource.volume = pVolume;
            avatarAudioSource.loop = pIsLoop;
            avatarAudioSource.clip = tempClip;
            avatarAudioSource.Play();
        }
    }
    /// <summary>
    /// 停止播放声音
    /// </summary>
    public void StopEffectAudio()
    {
        // Returns early when music is off. Otherwise it stops this object's AudioSource, adding
        // one if it is missing.
        if (!mGameMainController.MusicIsOn)
        {
            return;
        }

        AudioSource avatarAudioSource = transform.GetComponent<AudioSource>();
        if (avatarAudioSource == null)
        {
            avatarAudioSource = gameObject.AddComponent<AudioSource>();
        }

        avatarAudioSource.Stop();
    }
    /// <summary>
    /// 获取播放声音的长度
    /// </summary>
    /// <returns>The effect audio length.</returns>
    /// <param name="pTargetType">P target type.</param>
    public float GetEffectAudioLength(GameAudioClipType pTargetType)
    {
        // 根据PlaySound的字典查找
        if (!mHospitalAudioClipDatas.ContainsKey(pTargetType))
        {
            Debug.LogWarning("not exist");
            return 0;
        }
        //依据传入的类型播放相应的声音
        AudioClip tempClip = mHospitalAudioClipDatas[pTargetType];
        if (tempClip == null)
        {
            return 0;
        }
        else
        {
            return tempClip.length;
        }
    }



    /// <summary>
    /// 绷带 胶布功能  开始骨骼 或游戏界面
    /// </summary>
    /// <param name="pIsStart">是否骨骼移入特殊功能区.</param>
    public void StartSpliceBoneProgress(bool pIsStart)
    {
        if (pIsStart)
        {
            // The bones start at 0.01 scale, are activated, and grow to full size over 0.5 s.
            mSpliceBoneObj.transform.localScale = Vector3.one * 0.01f;
            mSpliceBoneObj.SetActive(true);
            iTween.ScaleTo(mSpliceBoneObj, iTween.Hash("Scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            // The bones shrink back to 0.01, after which iTween calls HideSpliceBones on this
            // GameObject by name.
            iTween.ScaleTo(mSpliceBoneObj, iTween.Hash("Scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "HideSpliceBones", "oncompletetarget", gameObject));
        }
    }
    /// <summary>
    /// 处理完绷带 胶布功能的折线动画  隐藏操作骨骼
    /// </summary>
    private void HideSpliceBones()
    {
        // Reached only through the iTween oncomplete callback, so the method name must stay in
        // step with that string.
        mSpliceBoneObj.SetActive(false);
    }

    #region ---任务完成后的粒子效果处理---

    private ParticleSystem[] mSmallTaskCompleteEffectPars;
    public void PlayTaskCompleteParticleEffect(Vector3 pTargetPosition, bool pIsSmallTask = true)
    {
        //播放单个小任务的气球
        if (pIsSmallTask)
        {
            // The index advances before use and wraps at the pool length. With three systems,
            // successive calls use 1, 2, 0, 1 and so on.
            mSmallCurParticleIndex++;
            if (mSmallCurParticleIndex == mSmallTaskCompleteEffectPars.Length)
            {
                mSmallCurParticleIndex = 0;
            }

            mSmallTaskCompleteEffectPars[mSmallCurParticleIndex].transform.position = pTargetPosition;
            mSmallTaskCompleteEffectPars[mSmallCurParticleIndex].Play();
        }
        //播放任务全部完成的爆炸效果
        else
        {
            // The big pool follows the same advance-then-wrap order as the small pool.
            mCurBigParticlIndex++;
            if (mCurBigParticlIndex == mBigTaskCompleteEffectPars.Length)
            {
                mCurBigParticlIndex = 0;
            }

            mBigTaskCompleteEffectPars[mCurBigParticlIndex].transform.position = pTargetPosition;
            mBigTaskCompleteEffectPars[mCurBigParticlIndex].Play();
        }
    }
    private int mSmallCurParticleIndex = 0;
    private ParticleSystem[] mBigTaskCompleteEffectPars;
    private int mCurBigParticlIndex = 0;
    private ParticleSystem[] mSpliceBoneParticlePars;
    private int mCurSpliceParticleIndex = 0;


    public void PlaySpliceBoneCompleteParticle(Vector3 pTargetPosition)
    {
        // This pool uses the index first, then advances it, so three systems play in the order 0,
        // 1, 2, 0.
        mSpliceBoneParticlePars[mCurSpliceParticleIndex].transform.position = pTargetPosition;
        mSpliceBoneParticlePars[mCurSpliceParticleIndex].Play();
        mCurSpliceParticleIndex++;

        if (mCurSpliceParticleIndex == mSpliceBoneParticlePars.Length)
        {
            mCurSpliceParticleIndex = 0;
        }
    }

    #region
    //播放混合动画
    /// <summary>
    /// 播放动画播放队列
    /// </summary>
    /// <param name="pFirstType">动画小结.</param>
    /// <param name="pSecondType">动画小结.</param>
    public void PlayCurAnimationQueue(GameCharacterAnimType pFirstType, GameCharacterAnimType pSecondType)
    {
        // Plays the two animation types as a queue in random-list mode, looping flag on.
        mCharacterAnimationController.PlayCharacterAnimsQueue(pFirstType, pSecondType, true, AnimListPlayMode.RandomList);
    }

    //基础动画播放
    public void PlayCurAnimation(GameCharacterAnimType pFirstType, WrapMode pWrapMode)
    {
        // Plays a single animation at speed 1 with the given wrap mode.
        mCharacterAnimationController.PlayCharacterAnim(pFirstType, pWrapMode, 1f);
    }
    #endregion

    public void SetHospitalShieldActive(bool pIsActive)
    {
        //屏蔽按钮管理对象切换
        mShiledButtonsObj.SetActive(pIsActive);
        //显示隐藏checkCircle按钮
        SetCheckListButtonActive(!pIsActive);
    }

    public void SetCheckListButtonActive(bool pIsEnabled)
    {
        // Only the collider is toggled, so the check list stays visible but cannot be tapped.
        mCheckListObj.GetComponent<Collider>().enabled = pIsEnabled;
    }

    #endregion


}
