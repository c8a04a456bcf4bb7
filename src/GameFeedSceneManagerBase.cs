/*
 * Abstract base for a feeding scene. Init loads the scene level. InitUI hooks up the buttons,
 * builds the two-page category grid, binds the power and feeling sliders to the shared strength
 * controller and lays out the drop slots for strength pops. InitContent fits the character with a
 * camera viewer, a walk controller and a CharacterController, and the matching Clean overrides
 * undo this. While playing, a drag that starts on the idle character begins a stroke, drag updates
 * collect hovered pops, and AddCategoryStrength spawns pop effects whose OnAddStrengthEvent raises
 * power and feeling. mCurrentInteractType, set through UpdateInteractionType, decides when
 * prompts, stroking and idle-animation restores may happen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public abstract class GameFeedSceneManagerBase : GameSceneManagerBase
{
    /// <summary>
    /// Interaction states kept in mCurrentInteractType. This class only ever sets None itself, and
    /// only compares against Idle and Stroke.
    /// </summary>
    public enum FeedInteractType
    {
        None,
        Walk,
        Idle,
        Stroke,
        Kiss,
        Heart,
        Whistle,
        Balloon,
        Nozzle,
        Toyball,
        Fly,
        Radio,
        Trumpet,
        Headset,
        Book,
        Dummy,
        Draw,
        Mirror,
        mCamera,
        OpenGift,
        EatFood,
        Sleep,
        LeaveScene,
        EnterScene,
    }
    public enum FeedTouchObject
    {
        None,
        Ground,
        StrengthPop,
        GroundTrinket,
        Balloon,
        Nozzle,
        Character,
    }

    /// <summary>
    /// PlayStart assigns Play and PlayEnd assigns None; nothing here sets Fly or Nozzle.
    /// AllowUITouch and ProcessBackEvent read this value.
    /// </summary>
    protected enum PlayStatus
    {
        None,
        Play,
        Fly,
        Nozzle
    }

    protected GameFoodController mFoodController;

    protected GameData mData;
    protected GameStrengthController mStrengthController;

    /// <summary>
    /// When false, collectAllFeedPop returns at once, so hovering a pop no longer triggers its
    /// hover handling. It is only read in this class.
    /// </summary>
    protected bool mCanSwapStrength = true;

    protected GameWalkController mWalkController;

    protected Camera mUICamera;

    /// <summary>
    /// InitUI loads the device-matched variant of this atlas and gives it only to UI sprites that
    /// have no atlas assigned.
    /// </summary>
    private string mNeedMatchedUIAtlasResourceName = "uiatlas_pony_feed";
    private UIAtlas mNeedMatchedUIAtlas;

    protected PlayStatus mPlayStatus;
    protected UIPanel mUiCategoryPanel;

    /// <summary>
    /// Read from the character when MainController is set. Interaction animations disable it, and
    /// it is re-enabled with SwitchAnimation(true) to return to idle poses.
    /// </summary>
    protected RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    protected GameFeedCameraViewer mFeedCameraViewer;

    /// <summary>
    /// Level loaded non-additively by Init; Clean loads emptySceneLevelName in its place.
    /// </summary>
    public string sceneLevelName;

    /// <summary>
    /// Chooses which categories fill the category grid and which category the idle prompt asks the
    /// strength controller for.
    /// </summary>
    public GameFeedMainCategory feedMainCategory;

    /// <summary>
    /// Floating "+N" marker that ShowAddStrengthStar adds to a slider; if it is null, no marker is
    /// shown.
    /// </summary>
    public GameObject addingStrengthStarPrefab;

    public GameFeedPopData feedPopData;
    public FeedPopEffectType popType;

    /// <summary>
    /// Pop effect spawned under the UIPanel_FeedStrengthPop panel; its UITexture is drawn with
    /// uiPopEffectTexture at 1.2 times the texture's pixel size.
    /// </summary>
    public GameObject uiStrengthPopPrefab;
    public Texture uiPopEffectTexture;

    public GameObject strokeHeartParticleSystemPrefab;
    public GameObject strokeFingerParticleSystemprefab;

    private RenreRia.DressOrganization.TallenorDressController mDressController;
    protected RenreRia.GlobalCommon.TallenorSceneObjectShadow mRoleShadow;
    private WindowAutoYaw mCharacterAutoYaw;
    /// <summary>
    /// Shadow scale saved by InitContent and written back by CleanContent.
    /// </summary>
    private Vector3 mShadowScale;

    public GameObject uiCategoryButtonObjectPrefab;
    protected GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;

    public GameObject feedBubblePromptPrefab;
    protected GameFeedPrompt mGameFeedPrompt;

    public GameObject fullStrengthEffectPrefab;
    protected Transform mfullStrengthEffectTrans;

    /// <summary>
    /// Created in Init. CleanContent destroys the objects in reverse order, then clears the list
    /// and sets it to null, so Init must run again before the list is used.
    /// </summary>
    protected List<GameObject> mNeedCleanGameobject;
    public GameObject unlockEffectObjectPrefab;

    //Power and Feeling Changed
    private FeedInteractType mCurrentInteractType;
    /// <summary>
    /// Local camera pose saved by RecordInitSceneInfos and restored by ResumeInitSceneInfos.
    /// </summary>
    private Vector3 mMainCameraOriginPos;
    private Quaternion mMainCameraOriginRotation;

    private UIProgressBar mPowerProgress;
    private UIProgressBar mFeelingProgress;
    private UILabel mPowerValue;
    private UILabel mFeelingValue;

    protected Transform mPowerSliderLightEffect;
    protected Transform mFeelingSliderLightEffect;

    /// <summary>
    /// Stays true for the span of an interaction that spawns pops; once it turns false, each
    /// running AddCategoryStrengthStatus loop exits at its next check.
    /// </summary>
    protected bool mBeginInteractAddStrength;
    /// <summary>
    /// While false, pop spawning waits frame by frame; OnFeedStrokeEvent turns it on and off with
    /// StartStroking and EndStroking.
    /// </summary>
    protected bool mInteractingAddStrength;

    /// <summary>
    /// Feed count added to a category after a successful reward ad in the category checks.
    /// </summary>
    protected int mAdAddFeedCount = 1;

    protected Transform mUIPowerSliderTrans;
    protected Transform mUIFeelingSliderTrans;

    protected GameObject mUiPromptPanel;
    protected CapsuleCollider mCharacterCollider;
    protected Transform mFeedSceneRootTrans;

    protected CharacterController mCharacterController;

    protected GameObject mFlyTipsObject;

    /// <summary>
    /// The first this-many categories that are added go to page 1 and the rest to page 2; with 4,
    /// the fifth category is the first on page 2.
    /// </summary>
    public int mMaxItemNumInPanel = 4;

    //Page1 and Page2 in Panel
    protected UIGrid mPage1Grid;
    protected UIGrid mPage2Grid;
    private RenreRia.GlobalCommon.TallenorUITransitionPlayer mUiFeedCategoryTransition;

    //Stroke Things
    protected GameFeedStrokeController mStrokeController;

    protected GameObject mStrokeArea;

    public GameObject hitGroundTipsPrefab;
    private GameObject mHitGroundTips;

    protected GameObject mDragTriggerTips;
    protected float mGerStrengthTime = 1.2f;
    /// <summary>
    /// Exit flag for the ShowDragTriggerTips loop. A press clears it; a release, a broken drag or
    /// the end of a drag sets it.
    /// </summary>
    bool mShouldStopDragTriggerTips = false;

    /// <summary>
    /// Number of drop slots along the bottom of the UI. Pops take the slots in turn and wrap
    /// around.
    /// </summary>
    public int strengthPopTargetCount = 5;
    /// <summary>
    /// Keyed by slot index 0 to strengthPopTargetCount-1. Each entry holds the slot's UI world
    /// position and the pop currently occupying it, or null.
    /// </summary>
    private Dictionary<int, StrengthPopTargetData> mStrengthPopTargetDatas;
    /// <summary>
    /// Slot for the next spawned pop; advanced modulo the slot count.
    /// </summary>
    private int mNextPopTargetIndex;
    protected Transform mMapButtonTransform;

    #region Property

    public override RenreRia.SceneManagement.ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
            // Once the base has stored the controller, the idle animation player is read from
            // mCharacterTrans, so mCharacterTrans must already be set by then.
            if (mGameMainController != null)
            {
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

    /// <summary>
    /// Set true in Init. While true, pressing a category button shows the animated drag tip.
    /// </summary>
    protected bool mShowTipAnim = false;
    /// <summary>
    /// Seconds of uninterrupted idling counted by CheckShowFeedPrompt. It resets while the
    /// character walks, while prompts are disallowed, and each time it passes 8 s.
    /// </summary>
    private float mCharacterIdleTime = 0;
    #endregion

    #region Abstract Method

    /// <summary>
    /// Subclass hook deciding whether an interaction of the given type may run.
    /// </summary>
    protected abstract bool AllowExecutiveAction(FeedInteractType pType);

    /// <summary>
    /// Subclass hook that starts the interaction for a category. This class calls it with Stroke
    /// when a drag starts on the character in Idle.
    /// </summary>
    protected abstract void StartFeedInteraction(GameFeedCategory pCategory, bool pFromDrag = false);
    #endregion

    #region Init and Clean

    protected override void Init()
    {
        base.Init();

        // Created before anything else so that CleanContent has a list to destroy dynamic objects
        // from.
        mNeedCleanGameobject = new List<GameObject>();

        mData = GameData.SharedData;
        mDressController = RenreRia.DressOrganization.TallenorDressController.SharedController;
        mStrengthController = GameStrengthController.SharedController;

        mFoodController = GameFoodController.SharedController;
        mShowTipAnim = true;

        // Non-additive load, so objects from the current level are replaced by the feed level's
        // objects; Clean reverses this by loading the empty level.
        Application.LoadLevel(sceneLevelName);
    }

    protected override void Clean()
    {
        // The empty level is loaded before base cleanup, which unloads the feed level's objects.
        Application.LoadLevel(emptySceneLevelName);

        base.Clean();
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // ORs UI and Content into the flags set by the base, leaving any base flags in place.
        mOwnedSceneElementTypes |= RenreRia.SceneManagement.TallenorSceneManagerBase.SceneElementType.UI | RenreRia.SceneManagement.TallenorSceneManagerBase.SceneElementType.Content;
    }

    protected override void InitUI()
    {
        base.InitUI();

        // The UI camera is taken from the scene UI root. It later converts pop slot screen
        // positions and projects pops next to the character.
        mUICamera = mMainController.SceneUIRootTrans.GetComponent<Camera>();
        mNeedMatchedUIAtlas = RenreRia.GlobalCommon.TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(mNeedMatchedUIAtlasResourceName);
        // The true argument includes inactive children, so hidden sprites also get the device
        // atlas. Sprites that already have an atlas keep it.
        UISprite[] needSwapMatchedDeviceSprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if (needSwapMatchedDeviceSprites != null && needSwapMatchedDeviceSprites.Length > 0)
        {
            foreach (UISprite needSwapMatchedSprite in needSwapMatchedDeviceSprites)
            {
                if (needSwapMatchedSprite.atlas == null)
                {
                    needSwapMatchedSprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }

        // No includeInactive argument, so only buttons that are active now get click and press
        // handlers; CleanUI unsubscribes using the same query.
        GameUISpriteIDButton[] buttons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton spriteBtn in buttons)
        {
            spriteBtn.onWidgetClicked += OnSpriteButtonClicked;
            spriteBtn.onWidgetPressed += OnSpriteButtonPressed;
            if (spriteBtn.buttonId == GameButtonId.Common_Map)
            {
                mMapButtonTransform = spriteBtn.transform;
            }
        }

        // GameObject.Find only returns active objects, so FlyTips and DragTriggerTips must be
        // active in the loaded level. They are hidden straight away and shown again only when
        // needed.
        mFlyTipsObject = GameObject.Find("FlyTips");
        mFlyTipsObject.SetActive(false);

        mDragTriggerTips = GameObject.Find("DragTriggerTips");
        mDragTriggerTips.SetActive(false);

        mFeedSceneRootTrans = GameObject.FindGameObjectWithTag("Feed_Scene_Root").transform;

        mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");

        GameObject feedCategoryGameObj = GameObject.FindWithTag("UIPanel_FeedCategory");
        mUiCategoryPanel = feedCategoryGameObj.GetComponent<UIPanel>();
        InitUiCategoryButtons(mUiCategoryPanel);

        GameObject UIPoserPanel = GameObject.FindWithTag("Feed_PowerSlider");
        // The power slider is optional. Without the tag, the progress, label and light-effect
        // fields stay null, and the change handler skips them.
        if (UIPoserPanel != null)
        {
            mUIPowerSliderTrans = UIPoserPanel.transform;
            mPowerProgress = UIPoserPanel.GetComponent<UIProgressBar>();
            mPowerValue = UIPoserPanel.GetComponentInChildren<UILabel>();
            mPowerSliderLightEffect = mUIPowerSliderTrans.FindChild("LightEffect");
        }
        // Subscribed even when the slider is missing; OnCharacterPowerChanged null-checks each
        // widget.
        EventDelegate.Add(mStrengthController.onPowerChanged, OnCharacterPowerChanged);

        GameObject UIFeelingSliderPanel = GameObject.FindWithTag("Feed_FeelingSlider");
        // The feeling slider is optional in the same way as the power slider.
        if (UIFeelingSliderPanel != null)
        {
            mUIFeelingSliderTrans = UIFeelingSliderPanel.transform;
            mFeelingProgress = UIFeelingSliderPanel.GetComponent<UIProgressBar>();
            mFeelingValue = UIFeelingSliderPanel.GetComponentInChildren<UILabel>();
            mFeelingSliderLightEffect = mUIFeelingSliderTrans.FindChild("LightEffect");
        }
        EventDelegate.Add(mStrengthController.onFeelingChanged, OnCharacterFeelingChanged);
        
        // The transition player is searched from the category panel upward. Its appear and
        // disappear callbacks go to the virtual hooks further down.
        mUiFeedCategoryTransition = RenreRia.GlobalCommon.TallenorGlobalDefs.FindInParents<RenreRia.GlobalCommon.TallenorUITransitionPlayer>(mUiCategoryPanel.gameObject);
        mUiFeedCategoryTransition.onUIAppeared += OnFeedCategoryPanelAppeared;
        mUiFeedCategoryTransition.onUIDisappeared += OnFeedCategoryPanelDisappeared;

        mStrengthPopTargetDatas = new Dictionary<int, StrengthPopTargetData>();
        for (int i = 0; i < strengthPopTargetCount; i++)
        {
            Debug.LogWarning((float)(i+1)/(float)(strengthPopTargetCount+1));
            // Slots are spread evenly inside the band from 15% to 80% of screen width, with the
            // band ends left unused. With 5 slots the factor for slot i is (i+1)/6, so on a
            // 1000-pixel-wide screen slot 0 sits at 150+650/6 ≈ 258 px and slot 4 at 150+650·5/6 ≈
            // 692 px, at 10% of the height.
            float screenX = Mathf.Lerp(Screen.width * 0.15f, Screen.width * 0.8f, (float)(i + 1) / (float)(strengthPopTargetCount +1));
            Vector3 screenPos = new Vector3(screenX, Screen.height * 0.1f, 0);
            Vector3 worldPos = mUICamera.ScreenToWorldPoint(screenPos);
            // A slot starts out empty, with a null transform.
            StrengthPopTargetData popTargetData = new StrengthPopTargetData(i, worldPos, null);
            mStrengthPopTargetDatas.Add(i, popTargetData);
        }

        // The category panel appears as soon as the UI is ready.
        ShowFeedCategoryPanel();

        // Refreshes the remaining counts when the reward controller signals; CleanUI removes this
        // handler.
        TallenorAdRewardController.SharedController.RefreshRvEvent+=RefreshRV;
    }

    protected override void CleanUI()
    {
        // The root may already be gone; button handlers are only removed when it still exists.
        if (mUiRootTrans != null)
        {
            GameUISpriteIDButton[] buttons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton spriteBtn in buttons)
            {
                spriteBtn.onWidgetClicked -= OnSpriteButtonClicked;
                spriteBtn.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }
        // These removals, and the reward handler removal, mirror the unconditional subscriptions
        // in InitUI.
        EventDelegate.Remove(mStrengthController.onPowerChanged, OnCharacterPowerChanged);
        EventDelegate.Remove(mStrengthController.onFeelingChanged, OnCharacterFeelingChanged);
        TallenorAdRewardController.SharedController.RefreshRvEvent-=RefreshRV;
        base.CleanUI();
    }

    protected override void InitContent()
    {
        base.InitContent();

        // Starts in None, so nothing that needs Idle (drag-to-stroke, prompts) applies until a
        // subclass sets Idle.
        UpdateInteractionType(FeedInteractType.None);

        // An existing viewer is reused as it is. Focus and offset are only set on a newly added
        // viewer.
        mFeedCameraViewer = mMainCamera.gameObject.GetComponent<GameFeedCameraViewer>();
        if (mFeedCameraViewer == null)
        {
            mFeedCameraViewer = mMainCamera.gameObject.AddComponent<GameFeedCameraViewer>();
            mFeedCameraViewer.focusTrans = mCharacterRootTrans;
            mFeedCameraViewer.offset = new Vector3(0, 0.8f, 0);
        }

        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        if(mCharacterRootTrans != null)
        {
            mCharacterRootTrans.localPosition = Vector3.zero;
            // Resets the character to the root origin, turned 40 degrees about Y, at unit scale.
            mCharacterRootTrans.localEulerAngles = new Vector3(0,40,0);
            mCharacterRootTrans.localScale = Vector3.one;
        }

        mDressController.UpdateStyleItems(true, true, true);
        mDressController.StopCharacterIdleAnimation(false);

        // Auto-yaw stays off during the feed scene and is turned back on in CleanContent.
        mCharacterAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
        if (mCharacterAutoYaw != null) mCharacterAutoYaw.enabled = false;

        // Power does not drop by itself while feeding; CleanContent turns this back on.
        mStrengthController.AllowAutoReducePower = false;

        // StrokeArea must be active to be found. It is hidden here and handed to the stroke
        // controller during a stroke.
        mStrokeArea = GameObject.Find("StrokeArea");
        mStrokeArea.SetActive(false);

        // The shadow is hidden for the visit and its scale saved, so CleanContent can show it
        // again at the same size.
        mRoleShadow = FindObjectOfType<RenreRia.GlobalCommon.TallenorSceneObjectShadow>();
        if (mRoleShadow != null)
        {
            mRoleShadow.gameObject.SetActive(false);
            mShadowScale = mRoleShadow.transform.localScale;
        }

        // A walk controller is added only if the root has none. It is then given the walk and run
        // animations from shared data.
        mWalkController = mCharacterRootTrans.GetComponent<GameWalkController>();
        if (mWalkController == null)
        {
            mWalkController = mCharacterRootTrans.gameObject.AddComponent<GameWalkController>();
            mWalkController.animData = new GameCharacterWalkAnimData(mData.animCharacterWalk, mData.animCharacterRun);
        }

        // The capsule collider is disabled and a CharacterController takes its place. The
        // CharacterController is itself a collider on the root, so the drag raycast that starts a
        // stroke hits the root object.
        mCharacterCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
        if (mCharacterCollider != null)
            mCharacterCollider.enabled = false;

        mCharacterController = mCharacterRootTrans.gameObject.AddComponent<CharacterController>();
        // Centre 1 and height 1.8 make the capsule span from 0.1 to 1.9 above the root, with a 0.4
        // radius and no step climbing.
        mCharacterController.center = new Vector3(0f, 1f, 0f);
        mCharacterController.height = 1.8f;
        mCharacterController.stepOffset = 0f;
        mCharacterController.radius = 0.4f;

        // Loads the feed pose animation set into the idle player and enables it.
        UpdateIdleAnimation();
    }

    protected override void CleanContent()
    {
        // Removes the CharacterController added in InitContent, so the next InitContent can add a
        // new one.
        if (mCharacterController != null)
        {
            Destroy(mCharacterController);
            mCharacterController = null;
        }

        // Re-enables the capsule collider that InitContent turned off.
        if (mCharacterCollider != null)
            mCharacterCollider.enabled = true;

        if (mWalkController != null)
        {
            Destroy(mWalkController);
            mWalkController = null;
        }

        if (mFeedCameraViewer != null)
        {
            Destroy(mFeedCameraViewer);
            mFeedCameraViewer = null;
        }

        // The shadow is shown again at the scale saved in InitContent.
        if (mRoleShadow != null)
        {
            mRoleShadow.gameObject.SetActive(true);
            mRoleShadow.transform.localScale = mShadowScale;
        }

        // Restores automatic power reduction, which InitContent turned off.
        mStrengthController.AllowAutoReducePower = true;

        mDressController.StopCharacterIdleAnimation(true);

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }


        if (mCharacterAutoYaw != null) mCharacterAutoYaw.enabled = true;

        if(mNeedCleanGameobject != null)
        {
            // Reverse iteration with DestroyImmediate; null entries (objects already destroyed)
            // are skipped.
            for (int i = mNeedCleanGameobject.Count - 1; i >= 0; i--)
            {
                if (mNeedCleanGameobject[i] != null) DestroyImmediate(mNeedCleanGameobject[i]);
            }
            mNeedCleanGameobject.Clear();
            mNeedCleanGameobject = null;
        }

        // Removes any ground marker still showing and drops back to None, so no idle checks run
        // after cleanup.
        HideHitGroundTips();
        UpdateInteractionType(FeedInteractType.None);

        base.CleanContent();
        // The visit's strength state is reset only after the base content cleanup has run.
        mStrengthController.ClearPowerAndFeedling();
    }

    protected override void RecordInitSceneInfos()
    {
        base.RecordInitSceneInfos();

        // Recorded after the base so the feed camera's starting local pose can be restored on
        // resume.
        mMainCameraOriginPos = mMainCamera.transform.localPosition;
        mMainCameraOriginRotation = mMainCamera.transform.localRotation;
    }

    protected override void ResumeInitSceneInfos()
    {
        if (mMainCamera != null)
        {
            // Restores the pose saved by RecordInitSceneInfos and resets the scale before the base
            // resumes.
            mMainCamera.transform.localPosition = mMainCameraOriginPos;
            mMainCamera.transform.localRotation = mMainCameraOriginRotation;
            mMainCamera.transform.localScale = Vector3.one;
        }

        base.ResumeInitSceneInfos();
    }

    #endregion

    #region Control Sound Status

    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);
    }

    #endregion

    #region Play Status

    protected override void PlayStart()
    {
        base.PlayStart();

        mPlayStatus = PlayStatus.Play;

        // The prompt loop runs until PlayEnd stops all coroutines.
        StartCoroutine(CheckShowFeedPrompt());
    }

    protected override void PlayEnd()
    {
        // Stops every coroutine on this component, including the prompt loop, pop spawning, marker
        // animations and any stroke sequence. The camera's iTween motion is stopped too.
        StopAllCoroutines();
        iTween.Stop(mMainCamera.gameObject);
        mPlayStatus = PlayStatus.None;

        base.PlayEnd();
    }

    protected override void PlayUpdate()
    {
        base.PlayUpdate();
        if (Input.GetKeyDown(KeyCode.Q))
        {
            mStrengthController.AddStrengthValue(10, 10);
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            mStrengthController.AddStrengthValue(-10, -10);
        }
    }

    public override bool ProcessBackEvent()
    {
        // Back is consumed when the base handles it, or at any time outside Play. It falls through
        // (false) only during Play when the base declines.
        if (base.ProcessBackEvent()) return true;

        if (mPlayStatus != PlayStatus.Play) return true;
        return false;
    }
    #endregion

    #region Process UI Event
    protected override bool IsSceneReadyForInitialization
    {
        get
        {
            // The scene is not ready for initialization until all basic dress parts are prepared.
            if (!mDressController.AllBasicDressPrepareIsReady) return false;
            return base.IsSceneReadyForInitialization;
        }
    }

    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool handled = true;
        switch ((GameButtonId)pButton.ButtonId)
        {
            // Only the race button is handled here; every other id is passed to the base.
            case GameButtonId.Scene_Race:
                this.EnterGameScene(GameSceneId.Race);
                break;
            default:
                handled = false;
                break;
        }

        if (!handled) handled = base.ProcessButtonClick(pButton);

        return handled;
    }

    protected override bool AllowUITouch
    {
        get
        {
            // UI touch is blocked before PlayStart and after PlayEnd, while the status is None.
            if (mPlayStatus == PlayStatus.None) return false;
            return base.AllowUITouch;
        }
    }
    #endregion

    #region Process Scene Drag
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture)) return true;

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // A drag starts a stroke only from Idle, and only when the raycast from the drag
                // point (within the main camera's far plane and culling mask) hits the character
                // root's own collider.
                if (CurrentIsInteractionType(FeedInteractType.Idle))
                {
                    Ray tempRay = mMainCamera.ScreenPointToRay(pDragGesture.Position);
                    RaycastHit hitInfo;
                    if (Physics.Raycast(tempRay, out hitInfo, mMainCamera.farClipPlane, mMainCamera.cullingMask) && hitInfo.collider.gameObject == mCharacterRootTrans.gameObject)
                    {
                        StartFeedInteraction(GameFeedCategory.Stroke, false);
                        return true;
                    }
                }
                break;
            case ContinuousGesturePhase.Updated:
                // Each drag update checks whether the pointer hovers a strength pop.
                collectAllFeedPop();
                break;
            case ContinuousGesturePhase.Ended:
                // Ending a drag while stroking only asks the stroke controller to stop; otherwise
                // the drag is reported to the main controller's gesture prompt.
                if (CurrentIsInteractionType(FeedInteractType.Stroke) && mStrokeController != null)
                {
                    mStrokeController.ShouldStopStrokeMode = true;
                    return true;
                }
                mGameMainController.GesturePromptGestureUsed(this.SceneId, RenreRia.SceneManagement.TallenorGestureType.Drag);
                break;
        }

        // During a stroke, started and updated drags that were not consumed above are forwarded to
        // the stroke controller.
        if (CurrentIsInteractionType(FeedInteractType.Stroke) && mStrokeController != null)
        {
            if (mStrokeController.OnProcessSceneDragStroke(pDragGesture)) return true;
        }
        return false;
    }

    protected virtual bool AllowShowPrompt
    {
        get
        {
            // Prompts are allowed only in Idle; subclasses may override this.
            if (!CurrentIsInteractionType(FeedInteractType.Idle)) return false;
            return true;
        }
    }

    protected virtual bool AllowClickPrompt
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region Feed Ui Categorys

    private void InitUiCategoryButtons(UIPanel pUIPanel)
    {
        UIGrid[] items = pUIPanel.GetComponentsInChildren<UIGrid>();
        // Exactly two grids are required. Otherwise the method returns before any button is built,
        // and both page grids stay unset.
        if (items == null || items.Length != 2)
        {
            return;
        }
        foreach (var item in items)
        {
            GameUIDressCategoryFrameSpriteButton[] oldItems = item.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
            foreach (GameUIDressCategoryFrameSpriteButton oldItem in oldItems)
            {
                // Buttons are deactivated before Destroy because Destroy only takes effect at the
                // end of the frame; otherwise the grid could still lay them out.
                oldItem.gameObject.SetActive(false);
                Destroy(oldItem.gameObject);
            }
            // Grids are matched by a case-insensitive "page1" or "page2" in their names.
            string gridName = item.name.ToLower();
            if(gridName.Contains("page1"))
            {
                mPage1Grid = item;
            }
            else if(gridName.Contains("page2"))
            {
                mPage2Grid = item;
            }
        }

        bool isMusicOn = mMainController.MusicIsOn;

        int addedCount = 0;
        // Categories are added in the data's step order for feedMainCategory, so that order sets
        // the button order across both pages.
        List<GameFeedCategory> tempFeedCategorys = mData.FeedStepOrderCategorys(feedMainCategory);
        foreach (GameFeedCategory category in tempFeedCategorys)
        {
            GameFeedDragFrameButtonData categoryData = mData.FeedUICategoryData(category);
            UIGrid tempGrid = addedCount < mMaxItemNumInPanel ? mPage1Grid : mPage2Grid;
            GameObject newItem = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(tempGrid.gameObject, uiCategoryButtonObjectPrefab);
            // A failed instantiation is skipped without counting, so the next category still goes
            // to the same page.
            if (newItem == null) continue;

            addedCount++;

            GameFeedDragFrameButton itemButton = newItem.GetComponent<GameFeedDragFrameButton>();
            itemButton.ItemData = mData.FeedUICategoryData(category);
            itemButton.name = itemButton.ItemData.Name;

            // The count badge appears only for categories whose count style is HasShowCount; the
            // remaining count is loaded from data.
            itemButton.ShowRemainingCount = (categoryData.FeedCountShowType == FeedCountStyleType.HasShowCount) ? true : false;
            itemButton.AllowGetFree = categoryData.AllowGetfree;
            itemButton.RemainingCount = mData.FeedRemainingCount(category);

            UIEventListener.Get(itemButton.gameObject).onPress += OnPressItem;
            UIEventListener.Get(itemButton.gameObject).onDragStart += OnDragItemStart;
            UIEventListener.Get(itemButton.gameObject).onDrag += OnDragItemUpdate;
            // Press, drag start and drag are added with +=, but drag end is assigned, which
            // replaces any earlier drag-end handler on the listener.
            UIEventListener.Get(itemButton.gameObject).onDragEnd = OnDragItemEnd;
            UIPlaySound tempPlaySound = itemButton.GetComponent<UIPlaySound>();
            if(tempPlaySound != null)
            {
                // The button's click sound follows the music setting at build time.
                tempPlaySound.enabled = isMusicOn;
            }
        }
        // Both grids lay out their new children on their next update.
        mPage1Grid.repositionNow = true;
        mPage2Grid.repositionNow = true;
    }
    #endregion

    #region External Interaction Control
    /**
     * include strength and feeling 
     */
    protected void AddCategoryStrength(GameFeedCategory pCategory, float pTotalTime)
    {
        // Nothing happens when the category has no strength data. The power and feeling pop
        // coroutines each start only if the data's value is positive and the slider exists. The
        // pop totals come from the switches below, not from those values.
        GameInteractionAddStrengthData tempStrengthData = mData.GetInteractionAddStrengthData(pCategory);
        if (tempStrengthData != null)
        {
            if (tempStrengthData.addPowerValue > 0 && mUIPowerSliderTrans != null)
            {
                int tempStatus = GameMainController.SharedController.GameGetPonyStatusValue;
                int tempTotalValue = 0;
                // Total power shown in pops depends on the status value: 0 gives 35, 1 gives 25, 2
                // gives 20, and any other value gives 18.
                switch (tempStatus)
                {
                    case 0:
                        tempTotalValue = 35;
                        break;
                    case 1:
                        tempTotalValue = 25;
                        break;
                    case 2:
                        tempTotalValue = 20;
                        break;
                    default:
                        tempTotalValue = 18;
                        break;
                }
                StartCoroutine(AddCategoryStrengthStatus(mUIPowerSliderTrans, pTotalTime, tempTotalValue));
            }

            if (tempStrengthData.addFeelingValue > 0 && mUIFeelingSliderTrans != null)
            {
                int tempStatus = GameMainController.SharedController.GameGetPonyPartyGiftNum;
                int tempTotalValue = 0;
                // Total feeling shown in pops is 20 when the gift number is 0 and 18 otherwise.
                switch (tempStatus)
                {
                    case 0:
                        tempTotalValue = 20;
                        break;
                    default:
                        tempTotalValue = 18;
                        break;
                }
                StartCoroutine(AddCategoryStrengthStatus(mUIFeelingSliderTrans, pTotalTime, tempTotalValue));
            }
        }
    }

    private IEnumerator AddCategoryStrengthStatus(Transform pDisappearTrans, float pTotalTime, int pTotalValue)
    {
        if (pTotalTime <= 0) yield break;
        if (pTotalValue <= 0) yield break;

        // The first 20% of the time is a delay. The rest is split so that each pop worth about 3
        // gets one interval. With pTotalTime 5 and total 35, the wait is 1 s and the interval
        // 4/(35/3) ≈ 0.34 s.
        float passedTime = pTotalTime * 0.2f;
        yield return new WaitForSeconds(passedTime);

        int hasPopedValue = 0;
        float waitTimeForPerStrengthPop = (pTotalTime - passedTime) / (pTotalValue / 3.0f);
        while (hasPopedValue < pTotalValue)
        {
            // Stops when the interaction ends, and waits frame by frame while it is paused, so
            // pops appear only while the user is actively stroking.
            if (!mBeginInteractAddStrength) yield break;
            while (!mInteractingAddStrength)
            {
                if (!mBeginInteractAddStrength) yield break;
                yield return new WaitForEndOfFrame();
            }

            // Random.Range with int arguments excludes the maximum, so a pop is worth 6 to 8,
            // capped at what is left. For example, 35 could pop as 7, 8, 6, 7, 7.
            int popValue = Mathf.Min(Random.Range(6, 9), (pTotalValue - hasPopedValue));
            
            GameObject uiPopParentPanel = GameObject.FindGameObjectWithTag("UIPanel_FeedStrengthPop");
            GameObject popObject = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(uiPopParentPanel, null, uiStrengthPopPrefab);
            if(popObject != null)
            {
                AudioSource audioSource = popObject.GetComponent<AudioSource>();
                if(audioSource != null)
                {
                    audioSource.enabled = GameMainController.SharedController.MusicIsOn;
                }
                UITexture uiPopTexture = popObject.GetComponentInChildren<UITexture>();
                if (uiPopTexture != null)
                {
                    uiPopTexture.mainTexture = uiPopEffectTexture;
                    uiPopTexture.width = (int)(uiPopEffectTexture.width * 1.2f);
                    uiPopTexture.height = (int)(uiPopEffectTexture.height * 1.2f);
                }
                // The point 1 unit above the character is projected from the main camera into UI
                // space, and its z is set to 0.
                Vector3 pos = NGUIMath.WorldToLocalPoint(mCharacterRootTrans.position + new Vector3(0, 1, 0), mMainCamera, mUICamera, null);
                popObject.transform.position = new Vector3(pos.x, pos.y, 0);
                StrengthPopTargetData targetData = mStrengthPopTargetDatas[mNextPopTargetIndex];
                // If this slot already holds a pop, that pop is told to disappear before the new
                // one takes the slot.
                if (targetData.trans != null)
                {
                    GameFeedPopEffect popEffect = targetData.trans.GetComponent<GameFeedPopEffect>();
                    if (popEffect != null)
                    {
                        popEffect.StartDisappear();
                    }
                    targetData.trans = null;
                }
                targetData.trans = popObject.transform;
                // The updated entry is written back into the dictionary, which keeps the change
                // whether StrengthPopTargetData is a struct or a class.
                mStrengthPopTargetDatas[mNextPopTargetIndex] = targetData;
                mNextPopTargetIndex = (mNextPopTargetIndex + 1) % mStrengthPopTargetDatas.Count;

                GameFeedPopEffect feedPopEffect = popObject.GetComponent<GameFeedPopEffect>();
                feedPopEffect.popData = feedPopData;
                feedPopEffect.popType = popType;
                feedPopEffect.popValue = popValue;
                feedPopEffect.uiPopTargetTrans = pDisappearTrans;
                feedPopEffect.dropTargetPos = targetData.pos;
                // The pop is given its data, value, slider target and drop slot. Its add event
                // feeds OnAddStrength.
                feedPopEffect.OnAddStrengthEvent += OnAddStrength;
            }
            hasPopedValue += popValue;
            // Exits without a final wait once the total has been spawned.
            if (hasPopedValue >= pTotalValue) yield break;
            yield return new WaitForSeconds(waitTimeForPerStrengthPop);
        }
    }

    private void collectAllFeedPop()
    {
        if (!mCanSwapStrength)
        {
            return;
        }
        if (UICamera.hoveredObject == null)
        {
            return;
        }
        // The pop component is looked for on the hovered object's parent, so the hovered collider
        // must sit directly under the pop's root.
        GameFeedPopEffect feedPopEffect = UICamera.hoveredObject.transform.parent.GetComponent<GameFeedPopEffect>();
        if (feedPopEffect != null)
        {
            feedPopEffect.OnHoverItem(true);
        }
    }

    private void OnAddStrength(int pPowerValue, int pFeelingValue)
    {
        Debug.Log(string.Format("[Add Strength Value] Power : {0} ; Feeling : {1} ", pPowerValue, pFeelingValue));
        // The star marker sits at this local offset inside each slider.
        Vector3 offset = new Vector3(248, 15, 0);
        if (pPowerValue > 0)
        {
            StartCoroutine(ShowAddStrengthStar(mUIPowerSliderTrans, pPowerValue, offset));
        }
        if (pFeelingValue > 0)
        {
            StartCoroutine(ShowAddStrengthStar(mUIFeelingSliderTrans, pFeelingValue, offset));
        }
        // The value is always applied. Star markers are shown only for the positive parts.
        mStrengthController.AddStrengthValue(pPowerValue, pFeelingValue);
    }

    protected IEnumerator ShowAddStrengthStar(Transform pParentTrans, int pValue, Vector3 pOffset)
    {
        if (addingStrengthStarPrefab == null) yield break;
        if (pParentTrans == null) yield break;

        GameObject starObj = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(pParentTrans.gameObject, null, addingStrengthStarPrefab);
        if (starObj != null)
        {
            starObj.transform.localPosition = pOffset;

            AudioSource audioSource = starObj.GetComponent<AudioSource>();
            if(audioSource != null)
            {
                audioSource.enabled = GameMainController.SharedController.MusicIsOn;
            }
            UILabel numberSprite = starObj.GetComponentInChildren<UILabel>();
            if (numberSprite != null)
            {
                string spriteName = string.Format("+{0}", pValue);
                numberSprite.text = spriteName;
            }

            float animDuration = 1.0f;
            // The star rises 35 units over 1 s, then fades out over 1 s and is destroyed.
            Vector3 starTargetPostion = starObj.transform.localPosition + new Vector3(0, 35, 0);
            iTween.MoveTo(starObj, iTween.Hash("position", starTargetPostion, "islocal", true, "time", animDuration));

            // The first sprite under the slider whose name contains "icon" pulses at 1.2 times its
            // size for 0.05 s. That pause delays the start of the fade by the same time.
            UISprite[] sprites = pParentTrans.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites)
            {
                if (sprite.name.ToLower().Contains("icon"))
                {
                    sprite.transform.localScale = Vector3.one * 1.2f;
                    yield return new WaitForSeconds(0.05f);
                    sprite.transform.localScale = Vector3.one;
                    break;
                }
            }
            
            TweenAlpha tweenAlpha = starObj.AddComponent<TweenAlpha>();
            tweenAlpha.to = 0.0f;
            tweenAlpha.duration = animDuration;
            tweenAlpha.Play(true);

            yield return new WaitForSeconds(animDuration);
            Destroy(starObj);
        }
    }

    protected virtual void OnCharacterPowerChanged()
    {
        if (mPowerProgress != null) mPowerProgress.value = mStrengthController.CurrentPowerPercent;
        // The label shows the rounded-up value over 100; for example, 42.3 is shown as "43/100".
        if (mPowerValue != null) mPowerValue.text = string.Format("{0}/100", Mathf.CeilToInt(mStrengthController.CurrentPowerValue));
    }

    protected virtual void OnCharacterFeelingChanged()
    {
        if (mFeelingProgress != null) mFeelingProgress.value = mStrengthController.CurrentFeelingPercent;
        // Same display as power: rounded-up feeling over 100.
        if (mFeelingValue != null) mFeelingValue.text = string.Format("{0}/100", Mathf.CeilToInt(mStrengthController.CurrentFeelingValue));
    }

    protected void ActiveStrengthSliderLightEffect(Transform pSliderLightEffect,bool pActive)
    {
        if (pActive)
        {
            // Acts only on a change of state. The tweens restart from the beginning before the
            // effect object is shown, so each activation replays the animation.
            if (pSliderLightEffect != null && !pSliderLightEffect.gameObject.activeSelf)
            {
                UITweener[] allTweeners = pSliderLightEffect.GetComponentsInChildren<UITweener>();
                foreach (UITweener tweener in allTweeners)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
                pSliderLightEffect.gameObject.SetActive(true);
            }
        }
        else
        {
            if (pSliderLightEffect != null && pSliderLightEffect.gameObject.activeSelf)
            {
                pSliderLightEffect.gameObject.SetActive(false);
            }
        }
    }

    protected IEnumerator DestroyFullStrengthParticleSystemObject()
    {
        if (mfullStrengthEffectTrans == null) yield break;

        // The field is cleared first so that a new full-strength effect can be stored while this
        // one winds down.
        Transform tempFullStrengthTrans = mfullStrengthEffectTrans;
        mfullStrengthEffectTrans = null;

        ParticleSystem[] particleSystems = tempFullStrengthTrans.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.Stop();
        }

        // Particles are stopped, not cleared, so the ones already emitted can fade during the 0.5
        // s before removal.
        yield return new WaitForSeconds(0.5f);

        RemoveDynamicChildObject(tempFullStrengthTrans.gameObject);
        tempFullStrengthTrans = null;
    }
    
    protected Transform GetDragButtonTrans(GameFeedCategory pCategory)
    {
        // Returns the first active button whose data category matches, or null if none does.
        GameFeedDragFrameButton[] items = mUiCategoryPanel.GetComponentsInChildren<GameFeedDragFrameButton>();
        foreach (GameFeedDragFrameButton item in items)
        {
            GameFeedDragFrameButtonData feedItemData = (GameFeedDragFrameButtonData)item.ItemData;
            if (feedItemData.Category == pCategory) return item.gameObject.transform;
        }

        return null;
    }

    protected void InteractGroundTrinket(GameObject pTrinketObject)
    {
        if (pTrinketObject == null) return;

        // The Animation may be on the touched object or on any of its parents. It plays once, with
        // that object's audio.
        Animation trinketAnimation = pTrinketObject.GetComponentInParent<Animation>();
        if (trinketAnimation != null)
        {
            trinketAnimation.wrapMode = WrapMode.Once;
            trinketAnimation.Play();
            PlayObjectAudio(trinketAnimation.gameObject);
        }
    }

    protected void PlayCharacterAudio(RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData pAudioData)
    {
        if (pAudioData == null) return;
        // Audio is played on the character, on this scene object, or on a given object; the
        // matching Stop helpers target the same objects.
        GameGlobalDefs.PlayAudioSource(mCharacterTrans.gameObject, pAudioData.AudioResourceName, pAudioData.AudioIsLoop);
    }

    protected void PlaySceneAudio(RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData pAudioData)
    {
        if (pAudioData == null) return;
        GameGlobalDefs.PlayAudioSource(this.gameObject, pAudioData.AudioResourceName, pAudioData.AudioIsLoop);
    }

    protected void PlayObjectAudio(GameObject pObject)
    {
        GameGlobalDefs.PlayAudioSource(pObject);
    }

    protected void StopCharacterAudio(string pAudioName)
    {
        GameGlobalDefs.StopAudioSource(mCharacterTrans.gameObject, pAudioName);
    }

    protected void StopSceneAudio(string pAudioName)
    {
        GameGlobalDefs.StopAudioSource(this.gameObject, pAudioName);
    }

    protected void StopObjectAudio(GameObject pObject)
    {
        GameGlobalDefs.StopAudioSource(pObject);
    }

    protected float CalcAnimationClipLength(RenreRia.GlobalCommon.TallenorRoleIdleAnimData pAnimData, float pAnimSpeed = 1)
    {
        if (pAnimData == null) return 0;
        // The clip length is scaled by playback speed; for example, a 2 s clip at speed 2 gives 1
        // s. The result is 0 when the data or the clip is missing.
        AnimationClip tempAnimationClip = mCharacterTrans.GetComponent<Animation>().GetClip(pAnimData.AnimName);
        if (tempAnimationClip == null) return 0;

        return tempAnimationClip.length / pAnimSpeed;
    }

    protected IEnumerator PlayInteractionAnimationOnce(RenreRia.GlobalCommon.TallenorRoleIdleAnimData pAnimData, float pAnimSpeed = 1.0f, bool pSwitchAnim = true, bool pCheckIdle = false, System.Action pAction = null)
    {
        // Returns at once if this animation is already playing, so repeated calls do not restart
        // it.
        if (mCharacterTrans.gameObject.GetComponent<Animation>().IsPlaying(pAnimData.AnimName)) yield break;

        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        if (pAnimData.AnimAudioData != null)
        {
            GameGlobalDefs.PlayAudioSource(mCharacterTrans.gameObject, pAnimData.AnimAudioData.AudioResourceName, pAnimData.AnimAudioData.AudioIsLoop);
        }
        Debug.Log("------" + pAnimData.AnimName);
        // The speed is set on the clip's state before Play, so the wait below uses the same speed.
        mCharacterTrans.GetComponent<Animation>()[pAnimData.AnimName].speed = pAnimSpeed;
        mCharacterTrans.gameObject.GetComponent<Animation>().Play(pAnimData.AnimName);

        float animDuration = CalcAnimationClipLength(pAnimData, pAnimSpeed);
        yield return new WaitForSeconds(animDuration);

        if (pSwitchAnim)
        {
            // With pCheckIdle set, idle poses resume only in Idle and while not walking. Otherwise
            // the caller controls what plays next.
            if (!pCheckIdle || (CurrentIsInteractionType(FeedInteractType.Idle) && !mWalkController.IsWalkingStatus))
            {
                mCharacterAnimationPlayer.enabled = true;
                mCharacterAnimationPlayer.SwitchAnimation(true);
            }
        }

        // The action runs after the wait even when the idle player is not restored.
        if (pAction != null)
        {
            pAction.Invoke();
        }
    }

    protected void PlayInteractionAnimationLoop(RenreRia.GlobalCommon.TallenorRoleIdleAnimData pAnimData, float pAnimSpeed = 1.0f)
    {
        // Skipped if the clip is already playing. Otherwise the idle player stays disabled until a
        // caller re-enables it.
        if (mCharacterTrans.gameObject.GetComponent<Animation>().IsPlaying(pAnimData.AnimName)) return;

        mCharacterAnimationPlayer.StopAnimation();
        mCharacterAnimationPlayer.enabled = false;
        if (pAnimData.AnimAudioData != null)
        {
            GameGlobalDefs.PlayAudioSource(mCharacterTrans.gameObject, pAnimData.AnimAudioData.AudioResourceName, pAnimData.AnimAudioData.AudioIsLoop);
        }

        AnimationClip anim = mCharacterTrans.GetComponent<Animation>().GetClip(pAnimData.AnimName);
        // The loop wrap mode is set on the clip itself, so it stays for any later play of that
        // clip.
        anim.wrapMode = WrapMode.Loop;
        mCharacterTrans.GetComponent<Animation>()[pAnimData.AnimName].speed = pAnimSpeed;
        mCharacterTrans.GetComponent<Animation>().CrossFade(pAnimData.AnimName);
    }

    protected void UpdateIdleAnimation()
    {
        // Enables the idle player and loads the feed pose set. InitContent calls this after the
        // character is shown.
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterFeedPoseAnimPlayerData, true, true);
    }

    protected virtual void UpdateInteractionType(FeedInteractType pType)
    {
        mCurrentInteractType = pType;
        // Entering Idle always brings the category panel back.
        if (pType == FeedInteractType.Idle)
        {
            ShowFeedCategoryPanel();
        }
    }

    protected bool CurrentIsInteractionType(FeedInteractType pType)
    {
        return mCurrentInteractType == pType;
    }

    protected FeedInteractType GetCurrentInteractionType()
    {
        return mCurrentInteractType;
    }

    /**
     * Force the character look at the target position
     */
    protected void CharacterLookAtTarget(Vector3 pTargetPosition, bool pKeepY = true)
    {
        // The direction is measured from mCharacterTrans but mCharacterRootTrans is rotated.
        // Targets closer than about 0.03 units (squared distance 0.001) are ignored; otherwise the
        // root turns at 90 degrees per second after its earlier tweens are stopped.
        Vector3 targetDirection = pTargetPosition - mCharacterTrans.position;
        if (pKeepY) targetDirection.y = 0;
        if (targetDirection.sqrMagnitude < 0.001) return;

        targetDirection.Normalize();

        Quaternion rotation = Quaternion.LookRotation(targetDirection);
        iTween.Stop(mCharacterRootTrans.gameObject);
        iTween.RotateTo(mCharacterRootTrans.gameObject, iTween.Hash("rotation", rotation.eulerAngles, "speed", 90));
    }

    /**
     * Force game object look to target position or not.
     */
    protected void setObjectLookAtTarget(GameObject go, Vector3 pTargetPosition, bool Direction=true,bool pKeepY=true)
    {
        // Turns the object instantly, unlike CharacterLookAtTarget. With Direction false the
        // object faces away from the target.
        Vector3 targetDirection = pTargetPosition - go.transform.position;
        if (pKeepY) targetDirection.y = 0;
        if (targetDirection.sqrMagnitude < 0.001) return;

        targetDirection.Normalize();
        if (!Direction)
        {
            targetDirection = -targetDirection;
        }

        go.transform.rotation = Quaternion.LookRotation(targetDirection);
    }

    private void ShowHitGroundTips(Vector3 pPosition)
    {
        // Only one ground marker exists at a time; the old one is removed first.
        HideHitGroundTips();
        mHitGroundTips = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(mFeedSceneRootTrans.gameObject, null, hitGroundTipsPrefab);
        // The marker sits just above ground level at y 0.02, at half scale, under the feed scene
        // root.
        mHitGroundTips.transform.position = new Vector3(pPosition.x, 0.02f, pPosition.z);
        mHitGroundTips.transform.localScale = Vector3.one * 0.5f;
    }

    private void HideHitGroundTips()
    {
        if (mHitGroundTips != null)
        {
            Destroy(mHitGroundTips);
            mHitGroundTips = null;
        }
    }

    protected IEnumerator StartWalkInteraction(Vector3 pTargetPosition)
    {
        PlaySceneAudio(mData.animHitGroundAudioData);
        ShowHitGroundTips(pTargetPosition);
        // Plays the hit sound and shows the marker, then polls once per frame until walking ends.
        // At the end the character turns toward the camera and the marker is removed.
        mWalkController.MoveToTarget(pTargetPosition);
        while (mWalkController.IsWalkingStatus)
        {
            yield return new WaitForEndOfFrame();
        }
        CharacterLookAtTarget(mMainCamera.transform.position);
        HideHitGroundTips();
    }

    #region PlayStroke
    public IEnumerator StartStrokeInteraction()
    {
        Vector3 cameraSavedPosition = mMainCamera.transform.position;
        // The camera moves over 1 s to a fixed offset from the character. The character turns to
        // face that spot horizontally and then 45 degrees further.
        Vector3 cameraTargetPosition = mCharacterRootTrans.position + new Vector3(0.58f, 1.14f, 2.6f);
        iTween.MoveTo(mMainCamera.gameObject, cameraTargetPosition, 1f);

        Vector3 towardDirection = cameraTargetPosition - mCharacterRootTrans.position;
        towardDirection.y = 0;
        Quaternion targetRotation = Quaternion.LookRotation(towardDirection);
        targetRotation.eulerAngles += new Vector3(0f, 45f, 0f);
        iTween.RotateTo(mCharacterRootTrans.gameObject, targetRotation.eulerAngles, 1f);

        // Pop spawning is armed for 5 s of stroke time, but pops only appear while StartStroking
        // has set mInteractingAddStrength.
        mBeginInteractAddStrength = true;
        AddCategoryStrength(GameFeedCategory.Stroke, 5);

        //add stroke component
        mStrokeController = gameObject.AddComponent<GameFeedStrokeController>();
        if (mStrokeController != null)
        {
            mStrokeController.strokeHeartParticleSystemPrefab = strokeHeartParticleSystemPrefab;
            mStrokeController.strokeFingerParticleSystemprefab = strokeFingerParticleSystemprefab;
            mStrokeController.strokeArea = mStrokeArea;
            mStrokeController.onFeedStrokeEvent += OnFeedStrokeEvent;
        }

        // The sequence waits here until the stroke controller's ProcessStroke ends, which the
        // drag-end handler triggers.
        yield return StartCoroutine(mStrokeController.ProcessStroke());

        Destroy(mStrokeController);
        mStrokeController = null;

        // Clearing both flags ends any pop coroutine still running for this stroke.
        mBeginInteractAddStrength = false;
        mInteractingAddStrength = false;
        if (!mCharacterAnimationPlayer.enabled)
        {
            mCharacterAnimationPlayer.enabled = true;
            mCharacterAnimationPlayer.SwitchAnimation(true);
        }

        // The character faces the camera's saved world position, and the camera returns there over
        // the same 1 s.
        CharacterLookAtTarget(cameraSavedPosition);

        iTween.MoveTo(mMainCamera.gameObject, cameraSavedPosition, 1f);
        yield return new WaitForSeconds(1.0f);
    }

    private void OnFeedStrokeEvent(FeedEventType pEventType)
    {
        // Drag-tip events hide and show the category panel. Stroking events pause and resume pop
        // spawning.
        switch (pEventType)
        {
            case FeedEventType.StartDragStrokeTips:
                HideFeedCategoryPanel();
                break;
            case FeedEventType.EndDragStrokeTips:
                ShowFeedCategoryPanel();
                break;
            case FeedEventType.StartStroking:
                mInteractingAddStrength = true;
                break;
            case FeedEventType.EndStroking:
                mInteractingAddStrength = false;
                break;
        }

    }
    #endregion

    protected IEnumerator CharacterShakeHeadRefuse()
    {
        // Walking is stopped before the already-playing check, so even a repeated call halts
        // movement.
        mWalkController.StopMove(true);
        if (mCharacterTrans.gameObject.GetComponent<Animation>().IsPlaying(mData.animCharacterInteractionShakeHead.AnimName)) yield break;

        mCharacterAnimationPlayer.StopAnimation();

        mCharacterAnimationPlayer.enabled = false;
        PlayCharacterAudio(mData.animCharacterInteractionShakeHead.AnimAudioData);
        mCharacterTrans.gameObject.GetComponent<Animation>().Play(mData.animCharacterInteractionShakeHead.AnimName);

        float animDuration = CalcAnimationClipLength(mData.animCharacterInteractionShakeHead);
        yield return new WaitForSeconds(animDuration);

        // Idle poses resume only when the state is still Idle after the head shake.
        if (CurrentIsInteractionType(FeedInteractType.Idle))
        {
            mCharacterAnimationPlayer.enabled = true;
            mCharacterAnimationPlayer.SwitchAnimation(true);
        }
    }
    #endregion

    #region PartEffect
    #endregion

    #region FeedPrompt
    protected void EnableCameraViewer(bool pEnable)
    {
        // Does nothing when InitContent has not created a viewer.
        if (mFeedCameraViewer != null) mFeedCameraViewer.enabled = pEnable;
    }

    private IEnumerator CheckShowFeedPrompt()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Runs once per frame. Walking or a disallowed prompt resets the idle timer, so a
            // prompt needs more than 8 s of continuous idle.
            mCharacterIdleTime += Time.deltaTime;
            if (mWalkController.IsWalkingStatus || !AllowShowPrompt)
            {
                mCharacterIdleTime = 0;
            }
            if (mCharacterIdleTime > 8f)
            {
                mCharacterIdleTime = 0;
                if (!IsFeedPromptVisible())
                {
                    GameFeedCategory tempPromptCategory = mStrengthController.GetFeedPromptCategory(feedMainCategory);
                    // A prompt is shown only for a real category while standing still. It is
                    // hidden after 8 s if it is still up; the timer does not run during that wait.
                    if (tempPromptCategory != GameFeedCategory.None && !mWalkController.IsWalkingStatus)
                    {
                        StartCoroutine(ShowFeedPrompt(tempPromptCategory));
                        yield return new WaitForSeconds(8f);
                        if (IsFeedPromptVisible())
                        {
                            StartCoroutine(HideFeedPrompt());
                        }
                    }
                }
                else
                {
                    // A prompt that is already showing when the timer expires is hidden after
                    // another 8 s.
                    yield return new WaitForSeconds(8f);
                    StartCoroutine(HideFeedPrompt());
                }
            }
        }
    }

    protected IEnumerator ShowFeedPrompt(GameFeedCategory pCategory)
    {
        // The prompt bubble is created on first use and reused after that, until HideFeedPrompt
        // destroys it.
        if (!AllowShowPrompt) yield break;
        
        if (mGameFeedPrompt == null)
        {
            GameObject promptObj = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(mUiPromptPanel, null, feedBubblePromptPrefab);
            mGameFeedPrompt = promptObj.GetComponent<GameFeedPrompt>();
            AudioSource audioSource = promptObj.GetComponent<AudioSource>();
            if (audioSource != null) audioSource.enabled = GameMainController.SharedController.MusicIsOn;
        }

        OnFeedPromptWillShow(pCategory);

        // Any walk is stopped before the think animation, and the prompt follows the character
        // root.
        mWalkController.StopMove(false);
        if(mGameFeedPrompt != null)
        {
            Debug.LogWarning("========="+pCategory);
            mGameFeedPrompt.FeedPromptCategory = pCategory;
            mGameFeedPrompt.FollowObjectTrans = mCharacterRootTrans;
            mGameFeedPrompt.onFeedPromptClicked += OnFeedPromptClicked;
        }
        // The think animation is left in place (pSwitchAnim false), and the choice below decides
        // whether idle poses resume.
        yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionThinkPrompt, pSwitchAnim : false));

        bool switchToIdleAnim = false;
        // Idle poses resume in Idle when not walking. Outside Idle they resume only while some
        // category button is being dragged.
        if (CurrentIsInteractionType(FeedInteractType.Idle))
        {
            if (!mWalkController.IsWalkingStatus)
            {
                switchToIdleAnim = true;
            }
        }
        else
        {
            GameFeedDragFrameButton[] items = mUiCategoryPanel.GetComponentsInChildren<GameFeedDragFrameButton>();
            foreach (GameFeedDragFrameButton item in items)
            {
                if (item.IsDragingItem)
                {
                    switchToIdleAnim = true;
                    break;
                }
            }
        }

        if (switchToIdleAnim)
        {
            mCharacterAnimationPlayer.enabled = true;
            mCharacterAnimationPlayer.SwitchAnimation(true);
        }
    }

    protected IEnumerator HideFeedPrompt()
    {
        // Waits for the end of the frame before removing the prompt. The subclass hook is told the
        // prompt's category just before it is destroyed.
        yield return new WaitForEndOfFrame();
        if (mGameFeedPrompt == null) yield break;

        OnFeedPromptWillHide(mGameFeedPrompt.FeedPromptCategory);
        Destroy(mGameFeedPrompt.gameObject);
        mGameFeedPrompt = null;
    }

    protected bool IsFeedPromptVisible()
    {
        return mGameFeedPrompt != null;
    }

    private void OnFeedPromptClicked(GameFeedCategory pCategory)
    {
        // Clicks are ignored when AllowClickPrompt is false. Otherwise the prompt is removed and
        // the subclass switches to the category.
        if (!AllowClickPrompt) return;
        StartCoroutine(HideFeedPrompt());
        SwitchToCateory(pCategory);
    }

    #endregion

    #region Interaction Period Process

    protected virtual void SwitchToCateory(GameFeedCategory pCategpry) { }

    protected virtual void OnFeedPromptWillShow(GameFeedCategory pCategory) { }

    protected virtual void OnFeedPromptWillHide(GameFeedCategory pCategory) { }
    #endregion

    #region Category Panel
    protected virtual void ShowFeedCategoryPanel()
    {
        // Both panel methods do nothing until InitUI has found the transition player.
        if (mUiFeedCategoryTransition != null) mUiFeedCategoryTransition.Appear();
    }

    protected virtual void HideFeedCategoryPanel()
    {
        if (mUiFeedCategoryTransition != null) mUiFeedCategoryTransition.Disappear();
    }

    protected virtual void OnFeedCategoryPanelAppeared(RenreRia.GlobalCommon.TallenorUITransitionPlayer pPanel)
    {

    }

    protected virtual void OnFeedCategoryPanelDisappeared(RenreRia.GlobalCommon.TallenorUITransitionPlayer pPanel)
    {

    }

    protected virtual void OnPressItem(GameObject go, bool isPressed)
    {
        GameFeedDragFrameButton feedItemBtn = go.GetComponent<GameFeedDragFrameButton>();
        feedItemBtn.OnPressItem(go, isPressed);
        // A press shows the animated drag tip from the button when mShowTipAnim is set; a release
        // ends it.
        if (isPressed)
        {
            mShouldStopDragTriggerTips = false;
            if (mShowTipAnim)
            {
                Vector3 currentPos = feedItemBtn.transform.position;
                StartCoroutine(ShowDragTriggerTips(currentPos));
            }
        }
        else
        {
            mShouldStopDragTriggerTips = true;
        }
    }

    protected virtual void OnDragItemStart(GameObject go)
    {
        GameFeedDragFrameButton feedItemBtn = go.GetComponent<GameFeedDragFrameButton>();
        // Drags are forwarded only while the button allows dragging; CheckCategory and
        // CheckCategoryRemainingCount set that flag.
        if (!feedItemBtn.AllowDragItem) return;
        feedItemBtn.OnDragItemStart(go);
    }

    protected virtual void OnDragItemUpdate(GameObject go, Vector2 delta)
    {
        GameFeedDragFrameButton feedItemBtn = go.GetComponent<GameFeedDragFrameButton>();
        // A broken drag stops the tip even when dragging is not allowed.
        if (feedItemBtn.DragIsBreaked)
        {
            mShouldStopDragTriggerTips = true;
        }
        if (!feedItemBtn.AllowDragItem) return;
        feedItemBtn.OnDragItemUpdate(go, delta);
    }

    protected virtual void OnDragItemEnd(GameObject go)
    {
        // The end of a drag always stops the tip, then is forwarded only if dragging is allowed.
        mShouldStopDragTriggerTips = true;
        GameFeedDragFrameButton feedItemBtn = go.GetComponent<GameFeedDragFrameButton>();
        if (!feedItemBtn.AllowDragItem) return;
        feedItemBtn.OnDragItemEnd(go);
    }

    protected IEnumerator CheckCategoryRemainingCount(GameFeedCategory pCategory, GameStoreProductId pStoreProductId, System.Action<bool> pAction)
    {
        // The answer is true unless the category uses counts, its button exists and its remaining
        // count is 0. A category without a button is always allowed.
        bool allowInteraction = true;

        if (pCategory != GameFeedCategory.None)
        {
            Transform dragingButtonTrans = GetDragButtonTrans(pCategory);
            if (dragingButtonTrans != null)
            {
                GameFeedDragFrameButton dragingButton = dragingButtonTrans.GetComponent<GameFeedDragFrameButton>();
                GameFeedDragFrameButtonData itemData = (GameFeedDragFrameButtonData)dragingButton.ItemData;
                if (itemData.FeedCountShowType != FeedCountStyleType.None && mData.FeedRemainingCount(pCategory) == 0)
                {
                    // With a free offer showing, a count event named by the scene and button is
                    // reported, then the reward ad runs. On success, mAdAddFeedCount is added and
                    // every badge refreshes. Otherwise the mini store opens.
                    if (dragingButton.AllowGetFree && dragingButton.IsGetFreeShowing)
                    {
                        Dictionary<string, object> pVideoClickedPara = new Dictionary<string, object>();
                        pVideoClickedPara.Add("Video_Clicked", GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId) + "_" + dragingButton.name);
                        TallenorAdRewardController.SharedController.ActivitiesNumberCount("Rewarded_Videos", pVideoClickedPara);

                        GameUnlockItemController unlockController = dragingButton.GetComponent<GameUnlockItemController>();
                        yield return StartCoroutine(unlockController.ShowRewardAdsUnlockItem((bool pResult) =>
                        {
                            if (pResult)
                            {
                                mData.AddFeedRemainingCount(pCategory, mAdAddFeedCount);
                                UpdateAllCategorysRemainingCount();
                            }
                        }));
                    }
                    else
                    {
                        yield return StartCoroutine(UpdateProductInfosAndShowMiniStore(pStoreProductId, null));
                        UpdateAllCategorysRemainingCount();
                    }

                    // Even after a successful ad or purchase, this attempt is refused; the new
                    // count applies to the next try.
                    allowInteraction = false;
                }
                dragingButton.AllowDragItem = allowInteraction;
            }
        }
        // The callback is invoked only after the ad or store coroutine has finished, with the
        // final answer and the button's drag flag already set.
        if (pAction != null)
        {
            pAction.Invoke(allowInteraction);
        }
    }
    protected bool CheckCategory(GameFeedCategory pCategory, GameStoreProductId pStoreProductId)
    {
        // Same checks as CheckCategoryRemainingCount, but the ad or store coroutine is only
        // started, not awaited, and the answer is returned immediately.
        bool allowInteraction = true;

        if (pCategory != GameFeedCategory.None)
        {
            Transform dragingButtonTrans = GetDragButtonTrans(pCategory);
            if (dragingButtonTrans != null)
            {
                GameFeedDragFrameButton dragingButton = dragingButtonTrans.GetComponent<GameFeedDragFrameButton>();
                GameFeedDragFrameButtonData itemData = (GameFeedDragFrameButtonData)dragingButton.ItemData;
                if (itemData.FeedCountShowType != FeedCountStyleType.None && mData.FeedRemainingCount(pCategory) == 0)
                {
                    if (dragingButton.AllowGetFree && dragingButton.IsGetFreeShowing)
                    {
                        Dictionary<string, object> pVideoClickedPara = new Dictionary<string, object>();
                        pVideoClickedPara.Add("Video_Clicked", GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId) + "_" + dragingButton.name);
                        TallenorAdRewardController.SharedController.ActivitiesNumberCount("Rewarded_Videos", pVideoClickedPara);

                        GameUnlockItemController unlockController = dragingButton.GetComponent<GameUnlockItemController>();
                        StartCoroutine(unlockController.ShowRewardAdsUnlockItem((bool pResult) =>
                        {
                            if (pResult)
                            {
                                mData.AddFeedRemainingCount(pCategory, mAdAddFeedCount);
                                UpdateAllCategorysRemainingCount();
                            }
                        }));
                    }
                    else
                    {
                        StartCoroutine(UpdateProductInfosAndShowMiniStore(pStoreProductId, null));
                        UpdateAllCategorysRemainingCount();
                    }

                    allowInteraction = false;
                }
                dragingButton.AllowDragItem = allowInteraction;
            }
        }
        return allowInteraction;
    }

    public override void OnMainStoreFinished(GameStoreSceneManager.MainStoreFinishedState pState)
    {
        switch (pState)
        {
            case GameStoreSceneManager.MainStoreFinishedState.BuySuccessful:
                // Badges refresh after a successful purchase in the main store, before the base
                // handles the result.
                UpdateAllCategorysRemainingCount();
                break;
            default:
                break;
        }
        base.OnMainStoreFinished(pState);
    }

    public override void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState)
    {
        // For the mini store the base runs first; badges then refresh on a successful purchase.
        base.OnMiniStoreFinished(pState);
        switch (pState)
        {
            case GameMiniStoreManager.FinishedState.BuySuccessful:
                UpdateAllCategorysRemainingCount();
                break;
            default:
                break;
        }
        
    }
    private void RefreshRV()
    {
        // Raised by the ad reward controller; it refreshes every badge.
        UpdateAllCategorysRemainingCount();
    }
    protected virtual void UpdateAllCategorysRemainingCount()
    {
        // Every active category button reloads its remaining count from data.
        GameFeedDragFrameButton[] items = mUiCategoryPanel.GetComponentsInChildren<GameFeedDragFrameButton>();
        foreach (GameFeedDragFrameButton item in items)
        {
            GameFeedDragFrameButtonData feedItemData = (GameFeedDragFrameButtonData)item.ItemData;
            item.RemainingCount = mData.FeedRemainingCount(feedItemData.Category);
        }
    }

    protected virtual void UpdateCategroyRemainingCount(GameFeedCategory pCategory)
    {
        // Only buttons whose category matches get a reload; other badges keep their values.
        GameFeedDragFrameButton[] items = mUiCategoryPanel.GetComponentsInChildren<GameFeedDragFrameButton>();
        foreach (GameFeedDragFrameButton item in items)
        {
            GameFeedDragFrameButtonData feedItemData = (GameFeedDragFrameButtonData)item.ItemData;
            if (feedItemData.Category == pCategory)
            {
                item.RemainingCount = mData.FeedRemainingCount(pCategory);
            }
        }
    }
    #endregion

    #region Unlock Effect Interface
    private IEnumerator DressShowUnlockEffect(Transform pIconItem, float pDuration)
    {
        if (unlockEffectObjectPrefab == null)
        {
            Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: dress unlock effect prefab is null, will not show any effect.");
            yield break;
        }
        if (pIconItem == null)
        {
            yield break;
        }
        ParticleSystem oldEffects = pIconItem.GetComponentInChildren<ParticleSystem>();
        if (oldEffects != null)
        {
            oldEffects.Stop();
            if (oldEffects.GetComponent<AudioSource>() != null)
            {   
                oldEffects.GetComponent<AudioSource>().Stop();
            }
            Destroy(oldEffects.gameObject);
        }
        GameObject effectObj = (GameObject)Instantiate(unlockEffectObjectPrefab);
        if (effectObj != null)
        {
            effectObj.transform.parent = pIconItem.transform;
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localRotation = Quaternion.identity;
            effectObj.transform.localScale = Vector3.one;
        }
        ParticleSystem unlockEffect = pIconItem.GetComponentInChildren<ParticleSystem>();
        if (unlockEffect == null)
        {
            Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: unlock effect object not be set, will not show any effect.");
            yield break;
        }
        if (GameMainController.SharedController.MusicIsOn && unlockEffect.GetComponent<AudioSource>() != null)
        {   
            unlockEffect.GetComponent<AudioSource>().Play();
        }
        unlockEffect.Play();
        yield return new WaitForSeconds(pDuration);
        unlockEffect.Stop();
        if (unlockEffect.GetComponent<AudioSource>() != null)
        {   
            unlockEffect.GetComponent<AudioSource>().Stop();
        }
        Destroy(unlockEffect.gameObject);
    }
    #endregion

    #region Drag Trigger
    private IEnumerator ShowDragTriggerTips(Vector3 pos)
    {
        if (mDragTriggerTips == null) yield break;
        // The tip's end point is a spot left of and above the character, projected through the
        // main camera to the screen and then into the world of the camera that renders the FlyTips
        // layer.
        Vector3 screenPos = mMainCamera.WorldToScreenPoint(mCharacterRootTrans.position + new Vector3(-0.6f, 0.5f, 0));
        screenPos.z = 0;
        Camera tipsCamera = NGUITools.FindCameraForLayer(mFlyTipsObject.layer);
        screenPos = tipsCamera.ScreenToWorldPoint(screenPos);
        mDragTriggerTips.transform.position = screenPos;
        mDragTriggerTips.SetActive(true);
        iTween.Stop(mDragTriggerTips);
        // MoveFrom loops a linear 1 s slide from the pressed button's position to that end point
        // until the stop flag is set.
        iTween.MoveFrom(
            mDragTriggerTips,
            iTween.Hash("position", pos, "time", 1, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop)
        );
        while (!mShouldStopDragTriggerTips)
        {
            yield return new WaitForEndOfFrame();
        }
        // The tween is stopped before the tip is hidden, so the next show starts from a clean
        // position.
        iTween.Stop(mDragTriggerTips);
        mDragTriggerTips.SetActive(false);
    }
    #endregion
}
