using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;

[AddComponentMenu("Game/Global/Scene Manager - FeedIndoor")]
public class GameFeedIndoorSceneManager : GameFeedSceneManagerBase
{
    private Light mMainCameraLight;
    /// <summary>
    /// World position read from the object tagged FeedIndoor_FoodTarget in InitContent; food and
    /// gifts fly to it, and its z also sets the depth at which drag touches are projected into the
    /// world.
    /// </summary>
    private Vector3 mFoodTargetPosition;

    private GameObject mIndoorBedObject;
    private GameObject mSleepTipsObject;
    /// <summary>
    /// Null when the scene has no object named FeedSleepTips; every use checks for null first.
    /// </summary>
    private GameSleepTipsController mSleepTipsController;

    /// <summary>
    /// Sleep particle system prefab.
    /// </summary>
    public GameObject sleepParticleSystemPrefab;
    /// <summary>
    /// At most one instance exists: AddSleepParticleSystem refuses to create a second one, and
    /// DestroySleepParticleSystem clears the field so a later sleep can create it again.
    /// </summary>
    private ParticleSystem mSleepParticleSystem;

    public GameObject uiGiftEffectPrefab;

    /// <summary>
    /// True while the gift reward UI effect is running; ProcessSceneTapAfterBase swallows every
    /// scene tap during that time.
    /// </summary>
    private bool mIsUiGiftEffectShow = false;

    /// <summary>
    /// Set by a tap on an object tagged FeedIndoor_Gift and polled by ShowGiftEffect, which clears
    /// it before and after its wait loop so only a tap made during the wait opens the box.
    /// </summary>
    private bool mTapedGiftObject = false;

    private GameObject mDraggingFoodObject;

    /// <summary>
    /// Set on the first full-power tip and never cleared in this class, so the tip shows at most
    /// once per scene instance.
    /// </summary>
    private bool mPowerFullTipShow = false;
    /// <summary>
    /// True from the start of the happy-jump celebration until power drops below full; while true,
    /// AllowShowPrompt reports false.
    /// </summary>
    private bool mPlayingPowerFullAnim = false;

    public GameObject openGiftEffectPrefab;

    //first click Flag
    private bool mAllowDragButton = true;

    //Flurry
    private string Flurry_completed = "Kitchen_completed";

    private GameObject mGiftButtonObject;
    private UILabel mGiftCountLabel;

    /// <summary>
    /// Category given by the previous gift, removed from the candidate list so two gifts in a row
    /// never give the same food; Non means no gift has been opened yet, and removing it changes
    /// nothing.
    /// </summary>
    private GameFeedCategory mLastGiftCategory = GameFeedCategory.Non;

    private GameFeedCategory mCurrentInteractCategory;
    /// <summary>
    /// World position of the current drag touch, written in OnDragItemUpdate and read by
    /// StartFoodInteraction as both the start point and the horizontal target of dragged food.
    /// </summary>
    private Vector3 mDragPosition;
    /// <summary>
    /// Camera near clip value saved in Init so Clean can put it back after the scene forces it to
    /// 1.
    /// </summary>
    private float mCameraNearClipPlane;
    private bool mCharacterIsInteractAnimation;
    private bool mCanShowSleepPrompt;
    /// <summary>
    /// Character root rotation saved at the end of InitContent and written back at the end of
    /// CleanContent, because sleep and eating turn the character.
    /// </summary>
    private Quaternion mPonyRotetionSave;

    protected override void InitUI()
    {
        base.InitUI();
        // Finds the gift button among the UI root's buttons by its id and caches its GameObject
        // and count label; if no such button exists both stay null and UpdateGiftRemainingCount
        // does nothing.
        GameUISpriteIDButton[] giftButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in giftButtons)
        {
            if (button.buttonId == GameButtonId.Feed_Gift)
            {
                mGiftButtonObject = button.gameObject;
                mGiftCountLabel = button.GetComponentInChildren<UILabel>();
                UpdateCategroyRemainingCount(GameFeedCategory.Gift);
                break;
            }
        }
    }

    //before content init

    protected override void Init()
    {
        base.Init();

        if (mMainCamera != null)
        {
            // Saves the camera's own near plane before overriding it, so Clean must run after Init
            // for the value to be meaningful.
            mCameraNearClipPlane = mMainCamera.nearClipPlane;
            mMainCamera.nearClipPlane = 1f;
        }
    }

    protected override void Clean()
    {

        if (mMainCamera != null)
        {
            mMainCamera.nearClipPlane = mCameraNearClipPlane;
        }

        base.Clean();
    }

    protected override void InitContent()
    {
        base.InitContent();

        GameMainController.SharedController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Activities), true);

        if (mMainCamera != null)
        {
            // Fixed camera pose for this room: 4.5 units out on z, 1.6 up, turned 180 degrees to
            // face back toward the origin and tilted down 12 degrees.
            mMainCamera.transform.localPosition = new Vector3(0f, 1.6f, 4.5f);
            mMainCamera.transform.localEulerAngles = new Vector3(12f, 180f, 0f);
        }

        if (mFeedCameraViewer != null)
        {
            // Limits user rotation of the view to 10 degrees either side of the 180-degree yaw set
            // just above.
            mFeedCameraViewer.SetEulerAngleYRange(170, 190);
        }
        

        GameObject foodTargetObj = GameObject.FindWithTag("FeedIndoor_FoodTarget");
        mFoodTargetPosition = foodTargetObj.transform.position;

        mIndoorBedObject = GameObject.FindWithTag("FeedIndoor_Bed");

        mSleepTipsObject = GameObject.Find("FeedSleepTips");
        if (mSleepTipsObject != null)
        {
            mSleepTipsController = mSleepTipsObject.GetComponent<GameSleepTipsController>();
        }

        // Starts in Idle, which AllowClickPrompt, AllowExecutiveAction and OnCharacterPowerChanged
        // all require before they allow anything.
        UpdateInteractionType(FeedInteractType.Idle);

        if (mBackgroundRootTrans != null)
        {
            // The background collider stays disabled for the whole scene and is re-enabled in
            // CleanContent.
            mBackgroundRootTrans.GetComponent<BoxCollider>().enabled = false;
        }

        mMainCameraLight = mMainCamera.GetComponentInChildren<Light>();
        if (mMainCameraLight != null)
        {
            // The light under the main camera is hidden here and shown again in CleanContent.
            mMainCameraLight.gameObject.SetActive(false);
        }

        mAdAddFeedCount = 2;

        if (mRoleShadow != null)
        {
            mRoleShadow.gameObject.SetActive(true);
            // The shared role shadow is made visible and tripled in size for this room.
            mRoleShadow.transform.localScale = Vector3.one * 3f;
        }

        mPonyRotetionSave = mCharacterRootTrans.rotation;
    }

    protected override void CleanContent()
    {
        if (mMainCameraLight != null)
        {
            mMainCameraLight.gameObject.SetActive(true);
        }

        if (mBackgroundRootTrans != null)
        {
            mBackgroundRootTrans.GetComponent<BoxCollider>().enabled = true;
        }

        // Removes any food or gift objects and pending food still left by an interaction that did
        // not finish before the scene closed.
        mFoodController.DestroyAllInteractionObjects();
        mFoodController.ClearWillEatFood();

        DestroySleepParticleSystem();
        
        // The character's rotation is restored only after base cleanup has run.
        base.CleanContent();

        //恢复小马的正面朝向
        mCharacterRootTrans.rotation = mPonyRotetionSave;
    }

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();

        // Adds tap and drag to the gesture flags the base class set up, using a bitwise OR so
        // existing flags are kept.
        mValidGestureTypes = mValidGestureTypes | TallenorGestureType.Tap | TallenorGestureType.Drag;
    }

    protected override bool AllowUITouch
    {
        get
        {
            return base.AllowUITouch;
        }
    }

    protected override bool AllowSceneTouch
    {
        get
        {
            return base.AllowSceneTouch;
        }
    }

    protected override bool AllowShowPrompt
    {
        get
        {
            // Blocks the feed prompt while the full-power celebration is playing, before deferring
            // to the base rule.
            if (mPlayingPowerFullAnim)
            {
                return false;
            }

            return base.AllowShowPrompt;
        }
    }

    protected override bool AllowClickPrompt
    {
        get
        {
            // Prompts can be clicked only when no interaction is running.
            if (!CurrentIsInteractionType(FeedInteractType.Idle))
            {
                return false;
            }

            return base.AllowClickPrompt;
        }
    }

    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        // While the gift reward effect is on screen, taps are consumed without raycasting.
        if (mIsUiGiftEffectShow)
        {
            return true;
        }

        Ray ray = mMainCamera.ScreenPointToRay(pTapGesture.Position);
        RaycastHit hit;

        // Casts from the tap point as far as the camera's far plane and only against layers the
        // camera draws; the hit object decides the action: trinket tag, the floor names (walk to
        // the hit point), the gift tag (marks the gift tapped for ShowGiftEffect), or any object
        // carrying GameIndoorSceneItemData.
        if (Physics.Raycast(ray, out hit, mMainCamera.farClipPlane, mMainCamera.cullingMask))
        {
            GameObject hitObj = hit.collider.gameObject;
            if (hitObj.tag == "Feed_GroundTrinket")
            {
                // Interact Trinket
                InteractGroundTrinket(hitObj);
            }
            else if (hitObj.name == "feed_floor" || hitObj.name == "Cube")
            {
                // Interact Walk
                InteractWalk(hit.point);
            }
            else if (hitObj.tag == "FeedIndoor_Gift")
            {
                PlayObjectAudio(hitObj);
                mTapedGiftObject = true;
            }
            else
            {
                GameIndoorSceneItemData itemData = hitObj.GetComponent<GameIndoorSceneItemData>();
                if (itemData != null)
                {
                    OnTapSceneTrinket(hitObj, itemData);
                }
            }
        }

        // Returns true even when nothing was hit, so no later handler receives scene taps in this
        // scene.
        return true;
    }

    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        // Every scene drag is reported as handled whether or not the base used it.
        return true;
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        // Starts the automatic gift check once play begins; see CheckShowGift.
        StartCoroutine(CheckShowGift());
    }
    //回传返回事件
    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        // Outside ScenePlay the back event is left for other handlers.
        if (mSceneStatus != TallenorSceneManagerBase.SceneStatus.ScenePlay)
        {
            return false;
        }

        // An open power-less tip gets the back event first; only with no tip open does back leave
        // for the map.
        GamePowerLessTipController tipController = FindObjectOfType<GamePowerLessTipController>();
        if (tipController != null)
        {
            tipController.ProgressBackEvent();
            return true;
        }

        mData.mIsClickOnMap = false;
        mGameMainController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();

        return true;
    }

    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool buttonProcessed = true;

        // Fly switches to the outdoor feed scene and Gift starts the gift interaction; any other
        // id falls through to the base handler.
        switch (pButton.ButtonId)
        {
            case GameButtonId.Scene_Fly:
                EnterGameScene(GameSceneId.FeedOutdoor);
                break;
            case GameButtonId.Feed_Gift:
                StartFeedInteraction(GameFeedCategory.Gift);
                break;
            default:
                buttonProcessed = false;
                break;
        }

        if (!buttonProcessed)
        {
            buttonProcessed = base.ProcessButtonClick(pButton);
        }

        return buttonProcessed;
    }

    #region Interaction process

    protected override void StartFeedInteraction(GameFeedCategory pCategory, bool pFromDrag = false)
    {
        // Categories not listed below keep None, which StartInteraction dispatches to no routine
        // before returning to Idle.
        FeedInteractType interactType = FeedInteractType.None;
        switch (pCategory)
        {
            case GameFeedCategory.Carrot:
            case GameFeedCategory.Grape:
            case GameFeedCategory.Grass:
            case GameFeedCategory.Icecream:
            case GameFeedCategory.Water:
            case GameFeedCategory.Lemon:
            case GameFeedCategory.Lolly:
    		case GameFeedCategory.Apple:
		    case GameFeedCategory.Cake:
		    case GameFeedCategory.Cookies:
                interactType = FeedInteractType.EatFood;
                break;
            case GameFeedCategory.Gift:
                interactType = FeedInteractType.OpenGift;
                break;
            case GameFeedCategory.Sleep:
                interactType = FeedInteractType.Sleep;
                break;
            case GameFeedCategory.WantToRace:
            case GameFeedCategory.WantToHospital:
            case GameFeedCategory.WantToShower:
                interactType = FeedInteractType.EnterScene;
                break;
            case GameFeedCategory.Stroke:
                interactType = FeedInteractType.Stroke;
                break;
            default:
                break;
        }

        StartCoroutine(CheckAndStartInteraction(interactType, pCategory, pFromDrag));
    }

    private bool mSwitchingCategory = false;

    IEnumerator CheckAndStartInteraction(FeedInteractType pInteractType, GameFeedCategory pCategory, bool pFromDrag)
    {
        // Only one request is processed at a time: a request that arrives while another is being
        // checked or run is dropped, not queued, and SceneAllowInteract reports false for that
        // whole span.
        if (mSwitchingCategory)
        {
            yield break;
        }

        mSwitchingCategory = true;

        // Repeating the interaction type already running is ignored; each early exit clears
        // mSwitchingCategory so later requests are not blocked.
        if (CurrentIsInteractionType(pInteractType))
        {
            mSwitchingCategory = false;
            yield break;
        }

        mWalkController.StopMove();

        if (IsFeedPromptVisible())
        {
            StartCoroutine(HideFeedPrompt());
        }

        bool allowInteraction = true;
        // The stock check may take several frames and reports through the callback; a false result
        // stops the request before any state changes.
        yield return StartCoroutine(CheckCategoryRemainingCount(pCategory, GameStoreProductId.Dresses, pResult => allowInteraction = pResult));
        if (!allowInteraction)
        {
            mSwitchingCategory = false;
            yield break;
        }

        yield return StartCoroutine(StartInteraction(pInteractType, pCategory, pFromDrag));

        mSwitchingCategory = false;
    }

    IEnumerator StartInteraction(FeedInteractType pInteractType, GameFeedCategory pCategory, bool pFromDrag)
    {
        // The type is set before waiting for the walk to stop, so taps and power changes already
        // see a non-Idle state during the wait.
        UpdateInteractionType(pInteractType);

        while (mWalkController.IsWalkingStatus)
        {
            yield return new WaitForEndOfFrame();
        }

        // The gift button sits outside the category panel, so opening a gift leaves the food panel
        // visible.
        if (pCategory != GameFeedCategory.Gift)
        {
            HideFeedCategoryPanel();
        }

        switch (pInteractType)
        {
            case FeedInteractType.OpenGift:

                yield return StartCoroutine(StartGiftInteraction());

                break;
            case FeedInteractType.EatFood:

                yield return StartCoroutine(StartFoodInteraction(pCategory, pFromDrag));

                break;
            case FeedInteractType.Sleep:
                
                break;
            case FeedInteractType.EnterScene:

                yield return StartCoroutine(StartEnterSceneInteraction(pCategory));

                break;
            case FeedInteractType.Stroke:

                yield return StartCoroutine(StartStrokeInteraction());

                break;
        }

        // Runs after whichever routine finished, returning the scene to Idle even for types with
        // no routine here.
        UpdateInteractionType(FeedInteractType.Idle);
    }

    IEnumerator StartSleepInteraction()
    {
        // The category is set for the whole routine and cleared to Non at its end.
        mCurrentInteractCategory = GameFeedCategory.Sleep;

        if (mSleepTipsController != null)
        {
            mSleepTipsController.OnSleepStart();
        }
        mStrengthController.InteractSleepFirstTime = false;

        GameObject sleepAnimOriginObject = GameObject.Find("SleepOrigin");
        // Throws if no object named SleepOrigin exists; its position is the walk target and its
        // rotation the facing used on the bed.
        Vector3 targetPosition = sleepAnimOriginObject.transform.position;

        //小马移动到指定位置
        yield return StartCoroutine(mWalkController.WaitForMoveToTarget(targetPosition));
        Quaternion targetRotation = sleepAnimOriginObject.transform.rotation;

        //利用itween转动小马
        iTween.RotateTo(mCharacterRootTrans.gameObject, targetRotation.eulerAngles, 0.5f);
        yield return new WaitForSeconds(0.5f);

        //播放床单的展开动画
        Animation bedAnim = mIndoorBedObject.GetComponent<Animation>();
        // The bed clips play in sequence across the routine: unfold here, a loop while sleeping,
        // fold when getting up.
        bedAnim.Play("take 001_01");

        //播放上床动画
        float animDuration = CalcAnimationClipLength(mData.animCharacterInteractionIdleToSleep, 1f);
        // The clip length is measured before the animation starts so the waits below add up to it:
        // 0.5 s before the bed audio plus animDuration minus 0.5 s afterward.
        StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionIdleToSleep, 1f));

        
        yield return new WaitForSeconds(0.5f);

        PlayCharacterAudio(mData.animGotoBedAudioData);
        
        yield return new WaitForSeconds(animDuration - 0.5f);

        //在小马上床后褪色

        Dictionary<MeshRenderer, Color> sceneRendererColors = new Dictionary<MeshRenderer, Color>();
        // Dims every mesh under HomePrefab while the character sleeps; each renderer's original
        // color is stored so the same renderers can be restored later.
        Transform homeParentTrans = mFeedSceneRootTrans.FindChild("HomePrefab");
        if (homeParentTrans != null)
        {
            MeshRenderer[] meshRenderers = homeParentTrans.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer meshRenderer in meshRenderers)
            {
                Color color = meshRenderer.material.GetColor("_Color");

                //记住原始颜色，以便恢复
                sceneRendererColors.Add(meshRenderer, color);

                //颜色变暗
                float alphaSave = color.a;
                // Scales RGB by 0.6 but keeps alpha, so (1, 0.5, 0.5, 1) becomes (0.6, 0.3, 0.3,
                // 1) and nothing becomes more transparent.
                color = color * 0.6f;
                color.a = alphaSave;

                iTween.ColorTo(meshRenderer.gameObject, color, 1f);
            }
        }
        

        AddSleepParticleSystem();
        //播放呼吸动画
        PlayInteractionAnimationLoop(mData.animCharacterInteractionSleep);
        bedAnim.Play("take 001_02");

        // Length of the sleep itself, with the particles, breathing loop and dimmed room all
        // running.
        yield return new WaitForSeconds(6f);

        //恢复褪色
        foreach (var kvp in sceneRendererColors)
        {
            MeshRenderer meshRenderer = kvp.Key;
            Color color = kvp.Value;

            // Renderers destroyed during the six seconds are skipped instead of being faded back.
            if (meshRenderer != null)
            {
                iTween.ColorTo(meshRenderer.gameObject, color, 1f);
            }
        }

        StopCharacterAudio(mData.animCharacterInteractionSleep.AnimAudioData.AudioResourceName);

        DestroySleepParticleSystem();

        // Runs on its own so strength is added while the getting-up animation plays.
        StartCoroutine(DelayAddSleepStrength());

        //床单收起动画

        bedAnim.Play("take 001_03");

        //播放下床动画
        float animSleepToEndDuration = CalcAnimationClipLength(mData.animCharacterInteractionSleepToEnd, 1f);
        StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionSleepToEnd, 1f, true));

        yield return new WaitForSeconds(1f);

        PlayObjectAudio(mIndoorBedObject);

        // As with getting into bed, the two waits add up to the getting-up clip length: 1 s until
        // the bed audio, then the remainder.
        yield return new WaitForSeconds(animSleepToEndDuration - 1f);

        //恢复小马的朝向
        targetRotation.eulerAngles += new Vector3(0f, 150f, 0f); //固定角度尝试
        // Sets the facing instantly to the SleepOrigin rotation turned a further 150 degrees about
        // y, then walks back to the world origin.
        mCharacterRootTrans.eulerAngles = targetRotation.eulerAngles;

        //小马移动到原来的位置
        yield return StartCoroutine(mWalkController.WaitForMoveToTarget(Vector3.zero));

        if (mSleepTipsController != null)
        {
            mSleepTipsController.OnSleepEnd();
        }

        mCurrentInteractCategory = GameFeedCategory.Non;

    }

    IEnumerator StartEnterSceneInteraction(GameFeedCategory pCategory)
    {
        // Only the three WantTo categories map to scenes; any other category passes Non to
        // EnterGameScene.
        GameSceneId enterSceneId = GameSceneId.Non;
        switch (pCategory)
        {
            case GameFeedCategory.WantToRace:
                enterSceneId = GameSceneId.Race;
                break;
            case GameFeedCategory.WantToHospital:
                enterSceneId = GameSceneId.Hospital;
                break;
            case GameFeedCategory.WantToShower:
                enterSceneId = GameSceneId.Shower;
                break;
        }

        EnterGameScene(enterSceneId);

        yield return null;
    }

    IEnumerator StartFoodInteraction(GameFeedCategory pCategory, bool pFromDrag)
    {
        mCurrentInteractCategory = pCategory;

        Transform dragingButtonTrans = GetDragButtonTrans(pCategory);
        // Waits until the drag button stops dragging, so a food interaction started by a drag
        // begins only after release.
        GameFeedDragFrameButton dragingButton = dragingButtonTrans.GetComponent<GameFeedDragFrameButton>();

        while (dragingButton.IsDragingItem)
        {
            yield return new WaitForEndOfFrame();
        }

        // For a drag, DragIsBreaked is set only in OnDragItemUpdate when the touch came near the
        // character; a drag released elsewhere consumes no stock and ends here.
        if (pFromDrag && dragingButton.DragIsBreaked == false)//Drag process not right
        {
            mCurrentInteractCategory = GameFeedCategory.Non;
            yield break;
        }

        // Stock is reduced by one before the food appears, and the UI counts are refreshed right
        // away.
        mData.AddFeedRemainingCount(pCategory, -1);
        UpdateAllCategorysRemainingCount();
        
        mCharacterIsInteractAnimation = true;

        //生成食物
        GameObject foodObject = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject, pCategory);
        foodObject.tag = "FeedIndoor_Food";

        //禁用食物碰撞器
        BoxCollider foodCollider = foodObject.GetComponent<BoxCollider>();
        if (foodCollider != null)
        {
            // Physics.Raycast ignores disabled colliders, so scene taps pass through the food
            // while it is on screen.
            foodCollider.enabled = false;
        }

        // Keeps dragged food inside the room: x within -1..1 and y not below 0.
        mDragPosition.x = Mathf.Clamp(mDragPosition.x, -1f, 1f);
        mDragPosition.y = Mathf.Max(0f, mDragPosition.y);

        // Dragged food starts at the drag point and drops to the food target's height while
        // keeping the drag's x and z; button food starts up and to the side, so a target of (0,
        // 0.2, 1) gives a start of (3.7, 5.2, 4.7), and flies to the target.
        Vector3 foodTargetPosition = pFromDrag ? new Vector3(mDragPosition.x, mFoodTargetPosition.y, mDragPosition.z) : mFoodTargetPosition;
        Vector3 foodCurrentPosition = pFromDrag ? mDragPosition : foodTargetPosition + new Vector3(3.7f, 5f, 3.7f);

        foodObject.transform.position = foodCurrentPosition;

        //在screen中飞入目标位置
        iTween.MoveTo(foodObject, iTween.Hash("position", foodTargetPosition, "time", 1f));
        yield return new WaitForSeconds(1f);
        // Snaps to the exact target after the one-second tween in case the tween stopped short.
        foodObject.transform.position = foodTargetPosition;

        Vector3 walkTargetPosition = foodObject.transform.position;
        // The character stops 0.7 units short of the food on z instead of walking onto it.
        walkTargetPosition.z -= 0.7f;

        mWalkController.MoveToTarget(walkTargetPosition);
        while (mWalkController.IsWalkingStatus)
        {
            yield return new WaitForEndOfFrame();
        }
        CharacterLookAtTarget(foodObject.transform.position, true);

        TallenorRoleIdleAnimPlayerData characterEatFoodAnimPlayerData = mData.GetCharacterEatFoodAnimPlayerData(pCategory);

        TallenorRoleIdleAnimData foodIsEatedAnim = mData.GetFoodIsEatedAnimData(pCategory);
        if (foodIsEatedAnim != null)
        {
            if (FoodNeedRotateToCharacter(pCategory))
            {
                Vector3 towardFoodDirection = foodObject.transform.position - mCharacterRootTrans.position;
                // LookRotation of the character-to-food vector points the food's forward axis away
                // from the character.
                Quaternion foodTargetRotation = Quaternion.LookRotation(towardFoodDirection);
                iTween.RotateTo(foodObject, foodTargetRotation.eulerAngles, 1f);
            }
            GetComponentInObj(foodObject).Play(foodIsEatedAnim.AnimName);
        }

        // Read before eating starts; the cookie crumb timing in showEatCookiesEffect is measured
        // from this point.
        float animDuration = CalcAnimationClipLength(characterEatFoodAnimPlayerData.BasicAnimData, 1f);
        if (pCategory == GameFeedCategory.Cookies)
        {
            StartCoroutine(showEatCookiesEffect());
        }
        yield return StartCoroutine(PlayInteractionAnimationOnce(characterEatFoodAnimPlayerData.BasicAnimData, 1f, true));

        //Add
        mBeginInteractAddStrength = true;
        mInteractingAddStrength = true;
        AddCategoryStrength(pCategory, mGerStrengthTime);
        yield return new WaitForSeconds(mGerStrengthTime);
        mInteractingAddStrength = false;
        mBeginInteractAddStrength = false;

        if (FoodNeedMoveOutScreen(pCategory))
        {
            iTween.MoveTo(foodObject, iTween.Hash("position", foodObject.transform.position + new Vector3(-4.8f, 5f, 0f), "time", 1f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1f);
        }
        // Crumb particles from showEatCookiesEffect are destroyed here, before the food object
        // itself.
        foreach (GameObject go in mNeedCleanGameobject) GameObject.DestroyObject(go);
        mNeedCleanGameobject.Clear();
        mFoodController.DestroyInteractionObject(pCategory);

        mCurrentInteractCategory = GameFeedCategory.Non;

        mCharacterIsInteractAnimation = false;

    }

    IEnumerator showEatCookiesEffect()
    {
        // Spawns two crumb bursts under the object tagged Mouth, at 3.8 s and 4.55 s after the
        // cookie animation starts; both are added to mNeedCleanGameobject so StartFoodInteraction
        // can destroy them.
        yield return new WaitForSeconds(3.8f);
        GameObject temp = GameObject.FindGameObjectWithTag("Mouth");
        GameObject particle = TallenorGlobalDefs.AddChild(temp, Resources.Load("food_scrap") as GameObject);
        mNeedCleanGameobject.Add(particle);
        yield return new WaitForSeconds(0.75f);
        particle = TallenorGlobalDefs.AddChild(temp, Resources.Load("food_scrap") as GameObject);
        mNeedCleanGameobject.Add(particle);
    }

    Animation GetComponentInObj(GameObject go)
    {
        // Checks the object first and then its children, returning null when neither has an
        // Animation; the food routine calls Play on the result without a null check.
        Animation anim = go.GetComponent<Animation>();
        if (anim) return anim;
        else {
            Animation anim_child = go.GetComponentInChildren<Animation>();
            if (anim_child) return anim_child;
        }
        return null;
    }
    IEnumerator StartGiftInteraction()
    {
        // Tip animations are switched off for the whole gift routine and switched back on at its
        // end, even when no gift was left.
        mShowTipAnim = false;

        mCurrentInteractCategory = GameFeedCategory.Gift;
        mCharacterIsInteractAnimation = true;

        if (mData.FeedHasRemainingCount(GameFeedCategory.Gift))
        {
            Vector3 giftTargetPosition = mFoodTargetPosition;
            //生成食物，但是为了配合捡拾动作要调整food的世界坐标

            if (Vector3.Distance(giftTargetPosition, mCharacterRootTrans.position) < 0.6f)
            {
                if (giftTargetPosition.x < mCharacterRootTrans.position.x)
                {
                    giftTargetPosition.x -= 0.6f;
                }
                else
                {
                    giftTargetPosition.x += 0.6f;
                }
            }

            GameObject giftObject = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject, GameFeedCategory.Gift);
            giftObject.tag = "FeedIndoor_Gift";

            giftObject.transform.position = giftTargetPosition + new Vector3(3.7f, 5f, 3.7f);

            //在screen中飞入目标位置
            iTween.MoveTo(giftObject, iTween.Hash("position", giftTargetPosition, "time", 1f));
            yield return new WaitForSeconds(1f);
            giftObject.transform.position = giftTargetPosition;

            Vector3 walkTargetPosition = giftObject.transform.position;
            walkTargetPosition.z -= 0.65f;

            mWalkController.MoveToTarget(walkTargetPosition);
            while (mWalkController.IsWalkingStatus)
            {
                yield return new WaitForEndOfFrame();
            }
            CharacterLookAtTarget(giftObject.transform.position, true);

            TallenorRoleIdleAnimPlayerData characterEatFoodAnimPlayerData = mData.GetCharacterEatFoodAnimPlayerData(GameFeedCategory.Gift);

            // Not awaited: the pick-up animation keeps running while ShowGiftEffect starts 0.9
            // seconds in.
            StartCoroutine(PlayInteractionAnimationOnce(characterEatFoodAnimPlayerData.BasicAnimData, 1f, true));

            yield return new WaitForSeconds(0.9f);

            yield return StartCoroutine(ShowGiftEffect(giftObject));


            if (FoodNeedMoveOutScreen(GameFeedCategory.Gift))
            {
                iTween.MoveTo(giftObject, iTween.Hash("position", giftObject.transform.position + new Vector3(-4.8f, 5f, 0f), "time", 1f, "easetype", iTween.EaseType.linear));
                yield return new WaitForSeconds(1f);
            }

            mFoodController.DestroyInteractionObject(GameFeedCategory.Gift);

        }

        

        mShowTipAnim = true;

        mCurrentInteractCategory = GameFeedCategory.Non;
        mCharacterIsInteractAnimation = false;
    }

    #endregion

    bool SceneAllowInteract
    {
        get
        {
            // False while a request is being checked or run, which makes OnDragItemStart ignore
            // new drags.
            if (mSwitchingCategory)
            {
                return false;
            }

            return true;
        }
    }

    #region Drag Item Handle

    protected override void OnPressItem(GameObject go, bool isPressed)
    {
        GameFeedDragFrameButton itemButton = go.GetComponent<GameFeedDragFrameButton>();
        GameFeedDragFrameButtonData itemData = (GameFeedDragFrameButtonData)itemButton.ItemData;

        // On press the base is told only if the category check passes; a release always reaches
        // the base so a press it did see is ended.
        if (isPressed && CheckCategory(itemData.Category, GameStoreProductId.Dresses))
        {
            base.OnPressItem(go, isPressed);
        }

        if (!isPressed)
        {
            base.OnPressItem(go, isPressed);
        }
    }

    protected override void OnDragItemStart(GameObject go)
    {
        if (!mAllowDragButton)
        {
            //Already dragging another button
            return;
        }

        // mAllowDragButton locks out drags on other buttons until OnDragItemEnd, which clears the
        // lock before any early return, so even a blocked drag releases it.
        mAllowDragButton = false;

        GameFeedDragFrameButton itemButton = go.GetComponent<GameFeedDragFrameButton>();
        // Cleared before the scene check; when interaction is blocked the method returns with it
        // still false, and OnDragItemUpdate and OnDragItemEnd then ignore this button.
        itemButton.AllowDragItem = false;

        if (!SceneAllowInteract)
        {
            //Change Scene item not allow Interaction
            return;
        }

        GameFeedDragFrameButtonData itemData = (GameFeedDragFrameButtonData)itemButton.ItemData;
        // Starts the food interaction at the beginning of the drag; StartFoodInteraction waits for
        // the release and reads DragIsBreaked to decide whether to go on.
        StartFeedInteraction(itemData.Category, true);

        base.OnDragItemStart(go);

    }

    protected override void OnDragItemUpdate(GameObject go, Vector2 delta)
    {
        GameFeedDragFrameButton itemButton = go.GetComponent<GameFeedDragFrameButton>();

        if (!itemButton.AllowDragItem)
        {
            return;
        }

        if (!itemButton.IsDragingItem)
        {
            return;
        }

        Vector3 mousePosOnScreen = UICamera.currentTouch.pos;
        // Projects the touch onto the plane at the food target's depth, so mDragPosition shares z
        // with the food target.
        mDragPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, mousePosOnScreen, mFoodTargetPosition.z);

        if (IsDragNearCharacter())
        {
            PlaySceneAudio(new TallenorRoleIdleAnimAudioData("1.06"));
            // Marks the drag as having reached the character, which lets StartFoodInteraction go
            // on after release.
            itemButton.DragIsBreaked = true;
        }

        // Clamped after the proximity check, so IsDragNearCharacter sees the raw x, which may be
        // beyond 1.
        mDragPosition.x = Mathf.Clamp(mDragPosition.x, -1f, 1f);
        base.OnDragItemUpdate(go, delta);
    }

    protected override void OnDragItemEnd(GameObject go)
    {
        mAllowDragButton = true;
        //itemButton check
        GameFeedDragFrameButton itemButton = go.GetComponent<GameFeedDragFrameButton>();

        if (!itemButton.AllowDragItem)
        {
            return;
        }
        
        base.OnDragItemEnd(go);
    }
    #endregion

    #region Else
    private void InteractWalk(Vector3 pTargetPosition)
    {
        // Walking is allowed only from Idle; AllowExecutiveAction ignores the type it is given.
        if (!AllowExecutiveAction(FeedInteractType.Walk))
        {
            return;
        }

        StartCoroutine(StartWalkInteraction(pTargetPosition));
    }

    private void InteractSleep(GameObject pObject, bool pPlayBedAnim)
    {
        if (pPlayBedAnim)
        {
            PlayBedAnimation();
        }

        PlayObjectAudio(pObject);
        StartFeedInteraction(GameFeedCategory.Sleep);
    }

    protected override bool AllowExecutiveAction(FeedInteractType pType)
    {
        if (!CurrentIsInteractionType(FeedInteractType.Idle))
        {
            return false;
        }

        return true;
    }

    private void OnTapSceneTrinket(GameObject pObject, GameIndoorSceneItemData pItemDta)
    {
        Animation anim = pObject.GetComponent<Animation>();
        if (anim != null)
        {
            string animName = pItemDta.animOpenName;
            // Each tap toggles IsOpening; the close clip plays only when the item is open and has
            // one, otherwise the open clip plays again.
            if (pItemDta.IsOpening && !string.IsNullOrEmpty(pItemDta.animCloseName))
            {
                animName = pItemDta.animCloseName;
            }

            anim.Play(animName);
            pItemDta.IsOpening = !pItemDta.IsOpening;
        }

        PlayObjectAudio(pObject);
    }

    private void PlayBedAnimation()
    {
        if (mIndoorBedObject == null)
        {
            return;
        }

        Animation anim = mIndoorBedObject.GetComponent<Animation>();
        anim.Play("take 001_04");
    }

    IEnumerator DelayAddSleepStrength()
    {
        yield return new WaitForSeconds(1.5f);
        mBeginInteractAddStrength = true;
        mInteractingAddStrength = true;
        AddCategoryStrength(GameFeedCategory.Sleep, 2.0f);
        // Strength is added for 2 seconds after a 1.5 second delay; the flags stay set for 2
        // seconds when SleepShouldAddPower is true and 1 second otherwise.
        bool sleepCanAddPower = mStrengthController.SleepShouldAddPower;
        if (sleepCanAddPower)
        {
            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        mInteractingAddStrength = false;
        mBeginInteractAddStrength = false;
    }

    IEnumerator CheckShowGift()
    {
        // At more than 99 power no gift is shown and mCanShowSleepPrompt is left unchanged.
        if (mStrengthController.CurrentPowerValue > 99f)
        {
            yield break;
        }

        if (!mData.FeedHasRemainingCount(GameFeedCategory.Gift))
        {
            mCanShowSleepPrompt = true;
            yield break;
        }

        // The gift starts only after the scene transition has finished; mCanShowSleepPrompt is set
        // one second after the request.
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        StartFeedInteraction(GameFeedCategory.Gift);

        yield return new WaitForSeconds(1f);

        mCanShowSleepPrompt = true;

    }

    private bool CategoryIsFood(GameFeedCategory pCategory)
    {
        // The same ten categories that StartFeedInteraction maps to EatFood.
        if (   pCategory == GameFeedCategory.Carrot
            || pCategory == GameFeedCategory.Grape
            || pCategory == GameFeedCategory.Icecream
            || pCategory == GameFeedCategory.Lemon
            || pCategory == GameFeedCategory.Lolly
            || pCategory == GameFeedCategory.Grass
            || pCategory == GameFeedCategory.Water
            || pCategory == GameFeedCategory.Apple
            || pCategory == GameFeedCategory.Cake
            || pCategory == GameFeedCategory.Cookies )
        {
            return true;
        }
        return false;
    }

    private bool FoodNeedRotateToCharacter(GameFeedCategory pCategory)
    {
        // The eating categories except Grass and Water.
        if (pCategory == GameFeedCategory.Carrot
            || pCategory == GameFeedCategory.Grape
            || pCategory == GameFeedCategory.Icecream
            || pCategory == GameFeedCategory.Lemon
            || pCategory == GameFeedCategory.Lolly
            || pCategory == GameFeedCategory.Apple
            || pCategory == GameFeedCategory.Cake
            || pCategory == GameFeedCategory.Cookies)
        {
            return true;
        }
        return false;
    }

    private bool FoodNeedMoveOutScreen(GameFeedCategory pCategory)
    {
        // These objects leave by moving 4.8 units left and 5 up over one second instead of staying
        // put until destroyed.
        if (pCategory == GameFeedCategory.Grass
            || pCategory == GameFeedCategory.Water
            || pCategory == GameFeedCategory.Gift)
        {
            return true;
        }
        return false;
    }

    private void AddSleepParticleSystem()
    {
        if (mSleepParticleSystem != null)
        {
            // A second call while a particle system exists only logs an error.
            Debug.LogError("Sleep ParticleSystem is existed.");
            return;
        }

        if (sleepParticleSystemPrefab == null)
        {
            return;
        }

        GameObject particalSystemObject = TallenorGlobalDefs.AddChild(mCharacterRootTrans.gameObject, null, sleepParticleSystemPrefab);
        // Attached under the character root, so the particles follow the character.
        particalSystemObject.transform.localPosition = new Vector3(0f, 1.5f, 2.5f);

        mSleepParticleSystem = particalSystemObject.GetComponent<ParticleSystem>();
        mSleepParticleSystem.Play();
    }

    private void DestroySleepParticleSystem()
    {
        if (mSleepParticleSystem != null)
        {
            mSleepParticleSystem.Stop();
            UnityEngine.Object.Destroy(mSleepParticleSystem.gameObject);
            mSleepParticleSystem = null;
        }
    }

    #endregion

    private bool IsDragNearCharacter()
    {
        // Near means within 0.3 units on x, or both the character and the drag are past x = 1:
        // character x 0.5 and drag x 0.7 differ by 0.2 and count as near.
        if (Mathf.Abs( mDragPosition.x - mCharacterRootTrans.position.x) < 0.3f)
        {
            return true;
        }

        if (mCharacterRootTrans.position.x > 1f
         && mDragPosition.x > 1f)
        {
            return true;
        }

        return false;
    }

    IEnumerator ShowGiftEffect(GameObject pGiftObject)
    {
        const string OpenGiftTipsShowedKey = "OpenGiftTipsShowed";
        // The PlayerPrefs flag makes the floating tip appear only on the first gift ever opened on
        // this device, not once per scene.
        int tipsShowedFlag = PlayerPrefs.GetInt(OpenGiftTipsShowedKey, 0);
        if (mFlyTipsObject != null && tipsShowedFlag == 0)
        {
            PlayerPrefs.SetInt(OpenGiftTipsShowedKey, 1);

            Vector3 giftScreenPos = mMainCamera.WorldToScreenPoint(pGiftObject.transform.position);
            giftScreenPos.z = 0f;
            Camera tipsCamera = NGUITools.FindCameraForLayer(mFlyTipsObject.layer);
            // Converts the gift's world position to screen space and then into the tip camera's
            // world space, then raises the tip 90 local units above the box.
            mFlyTipsObject.transform.position = tipsCamera.ScreenToWorldPoint(giftScreenPos);

            mFlyTipsObject.transform.localPosition += new Vector3(0f, 90f, 0f);

            mFlyTipsObject.SetActive(true);
        }

        pGiftObject.GetComponent<Animation>().Play("indoor_box_003_01");
        // Cleared first so a tap made before this point does not count as opening the box.
        mTapedGiftObject = false;
        float animTime = 0f;
        float passedTime = 0;
        bool hasExpandedCollider = false;
        // Waits for a tap on the gift; the idle clip is replayed every 4 seconds, after 3 seconds
        // the collider grows 20 times in x and y and 3 times in z so it is easier to hit, and
        // after 10 seconds the box opens without a tap.
        while (true)
        {
            if (mTapedGiftObject)
            {
                break;
            }

            yield return new WaitForEndOfFrame();

            animTime += Time.deltaTime;

            if (animTime > 4f)
            {
                animTime = 0f;
                pGiftObject.GetComponent<Animation>().Play("indoor_box_003_01");
            }
            
            passedTime += Time.deltaTime;
            if (passedTime > 3 && !hasExpandedCollider)
            {
                hasExpandedCollider = true;
                BoxCollider boxCollider = pGiftObject.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    Vector3 colliderSize = boxCollider.size;
                    colliderSize.x = colliderSize.x * 20;
                    colliderSize.y = colliderSize.y * 20;
                    colliderSize.z = colliderSize.z * 3;
                    boxCollider.size = colliderSize;
                }
            }
            if (passedTime > 10)
            {
                mTapedGiftObject = true;// Force to show
            }
        }

        mTapedGiftObject = false;

        if (mFlyTipsObject != null)
        {
            mFlyTipsObject.SetActive(false);
        }

        GameObject parentObject = GameObject.Find("Anchor (Bottom)");
        Transform openGiftEffectTrans = this.AddDynamicChildObject<Transform>(parentObject, openGiftEffectPrefab);

        // The gift is used up as soon as the box starts opening, before the reward is known.
        mData.AddFeedRemainingCount(GameFeedCategory.Gift, -1);
        UpdateCategroyRemainingCount(GameFeedCategory.Gift);

        pGiftObject.GetComponent<Animation>().Play("indoor_box_003_02");
        // Waits the full length of the opening clip before showing the reward.
        yield return new WaitForSeconds(pGiftObject.GetComponent<Animation>().GetClip("indoor_box_003_02").length);

        mIsUiGiftEffectShow = true;

        List<GameFeedCategory> randomCategorys = new List<GameFeedCategory>();
        randomCategorys.Add(GameFeedCategory.Carrot);
        randomCategorys.Add(GameFeedCategory.Grape);
        randomCategorys.Add(GameFeedCategory.Icecream);
        randomCategorys.Add(GameFeedCategory.Lemon);
        randomCategorys.Add(GameFeedCategory.Lolly);

        randomCategorys.Remove(mLastGiftCategory);


        // Candidates are five foods minus the previous gift's category, so at most five and at
        // least four options are offered.
        GameFeedCategory giftCategory = mStrengthController.GenerateRandomCategory(randomCategorys);
        mLastGiftCategory = giftCategory;
        Transform uiWillAddCategoryTrans = GetDragButtonTrans(giftCategory);

        Debug.Log("[Feed] RandomGift : " + giftCategory);

        Vector3 startPos = pGiftObject.transform.position + new Vector3(0.05f, 0.15f, 0.32f);

        Vector3 screenPos = mMainCamera.WorldToScreenPoint(startPos);
        screenPos.z = 0f;

        Camera uiCamera = NGUITools.FindCameraForLayer(mUiPromptPanel.gameObject.layer);
        Vector3 uiStartPos = uiCamera.ScreenToWorldPoint(screenPos);

        GameObject giftEffectObj = TallenorGlobalDefs.AddChild(mUiPromptPanel, null, uiGiftEffectPrefab);
        giftEffectObj.transform.position = uiStartPos;

        // Random.Range with int arguments excludes the upper bound, so a gift adds 1 or 2 of the
        // chosen food.
        int willAddFoodCount = UnityEngine.Random.Range(1, 3);
        GameFeedGiftEffect giftEffect = giftEffectObj.GetComponent<GameFeedGiftEffect>();
        giftEffect.GiftCategory = giftCategory;
        giftEffect.UiCategoryButtonTrans = uiWillAddCategoryTrans;
        giftEffect.WillAddFoodCount = willAddFoodCount;
        giftEffect.autoDisappear = true;
        giftEffect.showGrayBackground = true;
        giftEffect.playAudioEffect = false;

        // Move spin to proper panel
        GameDragViewArrowButton arrowUpButton = null;
        GameDragViewArrowButton arrowDownButton = null;
        // Arrow buttons are recognised by name, case-insensitively: a name containing up or down;
        // the arrow matching the page that holds the reward's button is then triggered.
        GameDragViewArrowButton[] arrowButtons = mUiCategoryPanel.GetComponentsInChildren<GameDragViewArrowButton>();
        foreach (GameDragViewArrowButton button in arrowButtons)
        {
            string buttonName = button.name.ToLower();
            if (buttonName.Contains("up"))
            {
                arrowUpButton = button;
            }
            else if (buttonName.Contains("down"))
            {
                arrowDownButton = button;
            }
        }

        if (NGUITools.IsChild(mPage1Grid.transform, uiWillAddCategoryTrans))
        {
            arrowUpButton.Move();
        }
        else if (NGUITools.IsChild(mPage2Grid.transform, uiWillAddCategoryTrans))
        {
            arrowDownButton.Move();
        }

        // Stock is added only after the UI effect has hidden itself and the star animation has
        // finished, and mIsUiGiftEffectShow keeps taps blocked until then.
        while (!giftEffect.IsGiftEffectHide)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return StartCoroutine(ShowAddStrengthStar(uiWillAddCategoryTrans, giftEffect.WillAddFoodCount, Vector3.zero));

        mData.AddFeedRemainingCount(giftCategory, willAddFoodCount);
        UpdateCategroyRemainingCount(giftCategory);
        RemoveDynamicChildObject(openGiftEffectTrans.gameObject);
        GameObject.Destroy(giftEffectObj);
        giftEffectObj = null;
        mIsUiGiftEffectShow = false;

    }

    protected override void SwitchToCateory(GameFeedCategory pCategpry)
    {
        Transform uiWillAddCategoryTrans = GetDragButtonTrans(pCategpry);

        // Move spin to proper panel
        GameDragViewArrowButton arrowUpButton = null;
        GameDragViewArrowButton arrowDownButton = null;
        // Same arrow lookup and page move as in ShowGiftEffect, so the chosen category's button is
        // on screen before its icon tween plays.
        GameDragViewArrowButton[] arrowButtons = mUiCategoryPanel.GetComponentsInChildren<GameDragViewArrowButton>();
        foreach (GameDragViewArrowButton button in arrowButtons)
        {
            string buttonName = button.name.ToLower();
            if (buttonName.Contains("up"))
            {
                arrowUpButton = button;
            }
            else if (buttonName.Contains("down"))
            {
                arrowDownButton = button;
            }
        }

        if (NGUITools.IsChild(mPage1Grid.transform, uiWillAddCategoryTrans))
        {
            arrowUpButton.Move();
        }
        else if (NGUITools.IsChild(mPage2Grid.transform, uiWillAddCategoryTrans))
        {
            arrowDownButton.Move();
        }

        // Throws if the button lacks a Container/Sprite - Icon child; its UIPlayTween highlights
        // the chosen category.
        GameObject categoryIcon = uiWillAddCategoryTrans.FindChild("Container/Sprite - Icon").gameObject;
        UIPlayTween playTween = categoryIcon.GetComponent<UIPlayTween>();
        playTween.Play(true);




        base.SwitchToCateory(pCategpry);
    }

    protected override void UpdateCategroyRemainingCount(GameFeedCategory pCategory)
    {
        // Gift stock is shown on its own button, not in the category grid, so it is routed to
        // UpdateGiftRemainingCount.
        if (pCategory == GameFeedCategory.Gift)
        {
            UpdateGiftRemainingCount();
        }
        else
        {
            base.UpdateCategroyRemainingCount(pCategory);
        }

    }

    private void UpdateGiftRemainingCount()
    {
        if (mGiftCountLabel != null)
        {
            int remainingCount = mData.FeedRemainingCount(GameFeedCategory.Gift);
            string remainingCountText;
            // Counts above 99, and int.MaxValue, both show as 99+: a count of 150 shows 99+ and 7
            // shows 7.
            if (remainingCount == int.MaxValue
            || remainingCount > 99)
            {
                remainingCountText = "99+";
            }
            else
            {
                remainingCountText = remainingCount.ToString();
            }

            mGiftCountLabel.text = remainingCountText;

            // The button's tween plays forward while at least one gift remains and is reset and
            // disabled at zero.
            bool gifthaveAppear = remainingCount > 0 ? true : false;
            UITweener uiTweener = mGiftButtonObject.GetComponent<UITweener>();
            if (gifthaveAppear)
            {
                uiTweener.enabled = true;
                uiTweener.PlayForward();
            }
            else
            {
                uiTweener.enabled = false;
                uiTweener.ResetToBeginning();
            }
        }
    }

    protected override void UpdateAllCategorysRemainingCount()
    {
        base.UpdateAllCategorysRemainingCount();
        // Adds the gift button to the base refresh, since the base updates the category buttons.
        UpdateCategroyRemainingCount(GameFeedCategory.Gift);
    }

    protected override void OnCharacterPowerChanged()
    {
        base.OnCharacterPowerChanged();

        // The celebration starts only when power becomes full while the scene is Idle; during an
        // interaction only the slider light is turned on.
        if (mStrengthController.IsCharacterPowerFull)
        {
            ActiveStrengthSliderLightEffect(mPowerSliderLightEffect, true);

            if (CurrentIsInteractionType(FeedInteractType.Idle))
            {
                // The full-strength effect is created once and kept until power drops.
                if (mfullStrengthEffectTrans == null)
                {
                    mfullStrengthEffectTrans = this.AddDynamicChildObject<Transform>(mCharacterRootTrans.gameObject, fullStrengthEffectPrefab);
                }

                if (!mPowerFullTipShow)
                {
                    StartCoroutine(ShowPowerFullTip());
                }

                // mPlayingPowerFullAnim keeps the jump and audio from repeating on later power
                // changes until power falls below full and the flag is cleared.
                if (!mPlayingPowerFullAnim)
                {
                    PlaySceneAudio(mData.animFullStrengthAudioData);
                    mPlayingPowerFullAnim = true;
                    mWalkController.StopMove(true);
                    StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterHappyJump, 1f, false, false, null));

                    // The character animation player is switched on only when no food or gift
                    // animation owns the character.
                    if (!mCharacterIsInteractAnimation)
                    {
                        mCharacterAnimationPlayer.enabled = true;
                        mCharacterAnimationPlayer.SwitchAnimation(true);
                    }

                }
            }
        }
        else
        {
            ActiveStrengthSliderLightEffect(mPowerSliderLightEffect, false);

            if (mfullStrengthEffectTrans != null)
            {
                StartCoroutine(DestroyFullStrengthParticleSystemObject());
            }

            mPlayingPowerFullAnim = false;
        }
    }

    IEnumerator ShowPowerFullTip()
    {
        mPowerFullTipShow = true;

        // FullPower
        yield return new WaitForSeconds(2f);

        Dictionary<string, object> pEntryScenePara = new Dictionary<string, object>();
        pEntryScenePara.Add("Game_Duration", GameData.SharedData.GameDuration);
        pEntryScenePara.Add("Session_Number", GameData.SharedData.SessionNumber);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, pEntryScenePara);
        
        // Targets the tip at this scene, then waits until the controller reports the tip hidden.
        mGameMainController.PowerLessTipTargetId = GameSceneId.FeedIndoor;
        yield return StartCoroutine(mGameMainController.ShowOrHidePowerLessTip(true, true, null));

        while (mGameMainController.IsPowerLessTipShow)
        {
            yield return new WaitForEndOfFrame();
        }

        // If the player accepted in the tip, the scene switches to the race scene.
        if (mGameMainController.ShouldGoNewScene)
        {
            //race instead
            EnterGameScene(GameSceneId.Race);
        }

    }

    protected override void ShowFeedCategoryPanel()
    {
        base.ShowFeedCategoryPanel();
    }

    protected virtual void HideFeedCategoryPanel()
    {
        base.HideFeedCategoryPanel();
    }

    protected override void OnFeedPromptWillShow(GameFeedCategory pCategory)
    {
        base.OnFeedPromptWillShow(pCategory);

        // Sleep tips are allowed only while the sleep prompt is visible; OnFeedPromptWillHide
        // turns them off again.
        if (pCategory == GameFeedCategory.Sleep)
        {
            if (mSleepTipsController != null)
            {
                mSleepTipsController.AllowShowTips = true;
            }
        }
    }

    protected override void OnFeedPromptWillHide(GameFeedCategory pCategory)
    {
        base.OnFeedPromptWillHide(pCategory);
        if (pCategory == GameFeedCategory.Sleep)
        {
            if (mSleepTipsController != null)
            {
                mSleepTipsController.AllowShowTips = false;
            }
        }
    }
}
