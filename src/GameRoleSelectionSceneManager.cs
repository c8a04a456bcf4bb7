/*
 * Runs the role-selection scene by moving the camera, showing a stretched background and building
 * a row of selectable character models. Each model comes from one shared prefab and wears that
 * role's base outfit. Scene setup shrinks and hides the main scene character, then a coroutine
 * creates the models one at a time, because each creation points the shared dress controller at
 * its own model. Choosing an obtained role, by tapping its model or pressing its lock widget,
 * moves the selection marker, dresses the main character in that role's outfit and enters the map
 * scene. Choosing a locked role opens the mini store instead. Cleanup restores the camera, the
 * character transforms and the event handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

/// <summary>
/// 游戏场景管理类(挑角色场景管理类)
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - RoleSelection")]
public class GameRoleSelectionSceneManager : GameSceneManagerBase
{
    #region Field declarations
    /// <summary>
    /// X position and Y rotation for each role root, indexed by role; Init fills four entries and
    /// initRole reads up to GameData.RoleCount, so RoleCount must not exceed four.
    /// </summary>
    private float[] mPonysPosX;
    private float[] mPonysEulerAnglesY;
    /// <summary>
    /// One root per role; tap picking matches the hit object against these roots, so each root
    /// carries the collider.
    /// </summary>
    private GameObject[] mPonys;
	public string RaceLevelName;

    private UITexture mBackground;
    private Transform mBackgroundTrans;
    private float mBackgroundEdgeRatio;
    public string backgroundResourceName = "pony_choose_bg";
    public AudioClip startAudio;
    public GameObject mPonyPrefab;

    /// <summary>
    /// Set to true from the start of a CreateRole run until it ends; initRole waits on it so only
    /// one model is bound to the shared dress controller at a time.
    /// </summary>
    private bool		mIsCreateRoleProcessing = false;
    /// <summary>
    /// While set, role presses, scene taps and button clicks are ignored so a second selection
    /// cannot start during changeDress.
    /// </summary>
    private bool 		mIsChangeDressProcessing = false;
    private int			mCurSelectIndex = 0;

    /// <summary>
    /// 场景角色根节点
    /// </summary>
    private Transform mCharacterRootTrans;

    /// <summary>
    /// 场景角色节点
    /// </summary>
    private Transform mCharacterTrans;

    /// <summary>
    /// 场景角色默认姿态动画播放器
    /// </summary>
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    private GameData mData;

    /// <summary>
    /// 换装控制器
    /// </summary>
    private TallenorDressController mDressController;

    /// <summary>
    /// 上一个风格按钮
    /// </summary>
    private GameUISpriteIDButton mKittyLeftBtn;

    /// <summary>
    /// 下一个风格按钮
    /// </summary>
    private GameUISpriteIDButton mKittyRightBtn;

    /// <summary>
    /// Model most recently instantiated by CreateRole; it is overwritten for each role.
    /// </summary>
    GameObject roleTemp;
    
    // 自动旋转控制脚本
    WindowAutoYaw mCharacterAutoYaw;
    GameObject mShadowObj;

    UILabel mDisplayNameLabel;

    UITexture mFrontBG;
    UITexture mCurBG;
    UITexture mLastBG;

    GameObject mFrontRole;
    GameObject mCurRole;
    GameObject mLastRole;

    Vector3 mOldMainCameraPos;
    /// <summary>
    /// Camera position used by this scene; Init saves the previous one in mOldMainCameraPos and
    /// Clean puts it back.
    /// </summary>
    Vector3 mCurMainCameraPos = new Vector3(0, 0.3f, 7.68f);
    float mMainCamerOldClip;
    /// <summary>
    /// When true, tap and drag gestures are consumed without any action.
    /// </summary>
    bool mIsChangeing =false;

    private bool mObtained;
    public GameObject mRoleSelectEffect;

    /// <summary>
    /// Instance of mRoleSelectEffect, parented under the selected role's root; changeDress does
    /// nothing while it is still null, i.e. before initRole has created it.
    /// </summary>
    GameObject roleSelectEffect;

    public AudioClip mClickRoleSoundClip;
    protected bool mIsDragCharacter;
    private bool mIsDragRotating;
    private bool mIsMoveing;
    #endregion

    #region Override methods
    /// <summary>
    /// 子类实现时提供需要创建和管理的场景元素类型
    /// <remarks>
    /// 对于需要创建和管理资源的场景元素类型(参见CocoSceneManagerBase.SceneElementType枚举说明),
    /// 应在子类实现本接口时加入规定的类型值(可用“|”操作加入多个类型值)。
    /// </remarks>
    /// </summary>
    protected override void InitSceneElementTypes()
    {
        // Adding UI, Content and Background makes the base class create and clean those element
        // groups through the Init/Clean overrides below.
        base.InitSceneElementTypes();

        mOwnedSceneElementTypes |=  SceneElementType.UI |SceneElementType.Content | SceneElementType.Background ;
    }

    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;

            // Caches the shared scene character transforms only when a main controller is present;
            // InitContent and CleanContent depend on these caches.
            if (mGameMainController != null)
            {
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                // 获取场景角色默认姿态播放器
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

    protected override void Init()
    {
        base.Init();

        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;

        // Roots run from x 0.51 down to -0.54 while their yaw rises from 30 to 45 degrees, one
        // pair per role index.
        mPonysPosX = new float[]{0.51f,0.16f,-0.18f,-0.54f};
        mPonysEulerAnglesY = new float[]{30f,35f,40f,45f};
        mPonys = new GameObject[GameData.RoleCount];
        
        // The old position is saved before it is overwritten; Clean restores it before base.Clean
        // runs.
        mOldMainCameraPos = mMainCamera.transform.transform.position;
        mMainCamera.transform.position = mCurMainCameraPos;
    }

    protected override void Clean()
    {
        mMainCamera.transform.position = mOldMainCameraPos;
        base.Clean();
    }

    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }
        // Reached only when the base class did not handle back; it queues the map scene and
        // returns true so the back event is always consumed.
        mData.mIsClickOnMap = false;
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        // 播放，结束
        PlayEnd();

        return true;
    }

    /// <summary>
    /// 初始化场景背景元素
    /// </summary>
    protected override void InitBackground()
    {
        base.InitBackground();

        // 加载背景图
        mBackground = GenerateBackgroundUiTexture(new Vector3(1.2f,1f,1f), 0,null,backgroundResourceName);
        mBackground.transform.localScale = new Vector3(1.2f, 1f, 1f);
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground);

        mBackgroundTrans = mBackground.transform;
        mBackgroundTrans.localPosition = new Vector3(0.1f,0f, 0f);
        mBackgroundEdgeRatio = 0.9f;

        // Half of 90% of the background's scaled height; with a height of 640 and a Y scale of 1
        // this is 640 * 0.9 / 2 = 288.
        float tHalfBgEdgeValue = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;

        Vector3 tPoint;
        tPoint = mBackgroundTrans.localPosition;
        tPoint.y += tHalfBgEdgeValue;
        tPoint = mBackgroundRootTrans.TransformPoint(tPoint);

        tPoint = mBackgroundTrans.localPosition;
        tPoint.y -= tHalfBgEdgeValue;
        tPoint = mBackgroundRootTrans.TransformPoint(tPoint);
    }

    protected override void CleanBackground()
    {
        if (mBackground != null)
        {
            // Destroys the background object before base cleanup and drops the reference.
            UnityEngine.Object.Destroy(mBackground.gameObject);
            mBackground = null;
        }

        base.CleanBackground();
    }

    /// <summary>
    /// 初始化场景内容
    /// </summary>
    protected override void InitContent()
    {
        base.InitContent();

        // 激活要显示的场景角色
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);
        // 更新场景角色默认姿态播放器的动画数据
        mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterRolePoseAnimPlayerData);
        mDressController.UpdateStyleItems(true, false, true);

        // 暂停场景角色默认姿态动画
        mDressController.StopCharacterIdleAnimation();

        if (mCharacterRootTrans != null)
        {
            // 暂停场景角色整体摆动
            mCharacterAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
            if (mCharacterAutoYaw != null)
            {
                mCharacterAutoYaw.enabled = false;
            }

            // 设置场景角色在场景中合适的位置
            mCharacterRootTrans.transform.localPosition = new Vector3(180f, 0f, 0f);
            mCharacterRootTrans.transform.localEulerAngles = new Vector3(0, -5f, 0);
            mCharacterRootTrans.transform.localScale = Vector3.one * 0.001f;
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.transform.localEulerAngles = Vector3.zero;

            // The character must have a TallenorSceneObjectShadow child, or reading .gameObject
            // throws; CleanContent reactivates this shadow.
            mShadowObj = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>().gameObject;
            mShadowObj.SetActive(false);
        }

		TallenorSceneObjectShadow 	tCharacterShadow = mCharacterRootTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
		if(tCharacterShadow != null)
		{
			tCharacterShadow.transform.localScale = new Vector3(2f,2f,2f);
		}
        
        // Model creation runs as a coroutine, so InitContent returns before any model exists.
        StartCoroutine(initRole());
    }
    

    private IEnumerator initRole()
    {
        // Stays false until every model exists and the marker is placed, then becomes true 0.2
        // seconds later.
        mGameMainController.CopyDressStartPrepared = false;

        for (int i = 0; i < GameData.RoleCount; i++)
        {
            // Waits for the previous CreateRole to finish before starting the next one.
            while (mIsCreateRoleProcessing)
            {
                yield return new WaitForEndOfFrame();
            }
           
			// The roots have no parent, so the positions set in CreateRole are world positions;
			// the trigger capsule is what TallenorGlobalDefs.PickObject hits on a tap.
			mPonys[i] = new GameObject("Select_Pony_Root_" + i);

			//碰撞框
			CapsuleCollider	pCapCollider = mPonys[i].AddComponent<CapsuleCollider>();
			pCapCollider.center = new Vector3(0.12f, 0.65f, 0.36f); 
			pCapCollider.isTrigger = true; 
			pCapCollider.radius = 0.36f; 
			pCapCollider.height = 1.56f;

			Rigidbody		pRoleRigidbody = mPonys[i].AddComponent<Rigidbody>();
            pRoleRigidbody.useGravity = false;

            // StartCoroutine runs CreateRole up to its first yield at once, so the busy flag is
            // already true when the loop checks it again.
            StartCoroutine(CreateRole(i, mPonysPosX[i], mPonys[i]));
        }

        // 等待的目的是：上面创建角色的过程是异步的，如果循环结束就退出，会导致后边代码在创建角色代码之前就执行
        while (mIsCreateRoleProcessing)
        {
            yield return new WaitForEndOfFrame();
        }
        // 设置CocoDressController
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);

        // 切换
        roleSelectEffect = Instantiate(mRoleSelectEffect) as GameObject;

        // This position is overridden right away, because selectEffect reparents the marker and
        // zeroes its local transform.
        roleSelectEffect.transform.localPosition = new Vector3(0f,0.01f,0f);
        selectEffect();
        // The prepared flag is raised only after this short delay.
        yield return new WaitForSeconds(0.2f);
        mGameMainController.CopyDressStartPrepared = true;
    }

    void selectEffect()
    {
        // 更改 2D效果
        GameRoleLock[] tObtained = mUiRootTrans.GetComponentsInChildren<GameRoleLock>();
        // Refreshes each lock widget's sprite, then moves the marker under the root of
        // mData.CurSelectRoleIndex, which must be a valid index into mPonys.
        foreach (GameRoleLock item in tObtained)
        {
            item.changeSpr();
        }
        roleSelectEffect.transform.parent = mPonys[mData.CurSelectRoleIndex].transform;
        roleSelectEffect.transform.localPosition = Vector3.zero;
        roleSelectEffect.transform.localEulerAngles = Vector3.zero;
        roleSelectEffect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <param name="pPonyIndex"></param>
    /// <param name="pPosX"></param>
    /// <param name="pRootObj"></param>
    /// <returns></returns>
    private IEnumerator CreateRole(int pPonyIndex, float pPosX, GameObject pRootObj)
    {
        // The flag is raised before the first yield, which is what lets initRole serialize
        // creations.
        mIsCreateRoleProcessing = true;
        pRootObj.transform.localPosition = new Vector3(pPosX, 0f, 5.9f);
        pRootObj.transform.localEulerAngles = new Vector3(0f, mPonysEulerAnglesY[pPonyIndex], 0f);

        pRootObj.transform.localScale = Vector3.one * 0.35f;// 防止大倍缩放场景出现显示问题

		roleTemp = Instantiate(mPonyPrefab) as GameObject;

		roleTemp.name = "pony " + pPonyIndex;
        roleTemp.transform.parent = pRootObj.transform;
		roleTemp.transform.localPosition = new Vector3(0f, 0f, 0f);
        roleTemp.transform.localEulerAngles = new Vector3(0, 0f, 0);




        roleTemp.transform.localScale = Vector3.one;
        

        // Adds an idle animation player if the prefab lacks one, then loads the pose data into it.
        TallenorRoleIdleAnimationPlayer tRoleAnimationPlayer = roleTemp.GetComponent<TallenorRoleIdleAnimationPlayer>();
        if (tRoleAnimationPlayer == null)
        {
            tRoleAnimationPlayer = roleTemp.AddComponent<TallenorRoleIdleAnimationPlayer>();
        }
        tRoleAnimationPlayer.UpdateAnimationDatas(mData.CharacterRolePoseAnimPlayerData, true, true);

        // The dress controller now targets this model; initRole points it back at the scene
        // character after the last model is done.
        mDressController.SetDressCharacter(roleTemp.transform, mData.CharacterRootBoneName);
        
        // Requests the base outfit for this role, polls each frame until all its items are ready,
        // then applies them.
        mDressController.PrepareDesignStyleItems(mData.getRoleBaseDressData(pPonyIndex));
        while (!mDressController.AllWillAddedStyleItemsIsReady)
        {
            yield return new WaitForEndOfFrame();
        }
        mDressController.UpdateStyleItems();

        // Waits one extra frame after applying the items, then hides the renderer of the "dress"
        // category if one is found.
        yield return new WaitForEndOfFrame();
        SkinnedMeshRenderer mDressRender = FindCurDressedStyleMeshRenderer("dress");
        if (mDressRender != null)
        {
			mDressRender.gameObject.SetActive(false);
        }

        // The prefab must contain a shadow component; it is centred under the model.
        roleTemp.GetComponentInChildren<TallenorSceneObjectShadow>().transform.localPosition = Vector3.zero;
        // Cleared last, which releases initRole's wait for the next role.
        mIsCreateRoleProcessing = false;
    }

    /// <summary>
    /// 换装
    /// </summary>
    private IEnumerator changeDress(int pRoleIndex)
    {
        // Runs only when the role differs from the current selection and the marker exists, so
        // tapping the role that is already selected neither redresses nor leaves the scene.
        if (mData.CurSelectRoleIndex != pRoleIndex && roleSelectEffect != null)
        {
            mIsChangeDressProcessing = true;
            mData.CurSelectRoleIndex = pRoleIndex;
            selectEffect();
            // Keeps the marker on the new role for one second before dressing.
            yield return new WaitForSeconds(1f);
            // By now the controller targets the scene character again, so the outfit goes onto the
            // shared character that the map scene uses.
            mDressController.PrepareDesignStyleItems(mData.getRoleBaseDressData(pRoleIndex));
            while (!mDressController.AllWillAddedStyleItemsIsReady)
            {
                yield return new WaitForEndOfFrame();
            }

            mDressController.UpdateStyleItems();
            // The busy flag is cleared only after the scene switch is requested.
            EnterGameScene(GameSceneId.Map);
            mIsChangeDressProcessing = false;
        }
    }
    



    /// <summary>
    /// 清除场景内容
    /// </summary>
    protected override void CleanContent()
    {
        // Destroying each root also destroys its model and any marker parented to it.
        for (int i = 0; i < GameData.RoleCount; i++)
        {
            Destroy(mPonys[i]);
            mPonys[i] = null;
        }

        if (mDressController != null)
        {
            mDressController.StopCharacterIdleAnimation(true);
        }
        if (mCharacterTrans != null)
        {
            mCharacterTrans.transform.localEulerAngles = Vector3.zero;
            mCharacterTrans.gameObject.SetActive(false);

            // Restores the shadow that InitContent hid; this assumes InitContent ran and set
            // mShadowObj.
            mShadowObj.SetActive(true);
        }
        if (mCharacterRootTrans != null)
        {
            // Hides the character root and resets its transform to identity, undoing the offset
            // and tiny scale from InitContent.
            mCharacterRootTrans.gameObject.SetActive(false);
            mCharacterRootTrans.transform.localPosition = Vector3.zero;
            mCharacterRootTrans.transform.localEulerAngles = Vector3.zero;
            mCharacterRootTrans.transform.localScale = Vector3.one;
        }
        if (mCharacterAutoYaw != null)
        {
            mCharacterAutoYaw.enabled = true;
        }


        base.CleanContent();
    }

    void changeDisplayName()
    {
    }

    /// <summary>
    /// 初始化界面元素
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        

        // Every handler added here is removed by CleanUI, so entering the scene again does not
        // stack handlers.
        GameRoleLock[] tObtained = mUiRootTrans.GetComponentsInChildren<GameRoleLock>();
        foreach (GameRoleLock r in tObtained)
        {
            UIEventListener.Get(r.gameObject).onPress += OnPressRole;
        }

        // 注册“精灵小按钮”单击与按下事件
        GameUISpriteIDButton[] tSpriteButtons
            = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in tSpriteButtons)
        {
            button.onWidgetClicked += OnSpriteButtonClicked;
            button.onWidgetPressed += OnSpriteButtonPressed;
        }

        GameUISwitchSpriteIDButton[] tSwitchButtons
            = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (GameUISwitchSpriteIDButton button in tSwitchButtons)
        {
            button.onWidgetClicked += OnSwitchSpriteButtonClicked;
            button.onWidgetPressed += OnSwitchSpriteButtonPressed;
        }
    }

    /// <summary>
    /// 清除UI元素
    /// </summary>
    protected override void CleanUI()
    {
        if (mUiRootTrans != null)
        {
            GameRoleLock[] tObtained = mUiRootTrans.GetComponentsInChildren<GameRoleLock>();
            foreach (GameRoleLock r in tObtained)
            {
                UIEventListener.Get(r.gameObject).onPress -= OnPressRole;
            }

            // 取消“精灵小按钮”单击与按下事件
            GameUISpriteIDButton[] tSpriteButtons
                = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton button in tSpriteButtons)
            {
                button.onWidgetClicked -= OnSpriteButtonClicked;
                button.onWidgetPressed -= OnSpriteButtonPressed;
            }

            GameUISwitchSpriteIDButton[] tSwitchButtons
                = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
            foreach (GameUISwitchSpriteIDButton button in tSwitchButtons)
            {
                button.onWidgetClicked -= OnSwitchSpriteButtonClicked;
                button.onWidgetPressed -= OnSwitchSpriteButtonPressed;
            }
        }


        base.CleanUI();
    }

    /// <summary>
    /// Acts only on press-down; the role index comes from the pressed lock widget.
    /// </summary>
    private void OnPressRole(GameObject pObj, bool pIsPressed)
    {
        if (pIsPressed)
        {
            if (mIsChangeDressProcessing)
            {
                return;
            }

            int tIndex = pObj.GetComponent<GameRoleLock>().RoleIndex;
            if (mData.isRoleObtained(tIndex))
            {
                StartCoroutine(changeDress(tIndex));
                
            }
            else
            {
                // A role that is not obtained opens the mini store for the all-ponies product.
                StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.AllPonies));
            }
        }
    }

    /// <summary>
    /// （场景管理器）启动绘制
    /// <remarks>基类每次调用本方法时，都会强制终止渐入淡出处理，可重写本方法设置不同的处理策略
    /// </remarks>
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();
    }

    /// <summary>
    /// （场景管理器）结束绘制
    /// <remarks>
    /// 基类每次调用本方法时，会强制终止渐入淡出处理
    /// 尽可能在结束时播放场景音乐交叉淡出效果，可重写本方法设置不同的处理策略
    /// </remarks>
    /// </summary>
    protected override void PlayEnd()
    {
        base.PlayEnd();
    }
    
    /// <summary>
    /// 点击X号按钮取消
    /// </summary>
    private void CancleSelectKitty()
    {
        EnterGameScene(GameSceneId.Map);
    }

    /// <summary>
    /// 处理按钮单击事件
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        // No button id has its own case, so every click goes to the base class, except while a
        // dress change is running, when false is returned without it.
        if (mIsChangeDressProcessing)
        {
            return false;
        }
        bool tRtn = true;

        GameButtonId tButtonId = pButton.ButtonId;
        switch (tButtonId)
        {
            default:
                tRtn = false;
                break;
        }

        if (!tRtn)
        {
            tRtn = base.ProcessButtonClick(pButton);
        }
        return tRtn;
    }

    protected override bool AllowUITouch
    {
        get
        {
            return base.AllowUITouch;
        }
    }

    /// <summary>
    /// 初始化场景手势类型
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap and drag to the gestures the base class delivers to this scene.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
    }

    protected override bool AllowSceneTouch
    {
        get
        {
            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// 处理场景手势(基类已经完成基本处理后调用)
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        // Order of checks: base handling, then the two busy flags; any of them ends the tap with
        // true.
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        if (mIsChangeing)
        {
            return true;
        }

        if (mIsChangeDressProcessing)
        {
            return true;
        }

        // 拾取场景物体
        GameObject pickObject = TallenorGlobalDefs.PickObject(mMainCamera, pTapGesture.Position, mMainCamera.cullingMask);

        // 如果没有点到场景物体，则立即返回
        if (null != pickObject)
        {
            // A hit counts only when it is a role root itself; the click sound plays only with
            // music on, then the role is either selected or sent to the store.
            for (int i = 0; i < mPonys.Length; i++)
            {
                if (pickObject == mPonys[i])
                {
                    // 播放点击音效
                    if (mGameMainController.MusicIsOn)
                        NGUITools.PlaySound(mClickRoleSoundClip);

                    if (mData.isRoleObtained(i))
                    {
                        StartCoroutine(changeDress(i));
                    }
                    else
                    {
                        StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.AllPonies));
                    }
                    break;
                }
            }
        }
        // Returns true whether or not anything was hit, so scene taps never fall through.
        return true;
    }

    /// <summary>
    /// 处理场景手势(基类已经完成基本处理后调用)
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        // Drags the base class declines are consumed; no phase changes any state here.
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        if (mIsChangeing)
        {
            return true;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
            break;
            case ContinuousGesturePhase.Updated:
            break;
            case ContinuousGesturePhase.Ended:
            break;
        }

        return true;
    }


    /// <summary>
    /// 查找当前着装动态缩放物件的蒙皮渲染器
    /// </summary>
    /// <returns>动态缩放物件的蒙皮渲染器</returns>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        // An empty or null category yields null without searching.
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        // Walks the controller's dressed renderers, skips null ones, and returns the first whose
        // item category equals the name, ignoring case; if none match, it returns null.
        foreach (KeyValuePair<string, SkinnedMeshRenderer> pair in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer tRenderer = pair.Value;

            if (null == tRenderer)
            {
                continue;
            }

            TallenorDressStyleCategoryItemData tStyleItemData
                = mDressController.GetDressStyleCategoryItemData(tRenderer.gameObject);

            if (null != tStyleItemData
                && tStyleItemData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
            {
                return tRenderer;
            }
        }
        return null;
    }
    #endregion
}
