/*
 * Runs a step-by-step dress-up or make-up scene. The player moves through an ordered list of main
 * dress categories, and in each step picks sub-category buttons and item icons that dress the
 * character, switch its skin, or open a reward ad or store for locked items. A PlayStatus state
 * machine in PlayUpdate controls the flow: a click moves it to a waiting state, PlayUpdate polls
 * the dress controller until assets are ready, applies the change and returns to DressPlay, the
 * only state that accepts UI or scene touch. Panel changes go through UpdateDressPanel, which
 * hides the icon panel (and on reload the category panel, through its disappear callback) before
 * PlayUpdate rebuilds the buttons and shows them again. Drag and pinch rotate, pan and zoom the
 * character, and FocusSceneContent animates it to a per-category pose; FitToBackgroundEdges keeps
 * both inside the background edges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using UnityEngine;
using RenreRia.SceneManagement;

public class GameDressSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// None is set while content is created and at PlayEnd, and DressPlay is the idle state in
    /// which touch is accepted. The three other values are waiting states that PlayUpdate polls
    /// until the dress controller reports that the needed assets are ready.
    /// </summary>
    private enum PlayStatus
    {
        None = 0,
        DressPrepare,
        DressIconPrepare,
        DressPlay,
        DressSkinSwitch,
    }

    /// <summary>
    /// Chooses between the dress and make variants: it selects the completion event name, the
    /// category lookup in GetCurrSceneCategoryDate, the idle pose data, and whether the vote tip in
    /// showDesignerWord can run.
    /// </summary>
    private enum SceneType
    {
        DressScene=0,

        MakeScene
    }

    /// <summary>
    /// Defaults to MakeScene unless set in the inspector.
    /// </summary>
    [SerializeField]
    private SceneType CurType=SceneType.MakeScene;

    private GameData mData;
    private PlayStatus mPlayStatus;

    private TallenorDressController mDressController;
    private TallenorDressAssetManager mDressAssetManager;
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
    private GameDressColorController mDressColorController;

    public string backgroundResourceName;
    private UITexture mBackground;
    private Transform mBackgroundTrans;

    /// <summary>
    /// Loaded per device in InitUI and assigned to every UI sprite that has no atlas yet, and to
    /// each category button built later.
    /// </summary>
    public string needMatchedUIAtlasResourceName = "uiatlas_makeup_dressup";
    private UIAtlas mNeedMatchedUIAtlas;

    public GameObject uiCategoryButtonObjectPrefab;
    private TallenorUITransitionPlayer mUiDressCategoryTransition;
    private UIPanel mUiDressCategoryPanel;
    private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;
    /// <summary>
    /// Set by UpdateDressPanel. When true, PlayUpdate hides and rebuilds the category panel before
    /// showing it again; when false, only the icon panel goes through a hide and show cycle.
    /// </summary>
    private bool mUICategoryPanelShouldReload;
    /// <summary>
    /// Set by SelectDressIconCategoryItemIcon so that, on a cycle without reload, the selected
    /// category button is re-synced with mCurrUICategoryData.
    /// </summary>
    private bool mUICategoryPanelShouldRefresh;
    /// <summary>
    /// Local Y of the category panel recorded in InitUI; every rebuild of the category buttons puts
    /// the panel back at this height.
    /// </summary>
    private float mUiDressCategoryPanelOriginPosY;

    public GameObject uiIconItemObjectPrefab;
    public GameObject uiIconClearItemObjectPrefab;
    private TallenorUITransitionPlayer mUiDressIconTransition;
    private UIPanel mUiDressIconPanel;
    /// <summary>
    /// Local Y of the icon panel recorded in InitUI; every icon rebuild starts from this height.
    /// </summary>
    private float mUiDressIconPanelOriginPosY;

    private GameObject mTitlePanel;
    private UILabel mTitleType;
    /// <summary>
    /// Localization keys; one is chosen at random and appended to the title text in
    /// showDesignerWord.
    /// </summary>
    private string[] titleStyles = new string[] { "txt_vote_feel", "txt_vote_clothes", "txt_vote_girl", "txt_vote_hair", "txt_vote_royal" };

    /// <summary>
    /// Chosen when a drag starts: true for a mostly horizontal drag, which rotates the character,
    /// and false for a vertical one, which pans the content.
    /// </summary>
    private bool mIsDragRotating;
    /// <summary>
    /// World point under the finger when a drag or pinch starts, with x forced to the content
    /// root's x. Pan and pinch keep the offset below, so the same point stays under the finger.
    /// </summary>
    private Vector3 mHitPointPos;
    /// <summary>
    /// Offset from the content root to mHitPointPos. Pinch rescales it by the same factor as the
    /// content, so the grabbed point keeps its place.
    /// </summary>
    private Vector3 mHitPointOffset;

    /// <summary>
    /// Fraction of the background height whose edges the content may not pull inside the screen.
    /// The two screen Y values below are those edges, measured once in InitBackground.
    /// </summary>
    private float mBackgroundEdgeRatio;
    private float mBackgroundUpperEdgeScreenPosY;
    private float mBackgroundLowerEdgeScreenPosY;

    /// <summary>
    /// True while FocusSceneContent animates. Drags, pinches and a new focus request set
    /// mContentFocusForceStop, which makes the running animation stop after its next frame step.
    /// </summary>
    private bool mContentIsFocusing;
    private bool mContentFocusForceStop;

    /// <summary>
    /// Index into mData.DressCategoryStepOrders. It is -1 before the first step and after PlayEnd,
    /// and it may reach the array length, which ends play.
    /// </summary>
    [SerializeField]
    private int mCurrDressUICategoryStepIndex;
    /// <summary>
    /// One entry per step, allocated lazily in InitUICategoryStepData and filled as steps are
    /// reached; going back reads earlier entries.
    /// </summary>
    private GameDressUICategoryStepData[] mDressUICategoryStepDatas;
    private TallenorUIDressCategoryData mCurrUICategoryData;

    public GameObject UnlockEffectObjectPrefab;

    private WindowAutoYaw mCharacterAutoYaw;
    private GameObject wordPanel;
    /// <summary>
    /// Lets the first-selection vote event go out at most once per scene instance; the code here
    /// only ever sets it to true.
    /// </summary>
    private bool mIsFirstSlectCloth;

    /// <summary>
    /// Event names passed to TallenorAdRewardController. Flurry_completed is chosen in Init from
    /// CurType.
    /// </summary>
    private string Flurry_completed;
    private string Flurry_vote_home = "ContestDressUp_Home";
    private string Flurry_vote_slectfirst = "ContestDressUp_Start_Playing";

    public override ITallenorSceneManagerController MainController
    {
        set
        {
            // The base setter runs first. The idle animation player is taken from the character
            // transform only when mGameMainController is non-null afterwards.
            base.MainController = value;

			if (mGameMainController != null)
			{
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
			}
        }
    }

    protected override void Init()
    {
		// set camera
		if (mMainCamera != null)
		{
			// The camera is placed before base.Init runs.
			mMainCamera.transform.localPosition = new Vector3(0, 0.3f, 1.25f);
		}

		base.Init();
		mDressController = TallenorDressController.SharedController;
        mDressAssetManager = TallenorDressAssetManager.SharedManager;

        // Stays false until PlayStart sets it true.
        mGameMainController.CopyDressStartPrepared = false;

        mData = GameData.SharedData;

        mDressColorController = GameDressColorController.SharedController;

        if (CurType == SceneType.DressScene)
        {
            Flurry_completed = "DressUp_completed";
        }
        else
        {
            Flurry_completed = "MakeUp_completed";
        }

        // Reset to 120 seconds here, so a scene entered again restarts the completion countdown.
        mCountTime = 120;
    }

    protected override bool IsSceneReadyForInitialization
    {
        get
        {
            // Initialization is held back until the dress controller has its basic dress assets
            // ready; after that the base decides.
            if (!mDressController.AllBasicDressPrepareIsReady)
            {
                return false;
            }

            return base.IsSceneReadyForInitialization;
        }
    }

    /// <summary>
    /// Seconds left before the completion event; CompleteFlurryCountTime decrements it and Init
    /// resets it.
    /// </summary>
    float mCountTime = 120;
    //调整完成事件
    IEnumerator CompleteFlurryCountTime()
    {
        // Counts down by frame time, one step per frame: at 60 frames per second, 120 seconds take
        // about 7200 frames. The loop runs while the value is not negative, so it ends on the
        // first frame it drops below zero. PlayStart starts this coroutine by name, which is what
        // lets the StopCoroutine call by name in CleanContent stop it.
        while (mCountTime >= 0)
        {
            mCountTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Sends the completion event once, with the session's game duration and session number as
        // parameters.
        Dictionary<string, object> pEntryScenePara = new Dictionary<string, object>();
        pEntryScenePara.Add("Game_Duration", GameData.SharedData.GameDuration);
        pEntryScenePara.Add("Session_Number", GameData.SharedData.SessionNumber);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, pEntryScenePara);
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        // Adds UI, Content and Background to the element flags the base set.
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
    }

    //两个场景 放大  但观察点相对镜头拉近一半
    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();

        // Dividing by 0.5 doubles the distance, so a base value of 10 becomes 20.
        mBackgroundDistance /= 0.5f;
    }

    protected override void InitBackground()
    {
        base.InitBackground();

        // The background is stretched to 1.2 times its width on x and shifted 0.1 to the right of
        // its root.
        mBackground = GenerateBackgroundUiTexture(new Vector3(1.2f, 1, 1), 0, null, backgroundResourceName);
        mBackground.transform.localScale = new Vector3(1.2f, 1, 1);
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground, false);

        mBackgroundTrans = mBackground.transform;
        mBackgroundTrans.localPosition = new Vector3(0.1f, 0.0f, 0.0f);

        mBackgroundEdgeRatio = 0.9f;

        // Half of the usable background height: with scale.y 1, height 1000 and ratio 0.9 this is
        // 1 * 1000 * 0.9 / 2 = 450, so the edges sit 450 units above and below the background
        // centre. Both points go through the background root into world space and then to screen
        // Y. These screen values are the fixed limits that FitToBackgroundEdges compares against.
        float lOffset = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;

        Vector3 lPosition = mBackgroundTrans.localPosition;
        lPosition.y += lOffset;
        lPosition = mBackgroundRootTrans.TransformPoint(lPosition);
        mBackgroundUpperEdgeScreenPosY = mMainCamera.WorldToScreenPoint(lPosition).y;

        lPosition = mBackgroundTrans.localPosition;
        lPosition.y -= lOffset;
        lPosition = mBackgroundRootTrans.TransformPoint(lPosition);
        mBackgroundLowerEdgeScreenPosY = mMainCamera.WorldToScreenPoint(lPosition).y;
    }

    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            Destroy(mBackground.gameObject);
            mBackground = null;
        }

        base.CleanBackground();
    }

    protected override void InitContent()
    {
        base.InitContent();

        // With the status at None, no PlayUpdate branch runs until PlayStart moves to a step.
        mPlayStatus = PlayStatus.None;

        mCharacterTrans.gameObject.SetActive(true);
        mCharacterRootTrans.gameObject.SetActive(true);

        // Applies the current style items to the character that was just shown.
        mDressController.UpdateStyleItems(true, true, true);
        mDressController.StopCharacterIdleAnimation(false);

        if (mCharacterTrans != null)
        {
            // Auto yaw is turned off for the whole scene and turned back on in CleanContent.
            mCharacterAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
            if (mCharacterAutoYaw != null)
            {
                mCharacterAutoYaw.enabled = false;
            }
            // The character gets a fixed pose for this scene: a small offset, scale 0.35 and the
            // root turned 30 degrees. CleanContent resets the position to zero and the scale to
            // one.
            mCharacterTrans.transform.localPosition = new Vector3(0.04f, 0.02f, 0f);
            mCharacterTrans.transform.localScale = Vector3.one*0.35f;
        }

        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.transform.localEulerAngles = new Vector3(0, 30, 0);
        }

        TallenorSceneObjectShadow lCharShadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
        if (lCharShadow != null)
        {
            // The shadow is scaled separately on each axis to fit the scaled character.
            lCharShadow.transform.localScale = new Vector3(2, 3, 2);
        }
    }

    protected override void CleanContent()
    {
        if (mDressController != null)
        {
            // Undoes InitContent in reverse: it stops the idle animation, hides the character and
            // resets its transform, re-enables auto yaw, and only then calls the base and stops
            // the countdown. If the countdown is stopped before it reaches zero, no completion
            // event is sent.
            mDressController.StopCharacterIdleAnimation(true);
        }
        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);

            mCharacterTrans.transform.localPosition = Vector3.zero;
            mCharacterTrans.transform.localScale = Vector3.one;
        }

        if (mCharacterAutoYaw != null)
        {
            mCharacterAutoYaw.enabled = true;
        }

        base.CleanContent();
        StopCoroutine("CompleteFlurryCountTime");
    }

    protected override void InitUI()
    {
        base.InitUI();

        // Loads the atlas variant that matches the device.
        mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(needMatchedUIAtlasResourceName);

        // Passing true includes inactive sprites, so hidden sprites also get the atlas; sprites
        // that already have an atlas keep it.
        UISprite[] lSprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if (lSprites != null && lSprites.Length > 0)
        {
            foreach (UISprite lSprite in lSprites)
            {
                if (lSprite.atlas == null)
                {
                    lSprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }

        // Panels are found by tag, so the scene must contain objects tagged UIPanel_DressCategory
        // and UIPanel_DressIcon. FindWithTag returns null otherwise, and the following
        // GetComponent call throws.
        GameObject lCategoryPanelObject = GameObject.FindWithTag("UIPanel_DressCategory");
        mUiDressCategoryPanel = lCategoryPanelObject.GetComponent<UIPanel>();
        mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;

        // The category panel's transition player is found on a parent of the panel, while the icon
        // panel's player sits on the tagged object itself.
        mUiDressCategoryTransition = lCategoryPanelObject.FindInParents<TallenorUITransitionPlayer>();
        mUiDressCategoryTransition.onUIAppeared += OnDressCategoryPanelAppeared;
        mUiDressCategoryTransition.onUIDisappeared += OnDressCategoryPanelDisappeared;
        GameSceneContentAutoEvade lCategoryAutoEvade = mUiDressCategoryTransition.GetComponent<GameSceneContentAutoEvade>();
        if (lCategoryAutoEvade != null)
        {
            // The category panel evades horizontally only, relative to the content root.
            lCategoryAutoEvade.evadedHorizontally = true;
            lCategoryAutoEvade.evadedVertically = false;
            lCategoryAutoEvade.EvadedRootTrans = mContentRootTrans;
        }
        GameObject lIconPanelObject = GameObject.FindWithTag("UIPanel_DressIcon");
        mUiDressIconPanel = lIconPanelObject.GetComponentInChildren<UIPanel>();
        mUiDressIconPanelOriginPosY = mUiDressIconPanel.transform.localPosition.y;
        mUiDressIconTransition = lIconPanelObject.GetComponent<TallenorUITransitionPlayer>();
        mUiDressIconTransition.onUIAppeared += OnDressIconPanelAppeared;
        mUiDressIconTransition.onUIDisappeared += OnDressIconPanelDisappeared;
        // The icon panel uses the spring coroutines in this file for its appear and disappear
        // animations.
        mUiDressIconTransition.appearCoroutneFunc = DressIconPanelAppear;
        mUiDressIconTransition.disappearCoroutneFunc = DressIconPanelDisappear;

		// Button click sounds follow the music setting read here. Buttons built later in
		// SwitchDressUiCategoryButtons and SwitchUiDressIconButtons read the setting again when
		// they are created.
		bool lSoundIsOn = mMainController.MusicIsOn;

        showDesignerWord();

        GameUISpriteIDButton[] lSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton lSpriteButton in lSpriteButtons)
		{
			lSpriteButton.onWidgetClicked += OnSpriteButtonClicked;
			lSpriteButton.onWidgetPressed += OnSpriteButtonPressed;

			UIPlaySound lPlaySound = lSpriteButton.GetComponent<UIPlaySound>();
			if (lPlaySound != null)
			{
				lPlaySound.enabled = lSoundIsOn;
			}
		}

		GameUISwitchSpriteIDButton[] lScriteSwitchButtons = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
		foreach (GameUISwitchSpriteIDButton lScriteSwitchButton in lScriteSwitchButtons)
		{
			lScriteSwitchButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
			lScriteSwitchButton.onWidgetPressed += OnSwitchSpriteButtonPressed;

			UIPlaySound lPlaySound = lScriteSwitchButton.GetComponent<UIPlaySound>();
			if (lPlaySound != null)
			{
				lPlaySound.enabled = lSoundIsOn;
			}
		}

        // The color slider starts hidden; EnableDressColorSlider shows it once a category is
        // ready.
        mDressColorController.Init();
        DisableDressColorSlider();

		// Paired with the unsubscription in CleanUI, so the shared ad controller stops calling
		// RefreshRV once this scene's UI is cleaned.
		TallenorAdRewardController.SharedController.RefreshRvEvent += RefreshRV;
    }

    protected override void CleanUI()
    {
        if (mUiDressIconPanel != null)
        {
            // A null category removes every icon without building new ones.
            SwitchUiDressIconButtons(mUiDressIconPanel, null);
            mUiDressIconPanel = null;
        }

        if (mUiDressCategoryPanel != null)
        {
            // With the step index out of range (for example -1 after PlayEnd), this rebuild only
            // removes the category buttons.
            SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
            mUiDressCategoryPanel = null;
        }

        TallenorAdRewardController.SharedController.RefreshRvEvent -= RefreshRV;
        base.CleanUI();
    }

    protected override bool IsSceneReadyForExit
    {
        get
        {
            if (!base.IsSceneReadyForExit)
            {
                return false;
            }

            // Exit waits until both dress panels have finished hiding; PlayEnd starts that hiding
            // through UpdateDressPanel.
            return mUiDressIconTransition.IsHided && mUiDressCategoryTransition.IsHided;
        }
    }

    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
    }

    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        // Marks the dress start as prepared for the main controller; Init cleared this flag.
        mGameMainController.CopyDressStartPrepared = true;

        var lClip = mData.BgMusicResourceName(GameBgMusicType.Activities);
		GameMainController.SharedController.PlayBgMusic(lClip, true);
        
        // Starting from -1, the forward switch moves to step 0 and builds its data. If every step
        // is empty, it ends play at once and heads to the map.
        mCurrDressUICategoryStepIndex = -1;
        SwitchDressUICategoryStep(true);

		StartCoroutine("CompleteFlurryCountTime");
    }

    protected override void PlayUpdate()
    {
        base.PlayUpdate();

        // Drives the waiting states once per frame. A branch returns to DressPlay only when its
        // conditions hold; until then it breaks and tries again on the next frame.
        switch (mPlayStatus)
        {
            case PlayStatus.DressPlay:
                break;
            case PlayStatus.DressIconPrepare:
                // Checked in order: the atlases for the current category's icons are loaded, the
                // category panel has finished hiding when a reload was asked for, and the icon
                // panel has finished hiding.
                if (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
                {
                    break;
                }
                //acquire reload mode does not show first category coming animation problem
                if (mUICategoryPanelShouldReload && !mUiDressCategoryTransition.IsHided)
                {
                    break;
                }
                if (!mUiDressIconTransition.IsHided)
                {
                    break;
                }
                // Icons are rebuilt while the icon panel is hidden. On reload, the category
                // buttons are rebuilt and only the category panel is shown; its appeared callback
                // then shows the icon panel. Both flags are cleared on reload, because the rebuild
                // already selects the current button.
                SwitchUiDressIconButtons(mUiDressIconPanel, mCurrUICategoryData);
                if (mUICategoryPanelShouldReload)
                {
                    SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
                    mUiDressCategoryTransition.Appear();
                    mUICategoryPanelShouldReload = false;
                    mUICategoryPanelShouldRefresh = false;
                }
                else
                {
                    // Without reload, the icon panel is shown directly, after the selected
                    // category button is re-synced if that was asked for.
                    if (mUICategoryPanelShouldRefresh)
                    {
                        RefreshCategoryItems();
                        mUICategoryPanelShouldRefresh = false;
                    }
                    mUiDressIconTransition.Appear();
                }
                EnableDressColorSlider();
                
                AutoFocusSceneContent();
                ResumeDressPlayStatus();
                break;
            case PlayStatus.DressPrepare:
                if (!mDressController.AllWillAddedStyleItemsIsReady)
                {
                    break;
                }
                // Applies the prepared style item changes once every item to be added has its
                // assets, then asks the main controller to clean assets.
                mDressController.UpdateStyleItems(true, false, true);
                mGameMainController.RequestCleanAssets();
                EnableDressColorSlider();
                ResumeDressPlayStatus();
                break;

            case PlayStatus.DressSkinSwitch:
                // The skin change is applied only once all switched skin items are ready; until
                // then the status stays at DressSkinSwitch.
                if (mDressController.AllWillSwitchSkinItemsIsReady)
                {
                    mDressController.UpdateDressSkin();
                    mGameMainController.RequestCleanAssets();
                    EnableDressColorSlider();
                    ResumeDressPlayStatus();
                }
			    break;
        }
    }

    protected override void PlayEnd()
    {
        // Clears the step and the category and drops to None, so PlayUpdate and touch stop. Then
        // both panels start hiding before the base ends play.
        mCurrDressUICategoryStepIndex = -1;
        mCurrUICategoryData = null;
        mPlayStatus = PlayStatus.None;
        UpdateDressPanel(true);

        base.PlayEnd();
    }

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();

        // Adds tap, drag and pinch to the gestures the base accepts.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
    }

    protected override bool AllowSceneTouch
    {
        get
        {
            // Scene gestures work only in DressPlay, not while store product info is processing,
            // and not while the color slider holds the touch.
            if (mPlayStatus != PlayStatus.DressPlay || mStoreProductInfoIsProcessing)
            {
                return false;
            }

            if (mDressColorController.IsSlideringBlock)
            {
                return false;
            }

            return base.AllowSceneTouch;
        }
    }

    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        // Returns true for every tap without calling the base.
        return true;
    }
    
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        // The pinch handler below has no AllowSceneTouch check of its own.
        if (!AllowSceneTouch)
        {
            return false;
        }

        // If the base consumes the drag, nothing below runs.
        if (base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}

		switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:

                // Any user drag cancels a running focus animation.
                if (mContentIsFocusing)
                {
                    mContentFocusForceStop = true;
                }

                // A start delta of (12, 5) rotates and (3, 9) pans; equal magnitudes pan.
                mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);

                if (!mIsDragRotating)
                {
                    // The finger's world point at the content root's depth, with x pinned to the
                    // content, so panning moves the content vertically only.
                    mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mContentRootTrans.position.z);
                    mHitPointPos.x = mContentRootTrans.position.x;
                    mHitPointOffset = mHitPointPos - mContentRootTrans.position;
                }

                break;

            case ContinuousGesturePhase.Updated:

                if (mIsDragRotating)
                {
                    // Rotates about local Y by half the horizontal delta, negated: a 40-pixel move
                    // to the right turns the character by -20 degrees.
                    mCharacterRootTrans.Rotate(0, -pDragGesture.DeltaMove.x / 2.0f, 0, Space.Self);
                }
                else
                {
                    // Keeps the start offset so the grabbed point follows the finger vertically,
                    // then clamps the content to the background edges.
                    Vector3 lHitPointPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mHitPointPos.z) - mHitPointOffset;
                    lHitPointPosition.x = mContentRootTrans.position.x;
                    mContentRootTrans.position = lHitPointPosition;
                    FitToBackgroundEdges();
                }

                break;

            case ContinuousGesturePhase.Ended:

                // Tells the main controller that a drag was used in this scene.
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);

                break;
        }

        return true;
    }

    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
		if (base.ProcessScenePinchAfterBase(pPinchGesture))
		{
			return true;
		}

		switch (pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Started:

                if (mContentIsFocusing)
                {
                    mContentFocusForceStop = true;
                }

                // The pinch centre's world point and offset are recorded the same way as for a
                // pan.
                mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPinchGesture.Position, mContentRootTrans.position.z);
                mHitPointPos.x = mContentRootTrans.position.x;
                mHitPointOffset = mHitPointPos - mContentRootTrans.position;

                break;

            case ContinuousGesturePhase.Updated:

                // Scale grows 0.8 percent per unit of pinch delta, clamped between 1 and the main
                // controller's maximum. Example: scale 1.5 and delta 25 give 1.5 * (1 + 0.2) =
                // 1.8. The offset is then multiplied by 1.8 / 1.5 = 1.2, so the point under the
                // pinch centre stays in place.
                float lNewScale = Mathf.Clamp(mContentRootTrans.localScale.x * (1.0f + pPinchGesture.Delta * 0.008f), 1.0f, mGameMainController.SceneContentScaleMaxRatio);

                mHitPointOffset *= lNewScale / mContentRootTrans.localScale.x;
                mContentRootTrans.localScale = Vector3.one * lNewScale;

                // At the minimum scale of 1, the content snaps back to its origin height and
                // depth, keeping its current x, instead of following the pinch centre.
                if (mContentRootTrans.localScale == Vector3.one)
                {
                    Vector3 lOriginPos = mContentRootOriginPos;
                    lOriginPos.x = mContentRootTrans.position.x;
                    mContentRootTrans.position = lOriginPos;
                }
                else
                {
                    mContentRootTrans.position = mHitPointPos - mHitPointOffset;
                    FitToBackgroundEdges();
                }
                break;

            case ContinuousGesturePhase.Ended:

                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);

                break;
        }

        return true;
    }

    protected override bool AllowUITouch
    {
        get
        {
            // UI buttons respond only in DressPlay, so clicks during asset loading or panel
            // transitions are dropped.
            if (mPlayStatus != PlayStatus.DressPlay)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }

    void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        // Completes the reload sequence: once the category panel has appeared, the icon panel is
        // shown if it is still hidden.
        if (mUiDressIconTransition.IsHided)
        {
            mUiDressIconTransition.Appear();
        }
    }

    void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
    }

    void OnDressCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem)
    {
        // Ignored while the category panel is mid-transition and when the selected button is
        // clicked again. Otherwise the button is selected and only the icon panel is cycled,
        // without a category reload. PlayUpdate then rebuilds the icons for the new category.
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressCategoryTransition.IsShowed)
        {
            return;
        }
        if (pItem == mCurrSelectedCategoryButton)
        {
            return;
        }
        SwitchUICategoryButton((GameUIDressCategoryFrameSpriteButton)pItem);
        UpdateDressPanel(false);
        mPlayStatus = PlayStatus.DressIconPrepare;
    }

    void OnDressCategoryButtonPressed(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem, bool pIsDown)
    {
    }

    void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
    }

    void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
        // Second link of the hide chain started by UpdateDressPanel: the category panel hides only
        // after the icon panel has hidden, and only when a reload was asked for.
        if (mUICategoryPanelShouldReload)
        {
            mUiDressCategoryTransition.Disappear();
        }
    }

	void RefreshRV()
	{
		// Runs on the ad controller's RefreshRvEvent and recomputes the lock flag of every dress
		// icon under the UI root.
		var iconList = mUiRootTrans.GetComponentsInChildren<GameUIDressIconSpriteButton>();
		foreach (GameUIDressIconSpriteButton lIconItem in iconList)
		{
			lIconItem.UpdateLockFlag();
		}
	}

    void OnDressIconItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }
        // Only GameUIDressIconSpriteButton components are wired to this handler in this file; any
        // other widget type would make the cast throw.
        var iconItem = (GameUIDressIconSpriteButton)pItem;

        //lock
        if (iconItem.Locked)
        {
            //show reward ads
            if (iconItem.IsGetFreeShowed)
            {
                // Logs the rewarded-video click with the current scene's name and the icon
                // object's name, joined by an underscore.
                Dictionary<string, object> pAdsEntryPara = new Dictionary<string, object>();
                pAdsEntryPara.Add("Video_Clicked", GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId) + "_" + iconItem.name);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Rewarded_Videos", pAdsEntryPara);

                // The callback runs when the ad coroutine reports back. It first refreshes the
                // lock flags of all icons in the same grid. On success it unlocks the clicked icon
                // and records the item as reward-unlocked in the dress controller, which later
                // lock checks consult through DressItemIsRewardUnlocked.
                GameUnlockItemController unlockItem = iconItem.GetComponent<GameUnlockItemController>();
                StartCoroutine(unlockItem.ShowRewardAdsUnlockItem((pResult) =>
                {
                    //refresh lock of all icon
                    UIGrid lIconPanel = iconItem.GetComponentInParent<UIGrid>();
                    if (lIconPanel != null)
                    {
                        var iconList = lIconPanel.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                        foreach (GameUIDressIconSpriteButton lIconItem in iconList)
                        {
                            lIconItem.UpdateLockFlag();
                        }
                    }
                    
                    if (pResult)
                    {
                        //unlock clicked one
                        iconItem.Locked = false;
                        TallenorDressStyleCategoryItemData iconData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;
                        mDressController.AddRewardUnlockDressItem(iconData.StyleItemInfo.modelItem);
                    }
                }));
            }
            else
            {
                //show store
                StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.Dresses, null));
            }
            // A click on a locked icon never changes the character or the status.
            return;
        }

        if (iconItem.ItemData is TallenorDressStyleCategoryItemData)
        {
            var iconData = (TallenorDressStyleCategoryItemData)iconItem.ItemData;

            // This name, not the item data, is the key used for the dressed check and for adding
            // or removing the item.
            string lWillDressItemName = iconItem.name;
            if (lWillDressItemName.StartsWith("_"))
            {
                lWillDressItemName = lWillDressItemName.Remove(0, 1);
            }

            // Clicking a dressed item takes it off. Clicking any other item puts it on and clears
            // its new-unlock mark, both in the asset manager and on the icon.
            if (mDressController.StyleItemIsDressed(lWillDressItemName))
            {
                mDressController.PrepareRemoveStyleItem(lWillDressItemName, iconData);
            }
            else
            {
                mDressAssetManager.DressStylePackCancelNewUnlockFlag((TallenorDressStylePackInfo)iconData.linkedIconPackBundleData.IconPackInfo, iconData.StyleItemInfo.id);
                iconItem.IsNew = false;
                mDressController.PrepareAddStyleItem(lWillDressItemName, iconData);
            }

            // Only in the vote flow: the first item picked in this scene sends the start-playing
            // event, once.
            if (mData.mIsFlowToVote && !mIsFirstSlectCloth)
            {
                mIsFirstSlectCloth = true;
                TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(Flurry_vote_slectfirst);
            }

            // The item's color is reset whether it was added or removed. PlayUpdate applies the
            // prepared change once the assets are ready.
            mDressColorController.ResetStyleItemColor(lWillDressItemName);

            mCharacterAnimationPlayer.SwitchAnimation(true);

            mPlayStatus = PlayStatus.DressPrepare;
        }
        else if (iconItem.ItemData is TallenorDressSkinCategoryItemData)
        {
            var iconData = (TallenorDressSkinCategoryItemData)iconItem.ItemData;
            // Clicking the current skin does nothing and leaves the status at DressPlay.
            if (mDressController.StyleItemIsSkinned(iconData.SkinItemInfo.name))
            {
                return;
            }

            mDressController.PrepareSwitchSkin(iconData);

            mCharacterAnimationPlayer.SwitchAnimation(true);

            mPlayStatus = PlayStatus.DressSkinSwitch;
        }
    }

    void OnDressIconItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }

        if (pItem is GameUIDressIconSpriteButton)
        {
            GameUIDressIconSpriteButton lIconItem = (GameUIDressIconSpriteButton)pItem;
            lIconItem.Pressed = pIsDown;
        }
    }

    void OnDressIconClearItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }
        if (pItem is GameUIDressIconSpriteButton)
        {
            GameUIDressIconSpriteButton lIconItem = (GameUIDressIconSpriteButton)pItem;
            lIconItem.Pressed = pIsDown;
        }
    }

    void OnDressIconClearItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        if (!mUiDressIconTransition.IsShowed)
        {
            return;
        }

        // Removes every style item of the current UI category. The DressPrepare branch then
        // applies this change the same way as a single removal.
        mDressController.PrepareRemoveStyleItemsByUICategory(mCurrUICategoryData);

        mPlayStatus = PlayStatus.DressPrepare;
    }

    public override void OnMainStoreFinished(GameStoreSceneManager.MainStoreFinishedState pState)
    {
        // After a successful purchase, each style icon in the open icon grid recomputes Locked: it
        // stays locked only if its model pack is still locked and no reward ad unlocked it. Other
        // finish states only reach the base.
        switch (pState)
        {
            case GameStoreSceneManager.MainStoreFinishedState.BuySuccessful:
                UIGrid lIconPanel = mUiDressIconPanel.GetComponentInChildren<UIGrid>();
                if (lIconPanel != null)
                {
                    GameUIDressIconSpriteButton[] lIconItems = lIconPanel.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                    foreach (GameUIDressIconSpriteButton lIconItem in lIconItems)
                    {
                        TallenorDressIconCategoryItemData lItemData = lIconItem.ItemData;
                        if (lItemData is TallenorDressStyleCategoryItemData)
                        {
                            var lStyleCategoryData = (TallenorDressStyleCategoryItemData) lItemData;
                            TallenorDressStyleItemInfo lStyleItemInfo = ((TallenorDressStyleCategoryItemData) lItemData).StyleItemInfo;
                            lIconItem.Locked = mDressAssetManager.DressModelPackIsLocked(lStyleItemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(lStyleCategoryData.StyleItemInfo.modelItem);
                        }
                    }
                }
                break;
        }
        base.OnMainStoreFinished(pState);
    }

    public override void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState)
    {
        // Same lock recomputation as OnMainStoreFinished, for purchases made in the mini store.
        switch (pState)
        {
            case GameMiniStoreManager.FinishedState.BuySuccessful:
                UIGrid lIconPanel = mUiDressIconPanel.GetComponentInChildren<UIGrid>();
                if (lIconPanel != null)
                {
                    GameUIDressIconSpriteButton[] lIconItems = lIconPanel.GetComponentsInChildren<GameUIDressIconSpriteButton>();
                    foreach (GameUIDressIconSpriteButton lIconItem in lIconItems)
                    {
                        TallenorDressIconCategoryItemData lItemData = lIconItem.ItemData;
                        if (lItemData is TallenorDressStyleCategoryItemData)
                        {
                            var lStyleCategoryData = (TallenorDressStyleCategoryItemData)lItemData;
                            TallenorDressStyleItemInfo lStyleItemInfo = ((TallenorDressStyleCategoryItemData)lItemData).StyleItemInfo;
                            lIconItem.Locked = mDressAssetManager.DressModelPackIsLocked(lStyleItemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(lStyleCategoryData.StyleItemInfo.modelItem);
                        }
                    }
                }
                break;
        }
        base.OnMiniStoreFinished(pState);
    }

    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool lProcessed = true;

        // Back and Next move one category step. Map sends the vote-home event when in the vote
        // flow, then leaves for the map. Any other id is passed to the base.
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Back:
                SwitchDressUICategoryStep(false);
                break;
            case GameButtonId.Common_Next:
                SwitchDressUICategoryStep(true);
                break;
            case GameButtonId.Common_Map:
                if (mData.mIsFlowToVote)
                {
                    TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(Flurry_vote_home);
                }
                EnterGameScene(GameSceneId.Map);
                break;

            default:
                lProcessed = false;
                break;
        }

        if (!lProcessed)
        {
            lProcessed = base.ProcessButtonClick(pButton);
        }

        return lProcessed;
    }

    public override bool ProcessBackEvent()
    {
        // The base gets the first chance. Outside DressPlay the event is not handled here. While
        // the designer word panel exists, the back key is consumed with no action; otherwise it
        // acts like the Back button.
        if (base.ProcessBackEvent())
        {
            return true;
		}
        if (mPlayStatus != PlayStatus.DressPlay)
        {
            return false;
        }

        if (wordPanel != null)
        {
            return true;
        }

        SwitchDressUICategoryStep(false);
        return true;
    }

    void InitUICategoryStepData()
    {
        // Builds the step data for mCurrDressUICategoryStepIndex: which UI categories of that main
        // category have icons to show, and which icons. Past the last step there is nothing to
        // build, and this check also ends the skip recursion at the bottom.
        if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
        {
            return;
        }

        if (mDressUICategoryStepDatas == null)
        {
            mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length];
        }

        GameDressUICategoryStepData lDressStepData = new GameDressUICategoryStepData();
        // Step 0 starts empty. Later steps first copy the dressed slot info of the step before,
        // which must already be stored, so the compatibility checks below take earlier choices
        // into account.
        if (mCurrDressUICategoryStepIndex > 0)
        {
            lDressStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo);
        }

        var lDressMainCategory = mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex];
        Dictionary<GameDressSubCategory, string> lSubCategoryInfos = mData.DressUISubCategoryInfos(lDressMainCategory);
        foreach (var lSubCategoryInfo in lSubCategoryInfos.Values)
        {
            // Categories come from the scene-specific lookup. A category that is missing, hidden
            // from the panel or without item packs is skipped.
            TallenorUIDressCategoryData lUICategoryData = GetCurrSceneCategoryDate(lSubCategoryInfo);
            if (lUICategoryData == null || !lUICategoryData.ShouldShowInPanel)
            {
                continue;
            }

            var lCategoryItemPackDatas = lUICategoryData.CategoryItemPackDatas;
            if (lCategoryItemPackDatas == null || lCategoryItemPackDatas.Count <= 0)
            {
                continue;
            }

            var lIconCategoryItemDatas = new List<TallenorDressIconCategoryItemData>();
            foreach (TallenorDressCategoryItemPackData lCategoryItemPack in lCategoryItemPackDatas)
            {
                if (!lDressStepData.IsCompatibleWithCategoryData(lCategoryItemPack))
                {
                    continue;
                }

                Dictionary<string, TallenorDressIconCategoryItemData> lItemDatas = lCategoryItemPack.ItemDatas;
                foreach (TallenorDressIconCategoryItemData lItemData in lItemDatas.Values)
                {
                    // An icon needs both an icon name and an atlas entry. Icons not compatible
                    // with the step, and style icons whose model pack is hidden, are left out.
                    if (string.IsNullOrEmpty(lItemData.itemInfo.icon) || string.IsNullOrEmpty(lItemData.itemInfo.iconInUiAtlas))
                    {
                        continue;
                    }

                    if (!lDressStepData.IsCompatibleWithIconItemData(lItemData))
                    {
                        continue;
                    }

                    var lStyleItemData = lItemData as TallenorDressStyleCategoryItemData;
                    if (lStyleItemData != null && mDressAssetManager.DressModelPackIsHidden(lStyleItemData.StyleItemInfo.modelPack))
                    {
                        continue;
                    }

                    lIconCategoryItemDatas.Add(lItemData);
                }

                lDressStepData.AddAvailableIconItemDatas(lUICategoryData, lIconCategoryItemDatas);
            }
        }

        // The data is stored even when it is empty, so going back can see that this step has
        // nothing and skip it.
        mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = lDressStepData;

        //没有有效数据的跳过
        if (!lDressStepData.HasAvailableIconItemData)
        {
            // Example with five steps where step 2 is empty: the index moves to 3 and step 3 is
            // built. If steps 3 and 4 are empty too, the index ends at 5 and the caller leaves for
            // the map.
            mCurrDressUICategoryStepIndex++;
            InitUICategoryStepData();
        }
    }

    void SwitchDressUiCategoryButtons(UIPanel pUIPanel)
    {
        // Rebuilds the category buttons for the current step and resets the panel's scroll
        // position. Old buttons are deactivated before Destroy, because Destroy takes effect only
        // at the end of the frame. An inactive button stops showing at once and is skipped by
        // GetComponentsInChildren calls later in the same frame.
        UIGrid lUICategoryroot = pUIPanel.GetComponentInChildren<UIGrid>();

        GameUIDressCategoryFrameSpriteButton[] lPreItems = lUICategoryroot.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        foreach (GameUIDressCategoryFrameSpriteButton lPreItem in lPreItems)
        {
            lPreItem.gameObject.SetActive(false);
            Destroy(lPreItem.gameObject);
        }

        // With the index out of range, as after PlayEnd or from CleanUI, the panel is left empty.
        if (mCurrDressUICategoryStepIndex < 0 || mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
        {
            return;
        }


        bool lSoundIsOn = mMainController.MusicIsOn;

        var lUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
        foreach (TallenorUIDressCategoryData iUICategoryData in lUICategoryDatas)
        {
            var lCategoryItemObject = lUICategoryroot.gameObject.AddChild(uiCategoryButtonObjectPrefab);
            if (lCategoryItemObject == null)
            {
                continue;
            }

            GameUIDressCategoryFrameSpriteButton lCategoryItem = lCategoryItemObject.GetComponent<GameUIDressCategoryFrameSpriteButton>();
            // Each button carries its category data, and its clicks go to
            // OnDressCategoryButtonClicked.
            lCategoryItem.onWidgetClicked += OnDressCategoryButtonClicked;
            lCategoryItem.onWidgetPressed += OnDressCategoryButtonPressed;
            lCategoryItem.ItemUiAtlas = mNeedMatchedUIAtlas;
            lCategoryItem.ItemData = iUICategoryData;

            UIPlaySound lPlaySound = lCategoryItem.GetComponent<UIPlaySound>();
            if (lPlaySound != null)
            {
                lPlaySound.enabled = lSoundIsOn;
            }
            UISprite lCategoryItemSprite = lCategoryItemObject.GetComponent<UISprite>();
            // Automatic collider sizing is turned off and a fixed 128 by 120 collider is set
            // instead.
            lCategoryItemSprite.autoResizeBoxCollider = false;
            BoxCollider lCategoryItemBoxCollider = lCategoryItemObject.GetComponent<BoxCollider>();
            lCategoryItemBoxCollider.size = new Vector3(128 , 120 , 0);

            // The button for the current category is selected right away, which also sets
            // mCurrSelectedCategoryButton.
            if (mCurrUICategoryData == iUICategoryData)
            {
                SwitchUICategoryButton(lCategoryItem);
            }
        }

        // The panel goes back to its recorded origin height with a zero clip offset, so a new step
        // starts unscrolled. The grid repositions itself on its next update.
        Vector3 lCategoryPanelPos = pUIPanel.transform.localPosition;
        lCategoryPanelPos.y = mUiDressCategoryPanelOriginPosY;
        pUIPanel.transform.localPosition = lCategoryPanelPos;
        pUIPanel.clipOffset = Vector2.zero;

        lUICategoryroot.repositionNow = true;
    }

    void SwitchUiDressIconButtons(UIPanel pUIPanel, TallenorUIDressCategoryData pUICategoryData)
    {
        // Replaces the icon buttons with those for pUICategoryData in the current step; with null
        // it only removes them. The bundle data of removed icons is collected and their item data
        // cleared. The cleanup of unused data runs only at the end, after the new icons have their
        // data.
        UIGrid lIconPanel = pUIPanel.GetComponentInChildren<UIGrid>();

        List<TallenorAssetBundleRefData> lPreAssetBundleRefDatas = new List<TallenorAssetBundleRefData>();
        GameUIDressIconSpriteButton[] lPreIconItems = lIconPanel.GetComponentsInChildren<GameUIDressIconSpriteButton>();
        foreach (GameUIDressIconSpriteButton lIconItem in lPreIconItems)
        {
            if (lIconItem.ItemData != null && lIconItem.ItemData.linkedIconPackBundleData != null)
            {
                lPreAssetBundleRefDatas.Add(lIconItem.ItemData.linkedIconPackBundleData);
                lIconItem.ItemData = null;
            }

            lIconItem.gameObject.SetActive(false);
            Destroy(lIconItem.gameObject);
        }

        if (pUICategoryData != null)
        {
            bool lSoundIsOn = mMainController.MusicIsOn;

            //事物
            if (mData.DressUICategoryAllowCleaned(pUICategoryData.Name))
            {
                GameObject lClearItemObject = lIconPanel.gameObject.AddChild(uiIconClearItemObjectPrefab);
                lClearItemObject.name = "__Clear";
                GameUIDressIconSpriteButton lClearItem = lClearItemObject.GetComponent<GameUIDressIconSpriteButton>();

                Vector3 v = lClearItemObject.transform.position;
                v.y = 75;

                lClearItem.onWidgetClicked += OnDressIconClearItemClicked;
                lClearItem.onWidgetPressed += OnDressIconClearItemPressed;

                UIPlaySound lClearItemPlaySound = lClearItem.GetComponent<UIPlaySound>();
                if (lClearItemPlaySound != null)
                {
                    lClearItemPlaySound.enabled = lSoundIsOn;
                }
                UISprite lClearItemSprite = lClearItemObject.GetComponent<UISprite>();
                lClearItemSprite.autoResizeBoxCollider = false;
                BoxCollider lClearItemBoxCollider = lClearItemObject.GetComponent<BoxCollider>();
                lClearItemBoxCollider.size = new Vector3(200, 150, 0);
            }


            //事物
            var lIconItemDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].GetAvailableIconItemDatas(pUICategoryData);
            // Icons come from the step data built in InitUICategoryStepData. The sprite size from
            // mData is applied only when mData has an entry for this category.
            bool lInfoContains = mData.GetContainsInfo(pUICategoryData.Name);
            Vector2 lIconSpriteSize = mData.GetIconInfo(pUICategoryData.Name);
            foreach (TallenorDressIconCategoryItemData iIconItemData in lIconItemDatas)
            {
                GameObject lIconItemObject = lIconPanel.gameObject.AddChild(uiIconItemObjectPrefab);
                if (lIconItemObject == null)
                {
                    continue;
                }

                GameUIDressIconSpriteButton lIconItem = lIconItemObject.GetComponent<GameUIDressIconSpriteButton>();
                lIconItem.onWidgetClicked += OnDressIconItemClicked;
                lIconItem.onWidgetPressed += OnDressIconItemPressed;
                lIconItem.ItemData = iIconItemData;
                // Index is the number in the last three characters of the item name, so a name
                // ending in 012 gives 12. Substring throws for names shorter than three
                // characters, and int.Parse throws when those characters are not digits.
                lIconItem.Index = int.Parse(iIconItemData.itemInfo.name.Substring(iIconItemData.itemInfo.name.Length - 3));
                if (lInfoContains)
                {
                    lIconItem.setSpriteSize(lIconSpriteSize);
                }
                if (iIconItemData is TallenorDressStyleCategoryItemData)
                {
                    TallenorDressStyleCategoryItemData lStyleItemData = (TallenorDressStyleCategoryItemData) iIconItemData;
                    TallenorDressStyleItemInfo lStyleItemInfo = ((TallenorDressStyleCategoryItemData) iIconItemData).StyleItemInfo;
                    // A style icon is selected when its item is dressed. It is locked when its
                    // model pack is locked and no reward unlocked the item, and it is marked new
                    // only when unlocked and flagged as newly unlocked.
                    lIconItem.Selected = mDressController.StyleItemIsDressed(iIconItemData.itemInfo.name);
                    lIconItem.Locked = mDressAssetManager.DressModelPackIsLocked(lStyleItemInfo.modelPack) && !mDressController.DressItemIsRewardUnlocked(lStyleItemData.StyleItemInfo.modelItem);
                    lIconItem.IsNew = !lIconItem.Locked && mDressAssetManager.DressStylePackIsItemNewUnlocked((TallenorDressStylePackInfo) lStyleItemData.linkedIconPackBundleData.IconPackInfo, lStyleItemInfo.id);
                }
                else if (iIconItemData is TallenorDressSkinCategoryItemData)
                {
                    // A skin icon is selected when that skin is worn.
                    lIconItem.Selected = mDressController.StyleItemIsSkinned(iIconItemData.itemInfo.name);
                }
                // Unlocked icons get a leading underscore and locked ones do not. The click
                // handler strips one leading underscore before using the name as the style item
                // key.
                lIconItem.name =  (lIconItem.Locked?string.Empty:"_") +  iIconItemData.itemInfo.name;

                UIPlaySound lIconItemPlaySound = lIconItem.GetComponent<UIPlaySound>();
                if (lIconItemPlaySound != null)
                {
                    lIconItemPlaySound.enabled = lSoundIsOn;
                }

                UISprite lIconItemSprite = lIconItemObject.GetComponent<UISprite>();
                lIconItemSprite.autoResizeBoxCollider = false;
                BoxCollider lIconItemBoxCollider = lIconItemObject.GetComponent<BoxCollider>();
                lIconItemBoxCollider.size = new Vector3(200, 150, 0);
            }

            //数据重新设置
            if (pUICategoryData is TallenorUIDressStyleCategoryData)
            {
                // Style icons are sorted by object name, and skin icons keep their creation order.
                lIconPanel.sorting = UIGrid.Sorting.Alphabetic;
            }
            else if (pUICategoryData is TallenorUIDressSkinCategoryData)
            {
                lIconPanel.sorting = UIGrid.Sorting.None;
            }

            lIconPanel.repositionNow = true;

            Vector3 lIconPanelPos = pUIPanel.transform.localPosition;
            lIconPanelPos.y = mUiDressIconPanelOriginPosY;
            pUIPanel.transform.localPosition = lIconPanelPos;
            pUIPanel.clipOffset = Vector2.zero;
            if (pUICategoryData.IsNew)
            {
                // Rows are rounded up: 7 items with maxPerLine 3 give (7 + 3 - 1) / 3 = 3 rows.
                // The offset is rows * cellHeight, so with cellHeight 150 it is 3 * 150 = 450,
                // and the panel starts that far above its origin.
                int lNum = (lIconItemDatas.Count + lIconPanel.maxPerLine - 1) / lIconPanel.maxPerLine;
                float lOffsetY = lNum * lIconPanel.cellHeight;
                // The panel moves up by the offset while its clip offset moves down by the same
                // amount. DressIconPanelAppear then springs to localPosition.y plus clipOffset.y,
                // which is the origin again.
                pUIPanel.transform.localPosition += new Vector3(0, lOffsetY, 0);
                pUIPanel.clipOffset -= new Vector2(0, lOffsetY);
            }
        }

        // The removed icons' bundle data and unused atlases are cleaned only after the new icons
        // hold their data.
        foreach (TallenorAssetBundleRefData lAssetBundleRefData in lPreAssetBundleRefDatas)
        {
            lAssetBundleRefData.CleanAllUnusedDatas();
        }
        mDressAssetManager.CleanAllUnusedUiAtlasDatas();
        mGameMainController.RequestCleanAssets();
    }

    bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton)
    {
        // Deselects the previous button, selects the given one and makes its data the current
        // category; it always returns true. With no previous button and a null argument,
        // mCurrUICategoryData is left as it was.
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = false;
            mCurrUICategoryData = null;
        }

        mCurrSelectedCategoryButton = pCategoryButton;
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = true;
            mCurrUICategoryData = mCurrSelectedCategoryButton.ItemData;
        }
        
        return true;
    }

    void UpdateIdleAnimation()
    {
        // Enables the idle player and loads the pose data that matches the scene type.
        mCharacterAnimationPlayer.enabled = true;
        if (CurType == SceneType.DressScene)
        {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterDressPoseAnimPlayerData, true, true);
        }
        else if (CurType == SceneType.MakeScene)
        {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakePoseAnimPlayerData, true, true);
        }
    }

    void SwitchDressUICategoryStep(bool pToNext)
    {
        // Moves one step forward or back. Running off either end sets mIsClickOnMap to false,
        // schedules the map and ends play.
        if (pToNext)
        {
            mCurrDressUICategoryStepIndex++;
            // Building the step may move the index further forward past empty steps, so the index
            // is checked again afterwards.
            if (mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
            {
                InitUICategoryStepData();
            }
            if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
            {
                mData.mIsClickOnMap = false;
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                return;
            }
        }
        else
        {
            mCurrDressUICategoryStepIndex--;
            // Going back skips steps stored as empty, reading the entries the forward path stored.
            // From step 0 the index becomes -1 and play ends.
            while (mCurrDressUICategoryStepIndex >= 0 && !mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].HasAvailableIconItemData)
            {
                mCurrDressUICategoryStepIndex--;
            }
            if (mCurrDressUICategoryStepIndex < 0)
            {
                mData.mIsClickOnMap = false;
                mGameMainController.WillSwitchNextScene(GameSceneId.Map);
                PlayEnd();
                return;
            }
        }

        List<TallenorUIDressCategoryData> lUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
        // Steps without available icons are skipped going forward (InitUICategoryStepData) and
        // going back (above), so this step has at least one category.
        mCurrUICategoryData = lUICategoryDatas[0];
        // Clearing the selected button lets SwitchDressUiCategoryButtons select the first
        // category's new button without deselecting a button that is being destroyed.
        mCurrSelectedCategoryButton = null;
        mPlayStatus = PlayStatus.DressIconPrepare;
        UpdateDressPanel(true);

        UpdateIdleAnimation();
    }

    void UpdateDressPanel(bool pReloadCategory)
    {
        // Starts the hide chain: the icon panel hides now, and the category panel follows in
        // OnDressIconPanelDisappeared when pReloadCategory is true. The color slider stays hidden
        // until PlayUpdate enables it again.
        mUICategoryPanelShouldReload = pReloadCategory;
        mUiDressIconTransition.Disappear();
        DisableDressColorSlider();
    }

    IEnumerator DressIconPanelAppear(float pNormalizedTime, Action pEndAction)
    {
        // Appear coroutine for the icon panel's transition player. The scroll view is disabled so
        // it does not move the panel while SpringPanel does, and it is enabled again after
        // pEndAction runs.
        UIScrollView scrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        scrollView.enabled = false;
        UIPanel panel = mUiDressIconTransition.GetComponent<UIPanel>();
        Vector3 pos = panel.transform.localPosition;
        // The target adds the clip offset to the local y. After a 450 new-category shift the panel
        // is at origin plus 450 with clip offset -450, so the target is the origin.
        pos.y += panel.clipOffset.y;
        SpringPanel springPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, pos, 13.0f);

        bool finished = false;
        springPanel.onFinished = () =>
        {
            finished = true;
        };
        // The loop waits for the spring's onFinished callback before the end action runs.
        while (!finished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (pEndAction != null)
        {
            pEndAction();
        }
        scrollView.enabled = true;
    }

    IEnumerator DressIconPanelDisappear(float pNormalizedTime, Action pEndAction)
    {
        UIScrollView scrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        scrollView.enabled = false;
        UIPanel panel = mUiDressIconTransition.GetComponent<UIPanel>();
        Vector3 pos = panel.transform.localPosition;
        // The target lies a full clip-region height below the resting position. With clip offset 0
        // and a region 600 high, the panel springs 600 units down.
        pos.y += (panel.clipOffset.y - panel.baseClipRegion.w);
        SpringPanel springPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, pos, 13.0f);

        bool finished = false;
        springPanel.onFinished = () =>
        {
            finished = true;
        };
        while (!finished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (pEndAction != null)
        {
            pEndAction();
        }
        scrollView.enabled = true;
    }

    protected void SelectDressIconCategoryItemIcon(TallenorDressStyleCategoryItemData pItemData)
    {
        // Looks through every step's UI categories for the one whose item packs hold pItemData; a
        // sub-category is searched only if its key equals the item's category name. The first
        // match becomes the current category and step. A miss is only logged.
        bool lItemIconIsFound = false;
        bool lCategoryIsChanged = false;

        GameDressMainCategory[] lMainCategories = mData.DressCategoryStepOrders;
        for (int i = 0; i < lMainCategories.Length; i++)
        {
            Dictionary<GameDressSubCategory, string> lSudCategoryInfos =
                mData.DressUISubCategoryInfos(mData.DressCategoryStepOrders[i]);

            foreach (string lSubCategoryInfo in lSudCategoryInfos.Values)
            {
                TallenorUIDressCategoryData lUICategoryData = GetCurrSceneCategoryDate(lSubCategoryInfo);
                if (lUICategoryData == null || !lUICategoryData.ShouldShowInPanel)
                {
                    continue;
                }
                if (!pItemData.StyleItemInfo.category.Equals(lSubCategoryInfo))
                {
                    continue;
                }
                var lCategoryItemPackDatas = lUICategoryData.CategoryItemPackDatas;
                if (lCategoryItemPackDatas == null || lCategoryItemPackDatas.Count <= 0)
                {
                    continue;
                }
                foreach (TallenorDressCategoryItemPackData lCategoryItemPack in lCategoryItemPackDatas)
                {
                    Dictionary<string, TallenorDressIconCategoryItemData> lItemDatas = lCategoryItemPack.ItemDatas;
                    foreach (TallenorDressIconCategoryItemData lItemData in lItemDatas.Values)
                    {
                        if (lItemData == pItemData)
                        {
                            lItemIconIsFound = true;
                            if (mCurrDressUICategoryStepIndex != i)
                            {
                                lCategoryIsChanged = true;
                            }

                            mCurrUICategoryData = lUICategoryData;
                            mCurrDressUICategoryStepIndex = i;
                            break;
                        }
                    }
                }
                // The break leaves only the item loop, so the remaining packs are still scanned;
                // this flag then stops the sub-category and step loops.
                if (lItemIconIsFound)
                {
                    break;
                }
            }
            if (lItemIconIsFound)
            {
                break;
            }
        }

        if (lItemIconIsFound)
        {
            // The category panel reloads only when the step changed. The refresh flag re-syncs the
            // category button, and PlayUpdate rebuilds the icons.
            UpdateDressPanel(lCategoryIsChanged);
            mUICategoryPanelShouldRefresh = true;
            mPlayStatus = PlayStatus.DressIconPrepare;
        }
        else
        {
            Debug.Log("Can't find Category - " + pItemData.itemInfo.name);
        }
    }

    void RefreshCategoryItems()
    {
        // Selects the category button whose data is the current category.
        UIGrid lPanel = mUiDressCategoryPanel.GetComponentInChildren<UIGrid>();
        GameUIDressCategoryFrameSpriteButton[] lPanelItems = lPanel.gameObject.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        foreach (GameUIDressCategoryFrameSpriteButton lPanelItem in lPanelItems)
        {
            if (lPanelItem.ItemData == mCurrUICategoryData)
            {
                SwitchUICategoryButton(lPanelItem);
                break;
            }
        }
    }

    private TallenorDressIconCategoryItemData GetSelectedDressIconCategoryItem(TallenorUIDressCategoryData pUICategoryData)
    {
        // Returns the first item of the current category that the dress controller reports as
        // dressed, scanning packs in list order and items in dictionary order. Returns null when
        // the argument is null or nothing is dressed. The packs are read from mCurrUICategoryData.
        if (pUICategoryData == null)
        {
            return null;
        }

        List<TallenorDressCategoryItemPackData> lCategoryItemPackDatas = mCurrUICategoryData.CategoryItemPackDatas;
        if (lCategoryItemPackDatas != null && lCategoryItemPackDatas.Count > 0)
        {
            foreach (TallenorDressCategoryItemPackData lCategoryItemPack in lCategoryItemPackDatas)
            {
                Dictionary<string, TallenorDressIconCategoryItemData> lItemDatas = lCategoryItemPack.ItemDatas;
                foreach (TallenorDressIconCategoryItemData lItemData in lItemDatas.Values)
                {
                    if (mDressController.StyleItemIsDressed(lItemData.itemInfo.name))
                    {
                        return lItemData;
                    }
                }
            }
        }

        return null;
    }

    private void EnableDressColorSlider()
    {
        // Shows the color slider for the dressed item of the current category. The slider is
        // hidden when the category does not support color change or nothing is dressed. When
        // UpdateDressColorSlider fails, the method returns without showing it, and with no current
        // category nothing changes.
        if (mCurrUICategoryData == null)
        {
            return;
        }

        if (!mData.GetDressSupportChangeColor(mCurrUICategoryData.Name))
        {
            DisableDressColorSlider();
            return;
        }

        TallenorDressIconCategoryItemData lSelectedItem = GetSelectedDressIconCategoryItem(mCurrUICategoryData);
        if ( lSelectedItem == null)
        {
            Debug.Log("Can't find any CategoryItem is selected.");
            DisableDressColorSlider();
            return;
        }

        mDressColorController.ItemData = lSelectedItem;
        if (!mDressColorController.UpdateDressColorSlider())
        {
            return;
        }

        mDressColorController.ShowColorSlider(true);
    }

    private TallenorUIDressCategoryData GetCurrSceneCategoryDate(string key)
    {
        // Returns null for any scene type other than the two handled, and callers then skip that
        // category.
        if (CurType == SceneType.DressScene)
        {
            return mDressAssetManager.DressUICategoryData(key);
        }
        else if (CurType == SceneType.MakeScene)
        {
            return  mDressAssetManager.MakeUICategoryData(key);
        }
        return null;
    }

    private void DisableDressColorSlider()
    {
		mDressColorController.ShowColorSlider(false);
    }

    IEnumerator ActiveDressColorSlider()
    {
        while (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
        {
            yield return new WaitForEndOfFrame();
        }

        TallenorDressIconCategoryItemData lSelectedItem = GetSelectedDressIconCategoryItem(mCurrUICategoryData);
        if (lSelectedItem == null)
        {
            Debug.Log("Can't find any CategoryItem is selected.");
            DisableDressColorSlider();
            yield break;
        }

        mDressColorController.ItemData = lSelectedItem;
        if (!mDressColorController.UpdateDressColorSlider())
        {
            yield break;
        }

        while (!mUiDressIconTransition.IsShowed)
        {
            yield return new WaitForEndOfFrame();
        }

        mDressColorController.ShowColorSlider(true);
    }

    void MakeCharacterFaceToCamera()
    {
        if (mCharacterAutoYaw != null)
        {
            Vector3 lViewPos = mCharacterAutoYaw.uiCamera.WorldToViewportPoint(mCharacterTrans.position);
            mCharacterTrans.localRotation = Quaternion.Euler(10 / mCharacterTrans.lossyScale.x, (lViewPos.x * 2 - 1) * mCharacterAutoYaw.yawAmount, 0);
        }
    }

    void AutoFocusSceneContent()
    {
        // A style category focuses using the info of its first category name; any other category
        // data uses the info stored under skin. A duration of -1 makes FocusSceneContent derive
        // one.
        if (mCurrUICategoryData == null)
        {
            return;
        }
        if (mCurrUICategoryData is TallenorUIDressStyleCategoryData)
        {
            string lCategory = mCurrUICategoryData.Categories[0];
            TallenorDressGlobalCatetoryInfo lCateInfo = mDressAssetManager.GetDressCategoryInfo(lCategory);
            Debug.LogWarning(lCateInfo.focusPos + "=======" + lCateInfo.focusAngle);
            StartCoroutine(FocusSceneContent(lCateInfo.focusPos, Vector3.one * lCateInfo.focusScale,lCateInfo.focusAngle, -1));
        }
        else
        {
            TallenorDressGlobalCatetoryInfo lCateInfo = mDressAssetManager.GetDressCategoryInfo("skin");
            StartCoroutine(FocusSceneContent(lCateInfo.focusPos, Vector3.one * lCateInfo.focusScale, lCateInfo.focusAngle, -1));
        }
    }

    IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale,  float pCharacterAngle, float pDuration)
    {
        // Animates the content root's position and scale and the character's yaw toward a focus
        // pose. A request made while another animation runs asks that one to stop and waits until
        // it clears the busy flag.
        if (mContentIsFocusing)
        {
            mContentFocusForceStop = true;
        }

        while (mContentIsFocusing)
        {
            yield return new WaitForEndOfFrame();
        }

        mContentIsFocusing = true;

        Vector3 lCharacterEulerAngles = mCharacterRootTrans.localEulerAngles;
        lCharacterEulerAngles.y = TallenorGlobalDefs.WrapAngle(lCharacterEulerAngles.y);
        pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);

        float lCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - lCharacterEulerAngles.y);

        if (pDuration < 0)
        {
            // The derived duration is a quarter of the distance to the target, plus the scale
            // distance, plus the turn in units of 90 degrees, clamped to 1 to 2 seconds. Example:
            // distance 2, scale from one to 1.5 on all axes and a 45-degree turn give 0.5 + 0.866
            // + 0.5 = 1.866 seconds.
            pDuration = Vector3.Distance(pPosition, mContentRootTrans.localPosition) / 4;
            pDuration += Vector3.Distance(pScale, mContentRootTrans.localScale);
            pDuration += Mathf.Abs(lCharacterAngle) / 90;
            pDuration = Mathf.Clamp(pDuration, 1.0f, 2.0f);
        }

        float lDeltaTime = 0;
        while (lDeltaTime < pDuration)
        {
            yield return new WaitForEndOfFrame();

            lDeltaTime += Time.deltaTime;

            // Each frame lerps from the current value with t = elapsed / duration, so the motion
            // eases out; t reaches 1 by the end of the loop.
            mContentRootTrans.localPosition = Vector3.Lerp(mContentRootTrans.localPosition, pPosition, lDeltaTime / pDuration);
            mContentRootTrans.localScale = Vector3.Lerp(mContentRootTrans.localScale, pScale, lDeltaTime / pDuration);

            lCharacterEulerAngles.y = Mathf.Lerp(lCharacterEulerAngles.y, pCharacterAngle, lDeltaTime / pDuration);
            // Only the yaw is animated; x and z are taken from the current rotation.
            lCharacterEulerAngles.x = mCharacterRootTrans.localEulerAngles.x;
            lCharacterEulerAngles.z = mCharacterRootTrans.localEulerAngles.z;
            mCharacterRootTrans.localEulerAngles = lCharacterEulerAngles;

            FitToBackgroundEdges();

            // A force stop ends the animation after this frame's step, without snapping to the
            // target.
            if (mContentFocusForceStop)
            {
                mContentFocusForceStop = false;
                mContentIsFocusing = false;
                yield break;
            }
        }

        // After the loop, the content snaps exactly to the target and is then clamped to the
        // background edges.
        mContentRootTrans.localPosition = pPosition;
        mContentRootTrans.localScale = pScale;
        lCharacterEulerAngles.y = pCharacterAngle;
        lCharacterEulerAngles.x = mCharacterRootTrans.localEulerAngles.x;
        lCharacterEulerAngles.z = mCharacterRootTrans.localEulerAngles.z;
        mCharacterRootTrans.localEulerAngles = lCharacterEulerAngles;
        FitToBackgroundEdges();

        mContentIsFocusing = false;
    }

    void FitToBackgroundEdges()
    {
        // Recomputes where the background's upper and lower usable edges are on screen and
        // compares them with the values recorded in InitBackground. If the upper edge is below its
        // recorded screen Y, the content root moves by the world Y difference that puts it back;
        // otherwise the lower edge is checked the same way. Only one edge is corrected per call,
        // and x and z are never changed.
        if (mBackgroundTrans == null || mContentRootTrans == null)
        {
            return;
        }

        float lOffset = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;

        Vector3 lPosition = mBackgroundTrans.localPosition;
        lPosition.y += lOffset;
        lPosition = mBackgroundRootTrans.TransformPoint(lPosition);
        Vector3 lScreenPos = mMainCamera.WorldToScreenPoint(lPosition);
        if (lScreenPos.y < mBackgroundUpperEdgeScreenPosY)
        {
            // The shift is the world point at the recorded screen height (screen centre, the
            // edge's depth) minus the edge's world point.
            Vector3 lOffsetPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundUpperEdgeScreenPosY), lPosition.z) - lPosition;
            lOffsetPos.x = 0;
            lOffsetPos.z = 0;
            mContentRootTrans.position += lOffsetPos;
        }
        else
        {
            lPosition = mBackgroundTrans.localPosition;
            lPosition.y -= lOffset;
            lPosition = mBackgroundRootTrans.TransformPoint(lPosition);
            lScreenPos = mMainCamera.WorldToScreenPoint(lPosition);
            if (lScreenPos.y > mBackgroundLowerEdgeScreenPosY)
            {
                Vector3 lOffsetPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundLowerEdgeScreenPosY), lPosition.z) - lPosition;
                lOffsetPos.x = 0;
                lOffsetPos.z = 0;
                mContentRootTrans.position += lOffsetPos;
            }
        }
    }

    void ResumeDressPlayStatus()
    {
        // Back to the idle state in which UI and scene touch are accepted.
        mPlayStatus = PlayStatus.DressPlay;
    }

	void showDesignerWord()
	{
        // Make scenes skip this entirely. In dress scenes the vote flow flag is cleared, then set
        // again only when an enter-dress tip is pending. In that case the Home button and the
        // title are shown, the word tip is scheduled, and the controller's flags are flipped so
        // the tip shows only once. With no pending tip the Home button is hidden.
        if (CurType == SceneType.MakeScene)
        {
            return;
        }
        mData.mIsFlowToVote = false;
        GameObject lVote = mUiRootTrans.FindChild("Anchor-BottomLeft/Panel/UI - Sprite Button - Home").gameObject;
		if (GameVoteFlowController.Instacne.haveShowEnterDressTip)
		{
            
            mData.mIsFlowToVote = true;
            lVote.SetActive(true);
			mTitlePanel = mUiRootTrans.FindChild("Anchor-Top/title").gameObject;
			mTitlePanel.SetActive(true);
			mTitleType = mTitlePanel.transform.FindChild("title_style").GetComponent<UILabel>();
			// Random.Range with int arguments excludes the maximum, so the index runs from 0 to
			// titleStyles.Length - 1.
			mTitleType.text = Localization.Get("txt_vote_title") + " " + Localization.Get(titleStyles[UnityEngine.Random.Range(0, titleStyles.Length)]);
			StartCoroutine(showWord());
			GameVoteFlowController.Instacne.haveEnterDressToEnterVote = true;
			GameVoteFlowController.Instacne.haveShowEnterDressTip = false;
        }
        else
        {
            lVote.SetActive(false);
        }
	}

	IEnumerator showWord()
	{
		// Waits for the scene switch transition to finish before adding the tip prefab from
		// Resources under the UI root. Once wordPanel is set, ProcessBackEvent consumes the back
		// key.
		while (!mGameMainController.SceneSwitchTransitionFinished)
		{
			yield return new WaitForEndOfFrame();
		}
		wordPanel = mUiRootTrans.gameObject.AddChild(Resources.Load("NpcWordTip") as GameObject);
		NpcWordTipController wordController = wordPanel.GetComponent<NpcWordTipController>();
		wordController.InitUI(Localization.Get("txt_readytovote"));
		yield return new WaitForEndOfFrame();
	}
}
