/*
 * Runs the bath scene for the dressed character. It loads its own level, clones the character,
 * gives the clone's body four extra overlay materials, and answers messages from tool scripts by
 * moving per-tool progress values, fading those overlays and playing particles, sounds and
 * animations. After scene init, ProcessWhenSceneInited starts CreatCharacter, which chains into
 * SwitchToPrepareFlowMode; that coroutine sets mPlayStatus to PlayFlow once the scene transition
 * ends, and only then are touches and drags accepted. The tools share public progress properties
 * and a 0.2 s throttle, and some tools wait on a flag set by an earlier one. The scene ends
 * through PlayEnd or SwitchToEndFlowMode, and the Clean overrides undo the reparenting and unload
 * textures.
 */
using RenreRia.DressOrganization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.BackEvent;
using RenreRia.Common;
using RenreRia.DataConfig;
using RenreRia.GlobalCommon;
using RenreRia.MakeupSalon;
using RenreRia.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Shower")]
public class GameShowerSceneManager : GameSceneManagerBase {
	
	/// <summary>
	/// Holds only the children of "Bubbles" named "SamllBubble", collected in InitUI as Transforms.
	/// OpenBubbleCount and IsAllBubbleOpen measure against this list, while NearBubble and
	/// DestoryBubbles walk every child of BubbleParent.
	/// </summary>
	public ArrayList mbubbles = new ArrayList();
	#region Play Flow
	/// <summary>
	/// Gates input. ProcessButtonClick acts only in PrepareFlow, PlayFlow or StateFlow.
	/// AllowSceneTouch, ProcessSceneDragAfterBase and the PlayUpdate key checks act only in
	/// PlayFlow.
	/// </summary>
	private enum PlayStatus {
		None,
		PrepareFlow,
		PlayFlow,
		StateFlow,
		SwitchMode,
	}
	/// <summary>
	/// Starts as None, the enum default. SwitchToPrepareFlowMode sets it to PlayFlow, and
	/// CleanContent, PlayEnd and SwitchToEndFlowMode set it back to None.
	/// </summary>
	private PlayStatus mPlayStatus;
	
	#endregion
	
	#region Scene Datas	
    public GameShowerSceneManager() {}

    /// <summary>
    /// Level that Init loads with Application.LoadLevel.
    /// </summary>
    public string FlyingLevelName = "Shower";
		
	/// <summary>
	/// First instance that received a main controller; SharedShowerController returns it.
	/// </summary>
	private static GameShowerSceneManager mSharedShowerController = null;
	
	/// <summary>
	/// After the base stores the controller, the first instance registers itself as the shared one
	/// and caches the character parent and scene root transforms. Any later instance removes
	/// itself. mCharacterTrans is dereferenced here, so the base must have assigned it before this
	/// setter runs.
	/// </summary>
	public override RenreRia.SceneManagement.ITallenorSceneManagerController MainController { 
		set { 
			base.MainController = value;               
		
	        if(mGameMainController != null) 
	        {
				if(mSharedShowerController != null) 
				{
	                // Destroy(this) removes only this component, not its GameObject. The static
	                // reference keeps pointing at the first instance.
	                Destroy(this);
	            } 
				else 
				{
					mSharedShowerController = this;
					
					// InitContent later overwrites this with mCharacterTrans.parent.
					mCharacterParentTrans = mGameMainController.SceneCharaterParentTrans;
					mSceneRotTrans = mGameMainController.SceneRootTrans;
					mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
					// The idle animation player is switched off for the whole scene when the
					// character has one.
					if(mCharacterAnimationPlayer != null) mCharacterAnimationPlayer.enabled = false;
	            }
	        }
		}
	}
	
	private GameData mData;
	/// <summary>
	/// Child of the cloned character whose name contains "body", found in CreatCharacter. It
	/// receives a MeshCollider and the layered materials.
	/// </summary>
	private GameObject makeupTarget;
	
	private TallenorMakeupPaintKit mMakeupKit;
	private TallenorMakeupPaintKit mMainMakeupKit;
	
	/// <summary>
	/// Clone of the dressed character, named "Stooge". It is shown while the original stays hidden,
	/// and CleanContent destroys it.
	/// </summary>
	private GameObject mTempPonyRole;
	
	private Transform mCharacterParentTrans;
	/// <summary>
	/// One-element array built in InitContent that wraps the original character and its root bone
	/// name.
	/// </summary>
	private TallenorAnimationFlowRole[] mAnimFlowRoles;
	/// <summary>
	/// CleanContent puts the main camera back under this transform.
	/// </summary>
	private Transform mSceneRotTrans;
	/// <summary>
	/// Hidden in InitContent and shown again in CleanContent.
	/// </summary>
	private TallenorSceneObjectShadow mCharacterShadow;
	private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
	/// <summary>
	/// Lives on the clone. All animation calls and one-shot sounds in this class go through it.
	/// </summary>
	private GameAnimPlayerController mCharacterAnimationController;
	private TallenorDressController mDressController;
	
	/// <summary>
	/// Local pose of the camera taken by RecordInitSceneInfos and written back by
	/// ResumeInitSceneInfos.
	/// </summary>
	private Vector3 mMainCameraOriginPos;
	private Quaternion mMainCameraOriginRotation;
	/// <summary>
	/// Pivot created in InitContent that parents the camera, the bubble emitter and, through
	/// BackParent, the background. Turning its yaw swings all of them around the character
	/// together. PlayEnd destroys it.
	/// </summary>
	private Transform mCameraRotateParentTrans;
	
	// 游戏中需要的素材
	public Material stainMaterialResName;
	/// <summary>
	/// These Inspector materials, together with stainMaterialResName above, are templates.
	/// CreatCharacter instantiates copies, so alpha changes never touch the assets.
	/// </summary>
	public Material waterMaterialResName;
	public Material towelMaterialResName;
	public Material faceMatertialResName;
	/// <summary>
	/// Instantiated copies. They occupy slots 0 to 3 of the body renderer, and tool messages change
	/// their alpha.
	/// </summary>
	private Material mStainMaterial;
	private Material mWaterMaterial;
	private Material mTowelMaterial;
	private Material mFaceMaterial;
	
	// 相机旋转角度
	float mCameraRotateY;
    /// <summary>
    /// Both values, and mCameraRotateY above, are set from the pivot's starting yaw in
    /// ProcessWhenSceneInited. Unity reports -60 as 300, so both start at 300.
    /// </summary>
    float mCameraLerpY;
	
	//工具使用时的触摸屏蔽
	GameObject mUIToolShieldObj;
	/// <summary>
	/// mUIToolShieldObj above blocks UI touches while it is active. Pressing or releasing this
	/// object toggles it through OnSpecialButtonClick.
	/// </summary>
	GameObject mRightParentObj;
	
	public GameObject mRibcageLeafPrefab;
	public GameObject mScullLeafPrefab;
	public GameObject mPelvisLeafPrefab;
	
	/// <summary>
	/// Public, but InitUI overwrites it with GameObject.Find("Bubbles"). Every bubble method does
	/// nothing when it is null.
	/// </summary>
	public GameObject BubbleParent; 
	
	//水的控制
	private ParticleSystem mShakeWaterParticle;
	private ParticleSystem mFinishedParitlce;
	/// <summary>
	/// Started or stopped together by PlayDripEffect; the blower's completion stops them.
	/// </summary>
	private ParticleSystem[] mWaterParticles;
	//清洁管理的内存
	private UITexture[] mUITextures;
	/// <summary>
	/// Atlas of the first UISprite found under the UI root. CleanUI unloads its texture.
	/// </summary>
	private UIAtlas mUnloadAtlas;
	/// <summary>
	/// Atlas of the "SpriteCheckList" sprite, also unloaded by CleanUI.
	/// </summary>
	private UIAtlas mUnloadListAtlas;
	//两次用两次操作之间的时间差
	private float mOperatDuration;
	//进度条
	private UISprite mFinishFillSprite;
	
	/// <summary>
	/// Created by InitBackground and destroyed by CleanBackground.
	/// </summary>
	private UITexture mBackground;
	private Transform mBackgroundTrans;
	private float mBackgroundEdgeRatio;
	/// <summary>
	/// Found in InitContent and moved under the camera pivot so it turns with the camera.
	/// </summary>
	private GameBubbleEmitController mEmitController;
	
	/// <summary>
	/// Built in InitContent. PlayEffectAudio and GetEffectAudioLength look clips up here, so both
	/// need InitContent to have run.
	/// </summary>
	private Dictionary<GameAudioClipType, AudioClip> mShowerAudioClipDatas;
	
	#region Playing Effect Data
	
	//音乐素材
	public AudioClip mFinishedEffectAudio;
	public AudioClip mBrushMoveAudio;
	public AudioClip mBrushDropAudio;
	public AudioClip mShampooMoveAudio;
	public AudioClip mNozzleWorkAudio;
	public AudioClip mTowelWorkAudio;
	public AudioClip mBlowerWorkAudio;
	public AudioClip mFlourWorkAudio;
	public AudioClip mPerfumeWorkAudio;
	public AudioClip mTipAudio;
	public AudioClip mTapBubbleAudio;
	/// <summary>
	/// Each clip is registered under its own GameAudioClipType key in InitContent. A clip left
	/// empty in the Inspector is still added, and GetEffectAudioLength then reports 0.
	/// </summary>
	public AudioClip mMessionCompleteAudio;
	
	//喷涌效果
	private ParticleSystem[] mCompleteParticleSystems;
	/// <summary>
	/// Round-robin index into mCompleteParticleSystems; it wraps to 0 at Length.
	/// </summary>
	private int mCompleteParticleIndex;
	private ParticleSystem[] mCombSingleParticles;
	/// <summary>
	/// Round-robin index into mCombSingleParticles, shared by the comb and brush handlers.
	/// </summary>
	private int mCombParticleIndex;
	//烟花素材
	public GameObject mFireWorkPrefab;
	public GameObject mCongratulationPrefab;
	public GameObject mGetGiftPrefab;
	/// <summary>
	/// Used only by MoveToolPage.
	/// </summary>
	private GameScrollViewArrawController mTargetArrawController;
	
	//检查表的虚化的物体
	private GameShowerCureListData mShowerCureListData;
	/// <summary>
	/// Found by name in InitUI. Its Animation, Collider and UISprite atlas are all used, so that
	/// object must carry all three.
	/// </summary>
	private GameObject		mCheckListObj;
	
	/// <summary>
	/// Exposed to tools through ShowerToolsTipData.
	/// </summary>
	private GameHospitalTipData mDragToolTipData;
	
	#endregion
    
    /// <summary>
    /// Event name passed to ActivitiesNumberCount when the end flow starts.
    /// </summary>
    private string Flurry_completed = "Bathroom_completed";
    #endregion
	
	/// <summary>
	/// Resource name passed to GenerateBackgroundUiTexture.
	/// </summary>
	public string backgroundResourceName = "pony_spa_bg";
	
	/// <summary>
	/// Camera of the NGUI root, found in InitUI and used by GetWorldToUIPos.
	/// </summary>
	private Camera mUICamera;
	
	/// <summary>
	/// Clears CopyDressStartPrepared, which SwitchToPrepareFlowMode sets true again. It caches the
	/// shared controllers and starts loading the shower level. Application.LoadLevel replaces the
	/// current scene.
	/// </summary>
	protected override void Init() {
		base.Init();

		mGameMainController.CopyDressStartPrepared = false;
		mDressController = TallenorDressController.SharedController;
		mData = GameData.SharedData;
		
		Application.LoadLevel(FlyingLevelName);
	}
	
	/// <summary>
	/// Holds initialization back until the dress controller has its basic dress ready, then defers
	/// to the base. It reads mDressController, so Init must have run.
	/// </summary>
	protected override bool IsSceneReadyForInitialization {
		get {
			if(!mDressController.AllBasicDressPrepareIsReady) {
				return false;
			}
			
			return base.IsSceneReadyForInitialization;	
		}
	}
	
	protected override void Clean () {
		// Loads the "Empty" level before the base cleanup runs.
		Application.LoadLevel ("Empty");        
		base.Clean ();
	}
	
	protected override void InitSceneElementTypes () {
		base.InitSceneElementTypes ();
		
		// ORs these three element types into whatever the base already set.
		mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
	}
	
	protected override void RecordInitSceneInfos() {
		base.RecordInitSceneInfos();
		
		mMainCameraOriginPos = mMainCamera.transform.localPosition;
		mMainCameraOriginRotation = mMainCamera.transform.localRotation;
	}
	
	/// <summary>
	/// Restores the recorded camera pose, forces unit scale, and then lets the base resume.
	/// </summary>
	protected override void ResumeInitSceneInfos () {
		if(mMainCamera != null) {
			mMainCamera.transform.localPosition = mMainCameraOriginPos;
			mMainCamera.transform.localRotation = mMainCameraOriginRotation;
			mMainCamera.transform.localScale = Vector3.one;
		}

		base.ResumeInitSceneInfos();
	}
	
	protected override bool IsSceneReadyForExit {
		get {			
			return base.IsSceneReadyForExit;
		}
	}
	
	
	/// <summary>
	/// Returns the first registered instance, or null before any controller was assigned.
	/// </summary>
	public static GameShowerSceneManager SharedShowerController {
		get {
			return mSharedShowerController;
		}
	}
	
	/// <summary>
	/// Starts the activity music, then lays the character out on a pivot. The parent is lifted 0.7
	/// up and the character moved 0.7 down. At identity rotation and unit scale the character stays
	/// at 0.7 - 0.7 = 0 relative to the parent's parent, while the parent's pivot sits at height
	/// 0.7.
	/// </summary>
	protected override void InitContent () {
		base.InitContent();
		
		mGameMainController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Activities), true);
		
		mCharacterParentTrans = mCharacterTrans.parent;
		
		mCharacterRootTrans.gameObject.SetActive(true);
		// The root's capsule collider is switched off here and back on in CleanContent.
		CapsuleCollider mEntryCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
		if(mEntryCollider != null) {
			mEntryCollider.enabled = false;
		}
		mCharacterParentTrans.localPosition = Vector3.up * 0.7f;
		mCharacterParentTrans.localRotation = Quaternion.identity;
		mCharacterParentTrans.localScale = Vector3.one;
		
		mCharacterTrans.localPosition = Vector3.down * 0.7f;
		mCharacterTrans.localRotation = Quaternion.identity;
		mCharacterTrans.localScale = Vector3.one;
		// The root's WindowAutoYaw is disabled and its rotation zeroed; CleanContent re-enables
		// it. The root must carry that component, or this line throws.
		mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = false;
		mCharacterRootTrans.localEulerAngles = Vector3.zero;
		
		// A new pivot is inserted between the camera and its old parent. The camera sits at local
		// (0, 1.36, 2.85) with a yaw of -180 and a pitch of 10, so it faces back along -z toward
		// the character.
		mCameraRotateParentTrans = new GameObject("MainCameraRotateParent").transform;
		mCameraRotateParentTrans.parent = mMainCamera.transform.parent;
		
		mMainCamera.transform.parent = mCameraRotateParentTrans;
		mMainCamera.transform.localPosition = new Vector3(0f, 1.36f, 2.85f);
		mMainCamera.transform.localEulerAngles = new Vector3(10f, -180f, 0f);
		mMainCamera.transform.localScale = Vector3.one;
		
		// FindObjectOfType needs an emitter in the loaded level; otherwise the next line throws.
		mEmitController = FindObjectOfType<GameBubbleEmitController>();
		mEmitController.transform.parent = mCameraRotateParentTrans;
		
		// Refreshes style items and stops the idle animation before CreatCharacter clones the
		// character.
		mDressController.UpdateStyleItems(true, true, true);
		mDressController.StopCharacterIdleAnimation(true);
		
		// Background collider is off for the scene and restored in CleanContent.
		mBackgroundRootTrans.GetComponent<Collider>().enabled = false;
		
		// The original is activated here so CreatCharacter can clone it; it is hidden again right
		// after cloning.
		mCharacterTrans.gameObject.SetActive(true);
		mCharacterShadow = mCharacterRootTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
		if(mCharacterShadow != null)  {
			mCharacterShadow.gameObject.SetActive(false);
		}
		
		mAnimFlowRoles = new TallenorAnimationFlowRole[1];
		mAnimFlowRoles[0] = new TallenorAnimationFlowRole(mCharacterTrans.gameObject, mData.CharacterRootBoneName);
		
		//**********Audio prefab
		mShowerAudioClipDatas = new Dictionary<GameAudioClipType, AudioClip>();
		// A new dictionary is built on every InitContent. Each key is distinct, because Add throws
		// on a repeat.
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_ToolFinishedAudio, mFinishedEffectAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_BrushMoveAudio, mBrushMoveAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_BrushDropAudio, mBrushDropAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_ShampooMoveAudio, mShampooMoveAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_NozzleWorkAudio, mNozzleWorkAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_TowelWorkAudio, mTowelWorkAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_BlowerWorkAudio, mBlowerWorkAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_FlourWorkAudio, mFlourWorkAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_PerfumeWorkAudio, mPerfumeWorkAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_TipAudio, mTipAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Shower_TapBubbleAudio, mTapBubbleAudio);
		mShowerAudioClipDatas.Add(GameAudioClipType.Hospital_MessionCompleteAudio, mMessionCompleteAudio);
	}
	
	/// <summary>
	/// The camera is reparented first, then references and textures are dropped, the clone is
	/// destroyed, and colliders, auto-yaw and poses are restored.
	/// </summary>
	protected override void CleanContent () {
		//reset status
		mPlayStatus = PlayStatus.None;
		
		mMainCamera.transform.parent = mSceneRotTrans;
		
		// CleanShowerAssets also nulls mDressController and walks mUITextures. PlayEnd must
		// therefore run before this, and InitUI must have filled mUITextures.
		CleanShowerAssets();
		if(mTempPonyRole != null) {
			Destroy(mTempPonyRole);
			mTempPonyRole = null;
		}
		
		if(mCharacterAnimationController != null) {
			Destroy(mCharacterAnimationController);
		}
		
		if(mCharacterRootTrans != null) {
			mCharacterRootTrans.GetComponent<WindowAutoYaw>().enabled = true;
			CapsuleCollider mEntryCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();
			if(mEntryCollider != null) {
				mEntryCollider.enabled = true;
			}
		}
		if(mBackgroundRootTrans != null) {
			mBackgroundRootTrans.GetComponent<Collider>().enabled = true;
		}
		if(mCharacterRootTrans != null) {
			// The root is deactivated after its collider and auto-yaw are restored.
			mCharacterRootTrans.gameObject.SetActive(false);
		}
		
		if(mCharacterTrans != null) {
			mCharacterTrans.gameObject.SetActive(false);
			// Puts back the same 0.7 up and 0.7 down pivot layout that InitContent set.
			mCharacterTrans.localPosition = Vector3.down * 0.7f;
			mCharacterTrans.localRotation = Quaternion.identity;
			mCharacterTrans.localScale = Vector3.one;
		}
		
		
		if(mCharacterParentTrans != null) {
			mCharacterParentTrans.localPosition = Vector3.up * 0.7f;
			mCharacterParentTrans.localRotation = Quaternion.identity;
			mCharacterParentTrans.localScale = Vector3.one;
		}		 
		 
		if(mCharacterShadow != null) {
			mCharacterShadow.gameObject.SetActive(true);
		}

		base.CleanContent();
	}
	
	// UI

	protected override void InitUI () {
		// Wires UI hooks. Every GameUISpriteIDButton under the UI root gets both a click and a
		// press handler, and CleanUI removes the same pair.
		base.InitUI ();
		
		// The UI camera comes from the UICamera component on an ancestor of the UI root.
		mUICamera = mUiRootTrans.GetComponentInParent<UICamera>().GetComponent<Camera>();
		
		GameUISpriteIDButton[] tempButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach(GameUISpriteIDButton tempButton in tempButtons) {
			tempButton.onWidgetClicked += OnSpriteButtonClicked;
			tempButton.onWidgetPressed += OnSpriteButtonPressed;
		}
		
		// GetComponentInChildren returns the first UISprite it finds, so this picks a single
		// atlas.
		mUnloadAtlas = mUiRootTrans.GetComponentInChildren<UISprite>().atlas;
		// Caches every UITexture so CleanShowerAssets can unload their textures.
		mUITextures = mUiRootTrans.GetComponentsInChildren<UITexture>();
		
		mDragToolTipData = mUiRootTrans.GetComponentInChildren<GameHospitalTipData>();
		mShowerCureListData = mUiRootTrans.GetComponentInChildren<GameShowerCureListData>();
		
		// GameObject.Find matches only active objects by name. Every object looked up by name here
		// must be active at this point.
		mCheckListObj = GameObject.Find("SpriteCheckList");
		mUnloadListAtlas = mCheckListObj.GetComponent<UISprite>().atlas;
		
		mTargetArrawController = mUiRootTrans.GetComponentInChildren<GameScrollViewArrawController>();
		
		// Particle pools used round-robin by PlayTaskCompleteParticleEffect and by the comb and
		// brush hit handlers.
		mCompleteParticleSystems = GameObject.Find("CompleteParticleParent").GetComponentsInChildren<ParticleSystem>();
		mCombSingleParticles = GameObject.Find("ShowerSingleCompleteParents").GetComponentsInChildren<ParticleSystem>();
		
		// The fill ring's parent starts hidden; ItweenSpriteFillChange writes its fillAmount.
		mFinishFillSprite = GameObject.Find("SpriteFillCircle").GetComponent<UISprite>();
		mFinishFillSprite.transform.parent.gameObject.SetActive(false);
		
		mUIToolShieldObj = GameObject.Find("Showr_Sprite_ToolShield");
		mRightParentObj = GameObject.Find("RightParent");
		// onPress replaces any earlier press delegate on that object. It fires with true on press
		// and false on release.
		UIEventListener.Get(mRightParentObj).onPress = OnSpecialButtonClick;
		// Starts with the shield off, which also enables the check-list collider.
		SetToolShieldActive(false);
		
		
		// Every bubble child is shrunk to 0.01 scale and deactivated. NearBubble activates them
		// later, and DestoryBubbles treats a scale above 0.01 as still visible.
		BubbleParent = GameObject.Find("Bubbles");
		if(BubbleParent != null){
			foreach (Transform item in BubbleParent.transform)
			{
				item.transform.localScale = new Vector3(0.01f, 0.01f, 1);
				item.gameObject.SetActive(false);
				if (item.name == "SamllBubble")
				{
					mbubbles.Add(item);
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Unsubscribes the buttons and unloads both atlas textures. Only mUiRootTrans is checked, so
	/// both atlases must have been found by InitUI.
	/// </summary>
	protected override void CleanUI () {
		if(mUiRootTrans != null) {
			GameUISpriteIDButton[] tempButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
			foreach(GameUISpriteIDButton tempButton in tempButtons) {
				tempButton.onWidgetClicked -= OnSpriteButtonClicked;
				tempButton.onWidgetPressed -= OnSpriteButtonPressed;
			}
			// The cast assumes the atlas material's main texture is a Texture2D.
			// Resources.UnloadAsset frees the texture's memory.
			Texture2D tempUiTexture = (Texture2D)mUnloadAtlas.spriteMaterial.mainTexture;
			Resources.UnloadAsset(tempUiTexture);
			mUnloadAtlas = null;
			
			Texture2D mListTexture = (Texture2D)mUnloadListAtlas.spriteMaterial.mainTexture;
			Resources.UnloadAsset(mListTexture);
			mUnloadListAtlas = null;
		}

		base.CleanUI();
	}
	
	//Background
	
	protected override void InitBackground () {
		base.InitBackground ();
	
		// Builds the background UITexture from backgroundResourceName, scales it to 1.7 and
		// normalizes its UV rect.
		mBackground = GenerateBackgroundUiTexture(new Vector3(1.89f, 1.7f, 1.7f), 0, null, backgroundResourceName);
		mBackground.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground, false);
		
		mBackgroundTrans = mBackground.transform;
		mBackgroundTrans.localPosition = new Vector3(0f, 0f, 0f);
		// Lifts the background's parent to y 0.7, the same height as the character pivot, and
		// keeps its z.
		mBackgroundTrans.parent.localPosition = new Vector3(0f, 0.7f, mBackgroundTrans.parent.localPosition.z);
		
		mBackgroundEdgeRatio = 0.9f;
		
		
		float yHeight = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2f;
		
		Vector3 upPos = mBackgroundTrans.localPosition;
		upPos.y += yHeight;
		upPos = mBackgroundRootTrans.TransformPoint(upPos);
		upPos = mBackgroundTrans.localPosition;
		upPos.y -= yHeight;
		upPos = mBackgroundRootTrans.TransformPoint(upPos);
	}
	
	/// <summary>
	/// Destroys the generated background before the base cleanup.
	/// </summary>
	protected override void CleanBackground () {
		if(mBackground != null) {
			Destroy(mBackground.gameObject);
			mBackground = null;
		}

		base.CleanBackground();
	}
	
	//Process
	
	protected override void ProcessWhenSceneInited () {
		// Wraps the background root in a new BackParent under the camera pivot. BackParent is
		// first moved to the root's world position, so reparenting leaves the background where it
		// is. BackParent is then placed at local (0, 0.32, -2.7) and scaled 1.6, which puts it
		// behind the character as the camera sees it.
		base.ProcessWhenSceneInited();
		
		Transform backParentTrans = new GameObject("BackParent").transform;
		backParentTrans.parent = mCameraRotateParentTrans;
		
		backParentTrans.position = mBackgroundRootTrans.position;
		
		mBackgroundRootTrans.parent = backParentTrans;
		
		backParentTrans.localPosition = new Vector3(0f, 0.32f, -2.7f);
		backParentTrans.localScale = Vector3.one * 1.6f;
			
		// Turning the pivot to -60 yaw swings the camera and background around the character
		// together.
		mCameraRotateParentTrans.localEulerAngles = -Vector3.up * 60f;
		mCameraRotateY = mCameraRotateParentTrans.localEulerAngles.y;
		mCameraLerpY = mCameraRotateY;
		
		// Character setup runs as a coroutine because it waits across frames.
		StartCoroutine(CreatCharacter());
	}
	
	/// <summary>
	/// Acts only in PlayFlow. Q plays the completion effect, W starts the end flow, and E queues
	/// the single-complete animation followed by idle.
	/// </summary>
	protected override void PlayUpdate () {
		base.PlayUpdate ();
		
		switch(mPlayStatus) {
		case PlayStatus.PrepareFlow: {
			break;
		}
		case PlayStatus.PlayFlow:
			if(Input.GetKeyDown(KeyCode.Q)) {
				PlayShowerCompleteEffect();
			}
			
			if(Input.GetKeyDown(KeyCode.W)) {
				StartCoroutine(SwitchToEndFlowMode());
			}
			if(Input.GetKeyDown(KeyCode.E)) {
				
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_SingleComplete, GameCharacterAnimType.Common_Idle);
			}
			
			break;
		}
	}
	
	private IEnumerator Test() {
		mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Common_Idle, WrapMode.Once);
		yield return new WaitForSeconds(0.1f);
		mCharacterAnimationController.StopCharacterAnim();
	}
	
	/// <summary>
	/// Hands the original character back to the dress controller, then moves the background root
	/// and the camera out of the pivot before destroying it. Without that order both would be
	/// destroyed with the pivot. BackParent and the bubble emitter are still children and are
	/// destroyed with it.
	/// </summary>
	protected override void PlayEnd () {
		NGUIDebug.Clear();
		
		mPlayStatus = PlayStatus.None;
		mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
		
		mBackgroundRootTrans.parent = mContentRootTrans;
		mMainCamera.transform.parent = mCameraRotateParentTrans.parent;
		
		Destroy(mCameraRotateParentTrans.gameObject);
		base.PlayEnd();
	}
	
	// Back button	
	
	public override bool ProcessBackEvent () {
		// The base gets first chance. Outside ScenePlay the event is not handled.
		if(base.ProcessBackEvent()) {
			return true;
		}
		
		if(mSceneStatus != SceneStatus.ScenePlay) {
			return false;
		}
		
		// An open check list is closed first, and drag rotation is turned back on. Only a back
		// press with the list closed goes to the map.
		if(mShowerCureListData != null && mShowerCureListData.IsCheckListShow == true) {
			mShowerCureListData.ShowOrHideCureList(false);
			IsDragToRotateCamera = true;
			return true;
		}
		
		// Clears mIsClickOnMap, asks the main controller to switch to the map next, and ends play.
		mData.mIsClickOnMap = false;
		mGameMainController.WillSwitchNextScene(GameSceneId.Map);
		
		PlayEnd();
		return true;
	}
	
	//Button Event
	
	protected override bool ProcessButtonClick (IGameUIButtonIdentifier pButton) {
		// Buttons are ignored while the status is None or SwitchMode.
		if(mPlayStatus != PlayStatus.PlayFlow && mPlayStatus != PlayStatus.PrepareFlow && mPlayStatus != PlayStatus.StateFlow) {
			return false;
		}
		
		bool result = true;
		// The cast assumes every identifier passed in is a GameUISpriteIDButton; any other type
		// throws InvalidCastException.
		GameUISpriteIDButton tempButton = (GameUISpriteIDButton)pButton;
		
		switch (tempButton.buttonId)
		{
		// Race_Next goes to the map, Race_Continue and Hospital_CloseCheckList close the list, and
		// Race_Back opens it. Any other id falls through to the base.
		case GameButtonId.Race_Next:
			mData.mIsClickOnMap = false;
			mGameMainController.WillSwitchNextScene(GameSceneId.Map);
			PlayEnd();
			break;

		case GameButtonId.Race_Continue:
			mShowerCureListData.ShowOrHideCureList(false);
			IsDragToRotateCamera = true;
			break;
			
		case GameButtonId.Race_Back:
			mShowerCureListData.ShowOrHideCureList(true);
			break;
		case GameButtonId.Hospital_CloseCheckList:
			mShowerCureListData.ShowOrHideCureList(false);
			IsDragToRotateCamera = true;
			break;
		
		default:
			result = false;
			break;
		}
		
		if(!result) {
			result = base.ProcessButtonClick (pButton);
		}

		return result;
	}
	
	/// <summary>
	/// 显示或隐藏ToolShield和checklist的button
	/// </summary>
	/// <param name="pObj">P object.按钮OBJ</param>
	/// <param name="pIsDown">If set to <c>true</c> p is down.按住OR放开</param>
	void OnSpecialButtonClick(GameObject pObj,bool pIsDown)
	{
		
		// Pressing shows the shield and disables the check-list collider; releasing reverses both.
		SetToolShieldActive(pIsDown);
	}
	
	/// <summary>
	/// Cleans the shower assets.
	/// </summary>
	
	private void CleanShowerAssets() {
		// Also nulls the Inspector templates and prefabs. After this runs, CreatCharacter and
		// CreateCompleteEffectObjs have nothing left to instantiate on this component.
		makeupTarget = null;
		
		mMakeupKit = null;
		mMainMakeupKit = null;
		mDressController = null;
		
		mCameraRotateParentTrans = null;
		
		// 需要的素材
		stainMaterialResName = null;
		waterMaterialResName = null;
		towelMaterialResName = null;
		faceMatertialResName = null;
		mStainMaterial = null;
		mWaterMaterial = null;
		mTowelMaterial = null;
		mFaceMaterial = null;
		
		//检查列表
		mCheckListObj = null;
		mShowerCureListData = null;
		
		mUIToolShieldObj= null;
		mRightParentObj = null;
		
		mRibcageLeafPrefab = null;
		mPelvisLeafPrefab = null;
		mScullLeafPrefab = null;
		
		// 水素材
		mShakeWaterParticle = null;
		mFinishedParitlce = null;
		mWaterParticles = null;
		
		// 烟花素材
		mFireWorkPrefab = null;
		mCongratulationPrefab = null;
		mGetGiftPrefab = null;
		
		mDragToolTipData = null;
		
		// Unloads each cached UI texture and clears its slot. Entries with no main texture are
		// left as they are, and the whole array is dropped afterwards.
		for (int i = 0; i < mUITextures.Length; i++)
		{
			if (mUITextures[i].mainTexture != null)
			{
				Texture2D tempTextrue = (Texture2D)mUITextures[i].mainTexture;  
				Resources.UnloadAsset(tempTextrue);
				mUITextures[i] = null;
			}
		}
		mUITextures = null;
	}
	//***************************Message from tools ***********************
	protected override void InitSceneGestureTypes () {
		base.InitSceneGestureTypes ();
		
		// Adds Tap and Drag to the gesture types the base already accepts.
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
	}
	
	protected override bool AllowSceneTouch 
	{
		get {
			// Touches are refused until the play flow starts.
			if(mPlayStatus != PlayStatus.PlayFlow) {
				return false;
			}
			
			return base.AllowSceneTouch;
		}
	}
	
	protected override bool ProcessSceneTapAfterBase (TapGesture pTapGesture) {
		if (base.ProcessSceneTapAfterBase(pTapGesture)) {
			return true;
		}
		
		// Raycasts from Input.mousePosition rather than the gesture's own position. A hit carrying
		// GameObjectLookAtMainCamera plays the bubble-tap sound and forwards the tap. The method
		// returns false either way, so the tap is never reported as consumed here.
		Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			GameObjectLookAtMainCamera temp = hit.transform.GetComponent<GameObjectLookAtMainCamera>();
			if (temp != null)
			{
				PlayEffectAudio(GameAudioClipType.Shower_TapBubbleAudio, false, true);
				temp.GetTapMessage();
			}
		}
		
		return false;
	}
	
	protected override bool ProcessSceneDragAfterBase (DragGesture pDragGesture) {
		if (base.ProcessSceneDragAfterBase(pDragGesture)) {
			return true;
		}
		// Drags are consumed only in PlayFlow.
		if(mPlayStatus != PlayStatus.PlayFlow) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Set true when play starts and whenever the check list closes.
	/// </summary>
	bool IsDragToRotateCamera {
		get;
		set;
	}
	
	
	// CoroutinePlay
	/// <summary>
	/// 创造角色
	/// </summary>
	IEnumerator CreatCharacter()
	{
		
		// Clones the dressed character at its current pose under the character parent and hides
		// the original. GameObject.Find later skips inactive objects, so lookups by bone name
		// resolve to the clone.
		mTempPonyRole = Instantiate(mCharacterTrans.gameObject, mCharacterTrans.position, mCharacterTrans.rotation) as GameObject;
		mTempPonyRole.name = "Stooge";
		mTempPonyRole.transform.parent = mCharacterParentTrans;
		
		mCharacterTrans.gameObject.SetActive(false);
		// Water particles are looked up by name under the anchors in the loaded level.
		mShakeWaterParticle = GameObject.Find("WaterEffectParent").GetComponentInChildren<ParticleSystem>();
		mFinishedParitlce = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
		mWaterParticles = GameObject.Find("Spa_WaterParticles").GetComponentsInChildren<ParticleSystem>();
		
		// Reuses the clone's animation controller when the prefab already has one, otherwise adds
		// one.
		mCharacterAnimationController = mTempPonyRole.GetComponent<GameAnimPlayerController>();
		if(mCharacterAnimationController == null) {
			mCharacterAnimationController = mTempPonyRole.AddComponent<GameAnimPlayerController>();
		}
		
		mCharacterAnimationController.InitAnimationCompoment(mTempPonyRole.transform);
		mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Common_Idle, WrapMode.Once);
		
		// Walks only the clone's direct children. Names containing wing, dress, shoes or
		// accessories are hidden, and the "yinying" child is scaled to (3, 4, 0) and shown. The
		// "body" child becomes makeupTarget; it needs one, or the code after the loop throws.
		foreach(Transform pTrans in mTempPonyRole.transform) {
			if(pTrans.name.Contains("wing") 
				|| pTrans.name.Contains("dress") 
				|| pTrans.name.Contains("shoes")
				|| pTrans.name.Contains("accessories")) {
				pTrans.gameObject.SetActive(false);
			}	
			
			if(pTrans.name.Contains("yinying")) {
				pTrans.gameObject.transform.localScale = new Vector3(3f, 4f, 0f);
				pTrans.gameObject.SetActive(true);
			} else if(pTrans.name.Contains("body")) {
				//这是身体
				makeupTarget = pTrans.gameObject;
				// The MeshCollider uses the skinned renderer's shared mesh, which is the unskinned
				// mesh and does not follow the animation. The component is tagged Body for the
				// tools.
				MeshCollider pTempMeshCollider = makeupTarget.AddComponent<MeshCollider>();
				SkinnedMeshRenderer pMeshRender = makeupTarget.GetComponent<SkinnedMeshRenderer>();	
				pTempMeshCollider.sharedMesh = pMeshRender.sharedMesh;
				GameShowerColliderData pData = makeupTarget.AddComponent<GameShowerColliderData>();
				pData.selfShowerColliderType = ShowerColliderType.Body;
			}
		}
		
		//获取肤色
		SkinnedMeshRenderer pBodyMeshRender = makeupTarget.GetComponent<SkinnedMeshRenderer>();
		// Copies the body's material and reads its centre pixel as the skin colour. For a 512×512
		// texture that is pixel (256, 256). GetPixel needs the texture to be readable.
		Material pFirstMaterial = Instantiate(pBodyMeshRender.material) as Material;
		Texture2D pTexture = (Texture2D)pFirstMaterial.mainTexture;
		Color pSkinColor = pTexture.GetPixel(pTexture.width / 2, pTexture.height / 2);
		
		//获取泡沫的分配
		mWaterMaterial = Instantiate(waterMaterialResName) as Material;
		mStainMaterial = Instantiate(stainMaterialResName) as Material;
		mTowelMaterial = Instantiate(towelMaterialResName) as Material;
		mFaceMaterial = Instantiate(faceMatertialResName) as Material;
		// The getter returns a copy of the array, so the five slots are filled and assigned back.
		// The original skin sits in slot 4, with stain, water, towel and face in slots 0 to 3.
		// With one submesh, Unity draws the extra materials as further passes over the same mesh.
		pBodyMeshRender.materials = new Material[5];
		Material[] pTempMaterials = pBodyMeshRender.materials;
		
		pTempMaterials[4] = pFirstMaterial;
		pTempMaterials[3] = mFaceMaterial;
		pTempMaterials[2] = mTowelMaterial;
		pTempMaterials[1] = mWaterMaterial;
		pTempMaterials[0] = mStainMaterial;
		pBodyMeshRender.materials = pTempMaterials;
		
		// Water, towel and face start fully transparent. Stain keeps its template alpha until
		// shampoo fades it.
		Color pColor = mWaterMaterial.color;
		pColor.a = 0f;
		mWaterMaterial.color = pColor;
				
		pColor = mTowelMaterial.color;
		pColor.a = 0f;
		mTowelMaterial.color = pColor;
			
		pColor = mFaceMaterial.color;
		pColor.a = 0f;
		mFaceMaterial.color = pColor;
	
		yield return new WaitForSeconds(0.1f);
		// Stops the single idle play started above after 0.1 s.
		mCharacterAnimationController.StopCharacterAnim();
		
		//分配皮肤
		Transform pTempTrans = GameObject.Find("Horse001Ribcage").transform;
		Transform pTempTrans1 = GameObject.Find("Horse001LPhalanxPrima").transform;
		Transform pLeafTrans = GameObject.Find("Leaf_Parent_Ribcage").transform;
		Transform pHairTrans = GameObject.Find("Hair_Ribcage_Parent").transform;
		
		pLeafTrans.parent = pTempTrans;
		pHairTrans.parent = pTempTrans1;
		
		// Each hair renderer is tinted with the sampled skin colour. Renderer.material gives each
		// one its own material instance.
		foreach(Transform pTrans in pHairTrans) {
			pTrans.GetComponent<Renderer>().material.color = pSkinColor;
		}
		
		pTempTrans = GameObject.Find("Horse001Pelvis").transform;
		pLeafTrans = GameObject.Find("Leaf_Parent_Pelvis").transform;
		pHairTrans = GameObject.Find("Hair_Pelvis_Parent").transform;
		
		pLeafTrans.parent = pTempTrans;
		pHairTrans.parent = pTempTrans;

		foreach(Transform pTrans in pHairTrans) {
			pTrans.GetComponent<Renderer>().material.color = pSkinColor;
		}
		
		// The head leaves and "PonyHeadShield" ride on the skull bone.
		pTempTrans = GameObject.Find("Horse001Scull").transform;
		pLeafTrans = GameObject.Find("Leaf_Parent_Head").transform;
		pLeafTrans.parent = pTempTrans;
		pLeafTrans = GameObject.Find("PonyHeadShield").transform;
		pLeafTrans.parent = pTempTrans;
		
		yield return new WaitForEndOfFrame();
		////出现提示
		UISprite[] mTipSprites = GameObject.Find("HairOrLeafTipParent").GetComponentsInChildren<UISprite>();
		GameShowerColliderData[] pColliderDatas = FindObjectsOfType<GameShowerColliderData>();
		int mTipIndex = 0;
		
		mLeafTipDatas = new Dictionary<GameObject, UISprite>();
		mHairTipDatas = new Dictionary<GameObject, UISprite>();
		
		for (int i = 0; i < pColliderDatas.Length; i++) 
		{
			if (pColliderDatas[i].selfShowerColliderType == ShowerColliderType.LeafType)
			{
				mLeafTipDatas.Add(pColliderDatas[i].gameObject, mTipSprites[mTipIndex]);
				
				// The sprite is placed over the collider's screen spot, then raised by
				// TransformPoint of 100 local units. That offset includes the sprite's own 0.5
				// scale. It starts invisible.
				mTipSprites[mTipIndex].transform.position = GetWorldToUIPos(pColliderDatas[i].transform.position);
				mTipSprites[mTipIndex].transform.localScale = Vector3.one * 0.5f;
				mTipSprites[mTipIndex].transform.position = mTipSprites[mTipIndex].transform.TransformPoint(Vector3.up * 100f);
				mTipSprites[mTipIndex].alpha = 0f;
				
				mTipIndex += 2;
			} else if (pColliderDatas[i].selfShowerColliderType == ShowerColliderType.Hair)
			{
				mHairTipDatas.Add(pColliderDatas[i].gameObject, mTipSprites[mTipIndex]);
				
				mTipSprites[mTipIndex].transform.position = GetWorldToUIPos(pColliderDatas[i].transform.position);
				mTipSprites[mTipIndex].transform.localScale = Vector3.one * 0.5f;
				mTipSprites[mTipIndex].transform.position = mTipSprites[mTipIndex].transform.TransformPoint(Vector3.up * 100f);
				mTipSprites[mTipIndex].alpha = 0f;
				
				mTipIndex += 2;
			}
		}
		
		
		yield return new WaitForEndOfFrame();
		// Loops idle and then waits for the transition before play is enabled.
		mCharacterAnimationController.PlayCharacterAnim(GameCharacterAnimType.Common_Idle, WrapMode.Loop);
		StartCoroutine(SwitchToPrepareFlowMode());
	}
	
	/// <summary>
	/// 脸部逐渐变掉的动画
	/// </summary>
	IEnumerator FaceRedMaterialChange()
	{
		// Raises the face overlay alpha by Time.deltaTime each frame for about one second, so a 0
		// alpha ends near 1. The value is not clamped.
		float pTempTime = Time.time + 1;
		Color pTempColor = mFaceMaterial.color;
		while(pTempTime > Time.time)
		{
			
			pTempColor.a += Time.deltaTime * 1;
			mFaceMaterial.color = pTempColor;
			yield return new WaitForEndOfFrame();
		}
	}
	
	
	#region send color
	/// <summary>
	/// 被染色
	/// </summary>
	void SetMakeUpkitDataAndBrushData() {
		
	}
	
	/// <summary>
	/// 染完颜色
	/// </summary>
	void SetBlotAndScar() {
		// Paints five fixed UV points, each given as an (x, y) pair in 0..1, through MakeupKit.
		// PaintEnd after every point makes each one a separate stroke, and MakeupKit must be set
		// beforehand.
		float[,] pTempFloatItems = {
			{0.43164062f, 0.15625f},
			{0.390625f, 0.2421875f},
			{0.5546875f, 0.234375f},
			{0.296875f, 0.25195312f},
			{0.26953125f, 0.30664062f}
		};
		
		for (int i = 0; i < 5; i++)
		{
			MakeupKit.Paint(new Vector2(pTempFloatItems[i, 0], pTempFloatItems[i, 1]));
			MakeupKit.PaintEnd();
		}
	}
	
	public TallenorMakeupPaintKit MakeupKit
	{
		get;
		set;
	}
	//================提示箭头部分=======
	private bool pIsTipShouldShow
	{
		get;
		set;
	}
	
	/// <summary>
	/// 显示提示箭头
	/// </summary>
	public IEnumerator ShowerTipArrawEffect(bool pIsHairTip = false)
	{
		// Blinks the chosen tip sprites. The first toggle fires at once because pTempTime starts
		// at 0. Each later toggle comes 0.25 s after the previous one, and the counter 1..6 gives
		// alpha 1, 0, 1, 0, 1, 0. The loop ends after six toggles or when StopShowerTipEffect
		// clears the flag, and every sprite ends at alpha 0. Concurrent runs share the one flag.
		pIsTipShouldShow = true;
		float pTempTime = 0;
		float pChangeNumber = 0;
		ICollection<UISprite> pTaregetSprites;
				
		if (pIsHairTip)
		{
			pTaregetSprites = mHairTipDatas.Values;
		} else {
			pTaregetSprites = mLeafTipDatas.Values;
		}
		
		while (pIsTipShouldShow && pChangeNumber < 6)
		{
			if (pTempTime < Time.time)
			{
				pTempTime = Time.time + 0.25f;
				pChangeNumber++;
				float pChangeValue = pChangeNumber % 2;
				foreach (UISprite pSprite in pTaregetSprites)
				{
					pSprite.alpha = pChangeValue;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		pIsTipShouldShow = false;
		
		foreach (UISprite pSprite in pTaregetSprites)
		{
			pSprite.alpha = 0;
		}
	}
	/// <summary>
	/// 停止显示提示箭头
	/// </summary>
	public void StopShowerTipEffect()
	{
		// A running blink exits at its next frame check and hides its sprites.
		pIsTipShouldShow = false;
	}
	
	
	

	/// <summary>
	/// 关闭任务提示箭头
	/// </summary>
	/// <param name="pTargetObj">P target object.</param>
	public void DisableTipArraw(GameObject pTargetObj, bool pIsHairTip = false)
	{
		// Null or unknown targets are ignored. A known one has its sprite GameObject deactivated,
		// so later blinking cannot show it again.
		if (pTargetObj == null)
		{
			return;
		}
		if (pIsHairTip)
		{
			if (mHairTipDatas.ContainsKey(pTargetObj))
			{
				mHairTipDatas[pTargetObj].gameObject.SetActive(false);
			}
		} else {
			if (mLeafTipDatas.ContainsKey(pTargetObj))
			{
				mLeafTipDatas[pTargetObj].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Created in CreatCharacter and null before it runs. Each maps a leaf or hair collider object
	/// to its tip sprite.
	/// </summary>
	private Dictionary<GameObject, UISprite> mHairTipDatas;
	private Dictionary<GameObject, UISprite> mLeafTipDatas;
	#endregion
	
	//******************以下为Message***************************
	public GameHospitalTipData ShowerToolsTipData
	{
		get{
			return mDragToolTipData;
		}
	}
	
	/// <summary>
	//toolsshild是否显示
	/// </summary>
	/// <param name="pIsActive">If set to <c>true</c> p is active.</param>
	public void SetToolShieldActive(bool pIsActive)
	{
		// The shield and the check-list collider are always set to opposite states.
		mUIToolShieldObj.SetActive(pIsActive);
		SetCheckListButtonActive(!pIsActive);
	}

	/// <summary>
	/// 工具使用过程中的碰撞检测消息
	/// </summary>
	/// <param name="pTargetType">P target type 工具类型</param>
	/// <param name="pNormalVec">P normal vec 碰撞点的表面朝向</param>
	/// <param name="pHitPos">P hit position 碰撞位置</param>
	/// <param name="pIsComplete">If set to <c>true</c> p is complete 任务完成</param>
	public void GetShowerToolHitDataMessage(ShowerToolType pTargetType, Vector3 pNormalVec, Vector3 pHitPos, bool pIsComplete)
	{
		// Reacts to a tool hit. Comb and brush handle every hit, while shampoo, flour and perfume
		// go through the 0.2 s throttle in mOperatDuration, which all timed tools share.
		switch (pTargetType)
		{
		case ShowerToolType.Shower_MessionComb:
			// Moves the next pooled comb particle to the hit point, facing along the surface
			// normal. The pool index wraps at its length.
			mCombSingleParticles[mCombParticleIndex].transform.position = pHitPos;
			mCombSingleParticles[mCombParticleIndex].transform.forward = pNormalVec;
			
			mCombParticleIndex++;
			if (mCombParticleIndex == mCombSingleParticles.Length) 
			{
				mCombParticleIndex = 0;
			}
			// Comb progress is hits over 11. The third hit gives 2/11 ≈ 0.18 before and 3/11 ≈
			// 0.27 after. The completion effect plays on every hit.
			float pTempPreValue = leafMessionCompleteNum / 11f;
			leafMessionCompleteNum++;
			float pTempValue = leafMessionCompleteNum / 11f;
			combProgressValue = pTempValue;
			SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
			PlayShowerCompleteEffect();
			break;
		
		case ShowerToolType.Shower_MessionShampoo:
			if (mOperatDuration < Time.time)
			{
				mOperatDuration = Time.time + 0.2f;
				if (!shampooMessionCompleteStatus)
				{
					Color tempStainColor = mStainMaterial.color;
					// Fades the stain by 0.15 per accepted hit but never below 0.5, leaving the
					// rest to the nozzle. From 1 the steps are 0.85, 0.7, 0.55, then 0.5.
					if (tempStainColor.a > 0.5f)
					{
						tempStainColor.a -= 0.15f;
						tempStainColor.a = Mathf.Clamp(tempStainColor.a, 0.5f, 1f);
						mStainMaterial.color = tempStainColor;
					}
				}
				
				pTempPreValue = shampooProgressValue;
				// +0.2 per accepted hit. After five hits the float sum may land just above 1, and
				// the clamp brings it back to exactly 1, so the equality test holds. The
				// completion effect fires once, and only when pIsComplete is false.
				shampooProgressValue += 0.2f;
				shampooProgressValue = Mathf.Clamp(shampooProgressValue, 0f, 1f);
				pTempValue = shampooProgressValue;
				SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
				if (shampooProgressValue == 1f)
				{
					if (!shampooMessionCompleteStatus && !pIsComplete)
					{
						shampooMessionCompleteStatus = true;
						PlayShowerCompleteEffect();
					}
					return;
				}
			}
			break;
		
		case ShowerToolType.Shower_MessionBrush:
			mCombSingleParticles[mCombParticleIndex].transform.position = pHitPos;
			mCombSingleParticles[mCombParticleIndex].transform.forward = pNormalVec;
			
			mCombParticleIndex++;
			if (mCombParticleIndex == mCombSingleParticles.Length) 
			{
				mCombParticleIndex = 0;
			}
			// Brush progress is hits over 9. It shares the comb particle pool and plays the
			// completion effect on every hit.
			pTempPreValue = hairMessionCompleteNum / 9f;
			hairMessionCompleteNum++;
			pTempValue = hairMessionCompleteNum / 9f;
			brushProgressValue = pTempValue;
			SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
			
			PlayShowerCompleteEffect();
			break;
	
		case ShowerToolType.Shower_MessionFlour:
			if (mOperatDuration < Time.time)
			{
				mOperatDuration = Time.time + 0.2f;
				pTempPreValue = flourProgressValue;
				// +0.1 per accepted hit. Ten float additions give about 1.0000001, which the clamp
				// turns into exactly 1.
				flourProgressValue += 0.1f;
				flourProgressValue = Mathf.Clamp(flourProgressValue, 0f, 1f);
				pTempValue = flourProgressValue;
				SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
				if (flourProgressValue == 1f && !flourMessionCompleteStatus && !pIsComplete)
				{
					flourMessionCompleteStatus = true;
					PlayShowerCompleteEffect();
				}
			}
			break;
		
		case ShowerToolType.Shower_MessionPerfume:
			if (mOperatDuration < Time.time)
			{
				mOperatDuration = Time.time + 0.2f;
				pTempPreValue = perfumeProgressValue;
				// Same ten-step scheme as flour; here the effect plays before the flag is set.
				perfumeProgressValue += 0.1f;
				perfumeProgressValue = Mathf.Clamp(perfumeProgressValue, 0f, 1f);
				pTempValue = perfumeProgressValue;
				SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
				if (perfumeProgressValue == 1f && !perfumeMessionCompleteStatus && !pIsComplete)
				{
					PlayShowerCompleteEffect();
					perfumeMessionCompleteStatus = true;
				}
			}
			break;
		
		default:
			break;
		}
	}

	/// <summary>
	/// player disppear
	/// </summary>
	/// <param name="pTargetType">P target type.</param>
	public void GetToolDragEndMessage(ShowerToolType pTargetType)
	{
		// Picks the drag-end animation. playLoopAnimIndex 0 gives EndFirst, any other value
		// EndSecond, each followed by SingleComplete. Nozzle shakes water, blower plays a single
		// completion then idle, and unlisted tool types do nothing.
		switch (pTargetType)
		{
		case ShowerToolType.Shower_MessionComb:
			if(playLoopAnimIndex == 0)
			{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndFirst, GameCharacterAnimType.Shower_SingleComplete);
			}else{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndSecond, GameCharacterAnimType.Shower_SingleComplete);
			}
			break;
		
		case ShowerToolType.Shower_MessionShampoo:
			if(playLoopAnimIndex == 0)
			{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndFirst, GameCharacterAnimType.Shower_SingleComplete);
			}else{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndSecond, GameCharacterAnimType.Shower_SingleComplete);
			}
			break;
		
		case ShowerToolType.Shower_MessionNozzle:
			PlayCurAnimationQueue(GameCharacterAnimType.Shower_ShakeWater, GameCharacterAnimType.Shower_SingleComplete);			
			break;
			
		case ShowerToolType.Shower_MessionTowel:
			if(playLoopAnimIndex == 0)
			{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndFirst, GameCharacterAnimType.Shower_SingleComplete);
			}else{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndSecond, GameCharacterAnimType.Shower_SingleComplete);
			}
			break;
		
		case ShowerToolType.Shower_MessionBlower:
			PlayCurAnimationQueue(GameCharacterAnimType.Shower_SingelCompleteOnce, GameCharacterAnimType.Common_Idle);
			break;
		
		case ShowerToolType.Shower_MessionBrush:
			if(playLoopAnimIndex == 0)
			{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndFirst, GameCharacterAnimType.Shower_SingleComplete);
			}else{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndSecond, GameCharacterAnimType.Shower_SingleComplete);
			}
			break;
			
		case ShowerToolType.Shower_MessionFlour:
			if(playLoopAnimIndex == 0)
			{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndFirst, GameCharacterAnimType.Shower_SingleComplete);
			}else{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndSecond, GameCharacterAnimType.Shower_SingleComplete);
			}
			break;
		
		case ShowerToolType.Shower_MessionPerfume:
			if(playLoopAnimIndex == 0)
			{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndFirst, GameCharacterAnimType.Shower_SingleComplete);
			}else{
				PlayCurAnimationQueue(GameCharacterAnimType.Shower_EndSecond, GameCharacterAnimType.Shower_SingleComplete);
			}
			break;
		}
	}

	/// <summary>
	/// 拖动开始后的消息
	/// </summary>
	/// <param name="pTargetType">P target type.</param>
	public void GetShowerToolMessage(ShowerToolType pTargetType, bool pIsComplete)
	{
		// Handles continuous tool use. Every branch runs through the same 0.2 s throttle, and the
		// blower also needs the towel flag.
		float pTempPreValue = 0;
		float pTempValue = 0;
		
		switch (pTargetType)
		{
		case ShowerToolType.Shower_MessionNozzle:
			if (mOperatDuration < Time.time)
			{
				mOperatDuration = Time.time + 0.2f;
				// Each accepted nozzle tick adds 0.15 to the water alpha. The towel material then
				// takes the water's whole colour, RGB included.
				Color tempWaterColor = mWaterMaterial.color;
				tempWaterColor.a += 0.15f;
				tempWaterColor.a = Mathf.Clamp(tempWaterColor.a, 0f, 1f);
				mWaterMaterial.color = tempWaterColor;
				mTowelMaterial.color = tempWaterColor;
				
				// Until shampoo is complete the nozzle only wets. Stain and progress stay
				// untouched.
				if (!shampooMessionCompleteStatus)
				{
					return;
				}
				
				Color tempStainColor = mStainMaterial.color;
				// Clears the stain only once shampoo has reached 0.5, going 0.5, 0.35, 0.2, 0.05,
				// then 0.
				if (tempStainColor.a <= 0.5)
				{
					tempStainColor.a -= 0.15f;
					tempStainColor.a = Mathf.Clamp(tempStainColor.a, 0f, 1f);
					mStainMaterial.color = tempStainColor;
				}
				pTempPreValue = nozzleProgressValue;
				// +0.3 per tick gives 0.3, 0.6, 0.9, then 1 after clamping. Finishing resets
				// shampoo, so further nozzle ticks stop at the shampoo check until shampoo is done
				// again.
				nozzleProgressValue += 0.3f;
				nozzleProgressValue = Mathf.Clamp(nozzleProgressValue, 0f, 1f);
				pTempValue = nozzleProgressValue;
				SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
				if (nozzleProgressValue == 1f)
				{
					if (!nozzleMessionCompleteStatus && !pIsComplete)
					{
						nozzleMessionCompleteStatus = true;
						PlayShowerCompleteEffect();
						shampooProgressValue = 0;
						shampooMessionCompleteStatus = false;
					}
					return;
				}
			}
			break;
		
		case ShowerToolType.Shower_MessionTowel:
			if (mOperatDuration < Time.time)
			{
				mOperatDuration = Time.time + 0.2f;
				// Every accepted towel tick fades water and towel by 0.15, even before the nozzle
				// is finished.
				Color tempWaterColor = mWaterMaterial.color;
				tempWaterColor.a -= 0.15f;
				tempWaterColor.a = Mathf.Clamp(tempWaterColor.a, 0f, 1f);
				mWaterMaterial.color = tempWaterColor;
				
				Color tempTowelCollor = mTowelMaterial.color;
				tempTowelCollor.a -= 0.15f;
				tempTowelCollor.a = Mathf.Clamp(tempTowelCollor.a, 0f, 1f);
				mTowelMaterial.color = tempTowelCollor;
				
				if (!nozzleMessionCompleteStatus)
				{
					return;
				}
				pTempPreValue = towelProgressValue;
				// Ten steps of 0.1 count only after the nozzle is complete. Finishing resets
				// nozzle progress and its flag.
				towelProgressValue += 0.1f;
				towelProgressValue = Mathf.Clamp(towelProgressValue, 0f, 1f);
				pTempValue = towelProgressValue;
				SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
				if (towelProgressValue == 1f)
				{
					if (!towelMessionCompleteStatus && !pIsComplete)
					{
						towelMessionCompleteStatus = true;
						PlayShowerCompleteEffect();
						nozzleProgressValue = 0;
						nozzleMessionCompleteStatus = false;
					}
					return;
				}
			}
			break;
		
		case ShowerToolType.Shower_MessionBlower:
			if (towelMessionCompleteStatus && mOperatDuration < Time.time)
			{
				mOperatDuration = Time.time + 0.2f;
				pTempPreValue = blowerProgressValue;
				blowerProgressValue += 0.1f;
				blowerProgressValue = Mathf.Clamp(blowerProgressValue, 0f, 1f);
				pTempValue = blowerProgressValue;
				SetFinishedSpriteFillAmount(pTempPreValue, pTempValue);
				// A finished blower also stops the drip particles.
				if (blowerProgressValue == 1f && !blowerMessionCompleteStatus && !pIsComplete)
				{
					blowerMessionCompleteStatus = true;
					PlayShowerCompleteEffect();
					PlayDripEffect(false);
				}
			}
			break;
		
		default:
			break;
		}
	}

	/// <summary>
	/// 重置所有的工具使用过的状态
	/// </summary>
	/// <param name="pLimitIndex">P limit index.</param>
	private void ResetAllToolStatus(int pLimitIndex = 0)
	{
		// Resets the tools in the order nozzle, towel, blower, brush, flour, perfume, but keeps
		// the first pLimitIndex of them. With 2, nozzle and towel survive and the rest reset. Only
		// entries with non-zero progress are touched, and shampoo and comb are never reset here.
		if (nozzleProgressValue != 0 && pLimitIndex < 1)
		{
			nozzleProgressValue = 0f;
			nozzleMessionCompleteStatus = false;
		}
		if (towelProgressValue != 0 && pLimitIndex < 2)
		{
			towelProgressValue = 0f;
			towelMessionCompleteStatus = false;
		}
		if (blowerProgressValue != 0 && pLimitIndex < 3)
		{
			blowerProgressValue = 0f;
			blowerMessionCompleteStatus = false;
		}
		
		if (brushProgressValue != 0 && pLimitIndex < 4)
		{
			brushProgressValue = 0f;
			brushMessionCompleteStatus = false;
		}
		if (flourProgressValue != 0 && pLimitIndex < 5)
		{
			flourProgressValue = 0f;
			flourMessionCompleteStatus = false;
		}
		if (perfumeProgressValue != 0 && pLimitIndex < 6)
		{
			perfumeProgressValue = 0f;
			perfumeMessionCompleteStatus = false;
		}
	}
	
	
	//*****************************以下为Effect********************************
	//***************泡泡水滴效果
	/// <summary>
	/// 播放水从枪中滴落的效果
	/// </summary>
	public void PlayShakeWaterEffect()
	{
		// Plays the water burst; the particle is found in CreatCharacter.
		mShakeWaterParticle.Play();
	}
	/// <summary>
	/// 播放水从hitter的四个方位缓慢的下滴
	/// </summary>
	/// <param name="isplay">If set to <c>true</c> isplay.</param>
	public void PlayDripEffect(bool isplay)
	{
		// Starts or stops every drip particle together.
		foreach (ParticleSystem pTempPatitcle in mWaterParticles) 
		{
			if (isplay)
			{
				pTempPatitcle.Play();
			} else {
				pTempPatitcle.Stop();
			}
		}
	}
	
	// Effect: Tool complete (particles)
	/// <summary>
	/// 播放大规模的完成目标水效果
	/// </summary>
	public void PlayShowerCompleteEffect()
	{
		// Plays the large finish particle and its sound as a one-shot.
		mFinishedParitlce.Play();
		PlayEffectAudio(GameAudioClipType.Shower_ToolFinishedAudio, false, true);
	}
	
	/// <summary>
	/// 播放疾病任务完成的表现效果
	/// </summary>
	/// <param name="pTargetPos">P target position.</param>
	/// <param name="pIsSmall">If set to <c>true</c> p is small.</param>
	public void PlayTaskCompleteParticleEffect(Vector3 pTargetPos, bool pIsSmall)
	{
		// Small requests do nothing. Large ones move the next pooled particle to the target, play
		// it and advance the index, which wraps at the pool size.
		if (!pIsSmall)
		{
			mCompleteParticleSystems[mCompleteParticleIndex].transform.position = pTargetPos;
			mCompleteParticleSystems[mCompleteParticleIndex].Play();
			mCompleteParticleIndex++;
			if (mCompleteParticleIndex == mCompleteParticleSystems.Length) {
				mCompleteParticleIndex = 0;
			}
		
		}
	}
	
	/// <summary>
	/// 设置结束进度条的Value
	/// </summary>
	/// <param name="pFromValue">P from value.</param>
	/// <param name="pToValue">P to value.</param>
	public void SetFinishedSpriteFillAmount(float pFromValue, float pToValue)
	{
		
	}
	/// <summary>
	/// 设置当前使用工具的类型
	/// </summary>
	/// <param name="pToolType">P tool type.</param>
	public void SetCurMessionStep(ShowerToolType pToolType)
	{
	}
	private ShowerToolType mCurShowerToolType
	{
		get;
		set;
	}
	/// <summary>
	/// Itweens the sprite fill change.完成度的百分比
	/// </summary>
	/// <param name="pValue">P value.</param>
	private void ItweenSpriteFillChange(float pValue)
	{
		// fillAmount covers the range 0 to 1.
		mFinishFillSprite.fillAmount = pValue;
	}
	
	/// <summary>
	/// 当出现打钩时触发的事件
	/// </summary>
	/// <param name="pToolType">P tool type.</param>
	public void GetMessionCompleteMessage(ShowerToolType pToolType)
	{
		// Restarts the check-list animation from its first frame when it is already playing. It
		// then ticks the tool's step and shows overall progress. With showerAllMessionCompleteNum
		// at 4, progress is 4/8 = 0.5; callers must raise that count themselves.
		if(mCheckListObj.GetComponent<Animation>().isPlaying)
		{
			mCheckListObj.GetComponent<Animation>().Stop();
			mCheckListObj.GetComponent<Animation>().Rewind();
		}
		mCheckListObj.GetComponent<Animation>().Play();
		mShowerCureListData.ActiveCureStepFinishedObj(pToolType);
		
		float pTempValue = showerAllMessionCompleteNum / 8f;
		mShowerCureListData.SetCureProgressValue(pTempValue);
	}
	
	/// <summary>
	/// 设置检查列表button是否可触发
	/// </summary>
	/// <param name="pIsEnabled">If set to <c>true</c> p is enabled.</param>
	public void SetCheckListButtonActive(bool pIsEnabled)
	{
		// Toggles only the collider, so the list stays visible but cannot be tapped.
		mCheckListObj.GetComponent<Collider>().enabled = pIsEnabled;
	}
	
	/// <summary>
	/// 播放当前预备的动画
	/// </summary>
	/// <param name="pFirstType">P first type.</param>
	/// <param name="pSecondType">P second type.</param>
	/// <param name="pIsLoop">If set to <c>true</c> p is loop.</param>
	public void PlayCurAnimationQueue (GameCharacterAnimType pFirstType, GameCharacterAnimType pSecondType, bool pIsLoop = false)
	{
		// Queues two animations in RandomList mode, optionally looping.
		mCharacterAnimationController.PlayCharacterAnimsQueue(pFirstType, pSecondType, pIsLoop, AnimListPlayMode.RandomList);
	}
	
	/// <summary>
	/// 播放单个指定的动画
	/// </summary>
	/// <param name="pFirstType">P first type.</param>
	/// <param name="pWrapMode">P wrap mode.</param>
	public void PlayCurAnimation(GameCharacterAnimType pFirstType, WrapMode pWrapMode)
	{
		// Plays one animation with the given wrap mode.
		mCharacterAnimationController.PlayCharacterAnim(pFirstType, pWrapMode, 1f);
	}
	
	/// <summary>
	/// 停止动画
	/// </summary>
	public void StopCurAnim()
	{
		mCharacterAnimationController.StopCharacterAnim();
	}
	
	/// <summary>
	/// Plaies the useorclose cahracter effect sound.
	/// </summary>
	/// <param name='pTargetType'>
	/// P target type.
	/// </param>
	public void PlayEffectAudio(GameAudioClipType pTargetType, bool pIsLoop = false, bool pIsOneShot = false, float pVolume = 1f)
	{
		// Stays silent while music is off, and makes sure an AudioSource exists on this object.
		// Unknown keys log a warning and stop. One-shots go through the character controller and
		// ignore loop and volume; other clips replace the clip on the shared source, so only one
		// of them plays at a time.
		if(!mGameMainController.MusicIsOn) return;
		AudioSource tempSound = transform.GetComponent<AudioSource>();
		if (tempSound == null)
			tempSound = gameObject.AddComponent<AudioSource>();
		
		if (!mShowerAudioClipDatas.ContainsKey(pTargetType))
		{
			Debug.LogWarning("not exist");
			return;
		}
		
		AudioClip pAudioClip = mShowerAudioClipDatas[pTargetType];
		
		if(pIsOneShot) {
			mCharacterAnimationController.PlayTargetAudio(pAudioClip, false, true);
			return;
		}
		
		tempSound.volume = pVolume;
		tempSound.loop = pIsLoop;
		tempSound.clip = pAudioClip;
		tempSound.Play();
	}
	
	/// <summary>
	/// Stops the effect audio. 停止播放音乐
	/// </summary>
	public void StopEffectAudio() {
		// Stops only the shared source, not one-shots, and does nothing while music is off.
		if(!mGameMainController.MusicIsOn) return;
		AudioSource tempSound = transform.GetComponent<AudioSource>();
		if (tempSound == null)
			tempSound = gameObject.AddComponent<AudioSource>();
		tempSound.Stop();
	}
	
	/// <summary>
	/// Returns the clip length in seconds, or 0 for an unknown key or an empty clip.
	/// </summary>
	public float GetEffectAudioLength(GameAudioClipType pTargetType) {
		if (!mShowerAudioClipDatas.ContainsKey(pTargetType))
		{
			Debug.LogWarning("not exist");
			return 0;
		}
		AudioClip pAudioClip = mShowerAudioClipDatas[pTargetType];
		if(pAudioClip == null) {
			return 0f;
		}
		
		return pAudioClip.length;
	}

	/// <summary>
	/// Forwards the position to the scroll arrow controller found in InitUI.
	/// </summary>
	public void MoveToolPage(Vector3 pPos) {
		mTargetArrawController.MoveToolMenu(pPos);
	}

	//记录完成的task
	public int leafMessionCompleteNum
	{
		get;
		set;
	}
	/// <summary>
	/// leafMessionCompleteNum and hairMessionCompleteNum count comb and brush hits. The comb and
	/// brush handlers derive progress from them by dividing by 11 and by 9.
	/// </summary>
	public int hairMessionCompleteNum
	{
		get;
		set;
	}
	/// <summary>
	/// Completion flags. Nozzle progress waits on shampoo, towel progress on nozzle and blower on
	/// towel. Finishing nozzle clears the shampoo flag, and finishing towel clears the nozzle flag.
	/// </summary>
	public bool shampooMessionCompleteStatus
	{
		get;
		set;
	}
	public bool nozzleMessionCompleteStatus
	{
		get;
		set;
	}
	public bool towelMessionCompleteStatus
	{
		get;
		set;
	}
	public bool blowerMessionCompleteStatus
	{
		get;
		set;
	}
	public bool brushMessionCompleteStatus
	{
		get;
		set;
	}
	public bool flourMessionCompleteStatus
	{
		get;
		set;
	}
	public bool perfumeMessionCompleteStatus
	{
		get;
		set;
	}
	/// <summary>
	/// 0 selects the EndFirst drag-end animation; any other value selects EndSecond.
	/// </summary>
	public int playLoopAnimIndex
	{
		get;
		set;
	}
	
	/// <summary>
	/// Per-tool progress in 0..1, shared with callers. Timed tools clamp it so the equality test
	/// against 1 works.
	/// </summary>
	public float combProgressValue
	{
		get;
		set;
	}
	public float shampooProgressValue
	{
		get;
		set;
	}
	public float nozzleProgressValue
	{
		get;
		set;
	}
	public float towelProgressValue
	{
		get;
		set;
	}
	public float blowerProgressValue
	{
		get;
		set;
	}
	public float brushProgressValue
	{
		get;
		set;
	}
	public float flourProgressValue
	{
		get;
		set;
	}
	public float perfumeProgressValue
	{
		get;
		set;
	}
	/// <summary>
	/// Divided by 8 in GetMessionCompleteMessage to give overall progress.
	/// </summary>
	public int	 showerAllMessionCompleteNum
	{
		get;
		set;
	}
	public int showerToolsFirstPageFinishedNum
	{
		get;
		set;
	}
	public int showerToolsSecondPageFinishedNum
	{
		get;
		set;
	}
	//******************以下为Message***************************
	
	//====Switch Flow
	
	private IEnumerator SwitchToPrepareFlowMode() {
		// Marks copy-dress as prepared, waits frame by frame until the scene transition ends, then
		// enters PlayFlow and enables drag rotation.
		mGameMainController.CopyDressStartPrepared = true;
		while(!mGameMainController.SceneSwitchTransitionFinished) {
			yield return new WaitForEndOfFrame();
		}
		
		mPlayStatus = PlayStatus.PlayFlow;
		
		
		IsDragToRotateCamera = true;
	}
	
	
	private IEnumerator SwitchToEndFlowMode() {
		// Setting None first blocks touches, drags and buttons during the ending. The completion
		// is logged with game duration and session number before the win animation loops.
		mPlayStatus = PlayStatus.None;
		
		
		Dictionary<string, object> pEntryScenePara = new Dictionary<string, object>();
		pEntryScenePara.Add("Game_Duration", GameData.SharedData.GameDuration);
		pEntryScenePara.Add("Session_Number", GameData.SharedData.SessionNumber);
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, pEntryScenePara);
		yield return new WaitForEndOfFrame();
		
		mCharacterAnimationController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Win, 
			GameCharacterAnimType.Shower_AllComplete, true, AnimListPlayMode.RandomList);
		
		
		CreateCompleteEffectObjs();
		// Effects run for 3 s before the gift appears.
		yield return new WaitForSeconds(3f);
		
        // add feed and show gift effect
		GameObject pGiftParentObj = GameObject.Find("Center");
		GameObject giftEffectObj =  TallenorGlobalDefs.AddChild(pGiftParentObj, null, mGetGiftPrefab);
		giftEffectObj.transform.localPosition = Vector3.zero;
		
		GameFeedGiftEffect giftEffect = giftEffectObj.GetComponent<GameFeedGiftEffect>();
		giftEffect.UiCategoryButtonTrans = GameObject.Find("Button_Sprite_Back").transform;
		giftEffect.autoDisappear = true;
		giftEffect.GiftCategory = GameFeedCategory.Gift;
		// The gift is credited before its effect is shown. The coroutine waits for the effect to
		// hide and then enters the map scene.
		mData.AddFeedRemainingCount(GameFeedCategory.Gift, 1);
		while(!giftEffect.IsGiftEffectHide) {
			yield return new WaitForEndOfFrame();
		}
			
		EnterGameScene(GameSceneId.Map);
	}
	
	private void CreateCompleteEffectObjs() {
		// Spawns the fireworks under "Bottom" and the congratulations under "Top", each with its
		// local pose reset. Each copy's root takes its anchor's layer, while child objects keep
		// the prefab's layers.
		Transform pBottomTrans = GameObject.Find("Bottom").transform;
		GameObject pFireObj = Instantiate(mFireWorkPrefab) as GameObject;
		pFireObj.transform.parent = pBottomTrans;
		pFireObj.transform.localPosition = Vector3.zero;
		pFireObj.transform.localEulerAngles = Vector3.zero;
		pFireObj.transform.localScale = Vector3.one;
		pFireObj.layer = pBottomTrans.gameObject.layer;
		
		pBottomTrans = GameObject.Find("Top").transform;
		pFireObj = (GameObject)Instantiate(mCongratulationPrefab);
		pFireObj.transform.parent = pBottomTrans;
		pFireObj.transform.localPosition = Vector3.zero;
		pFireObj.transform.localEulerAngles = Vector3.zero;
		pFireObj.transform.localScale = Vector3.one;
		pFireObj.layer = pBottomTrans.gameObject.layer;
	}
	//======Other Process
	public void GoToStore() {
		// Runs the base store coroutine.
		StartCoroutine(UpdateProductInfosAndEnterMainStore());
	}
	
	#region Get GameObject By MouseUp
	
	private Vector3 GetWorldToUIPos(Vector3 pWorldPos)
	{
		// Projects a world point to screen pixels through the main camera and then into UI world
		// space through the UI camera. z is zeroed before and after.
		Vector3 pTempPos = mMainCamera.WorldToScreenPoint(pWorldPos);
		pTempPos.z = 0;
		Vector3 pScreenPos = mUICamera.ScreenToWorldPoint(pTempPos);
		pScreenPos.z = 0;
		return pScreenPos;
	}
	
	private Vector3 GetUIToScreenPos(Camera pCamera, Vector3 pPos)
	{
		// Returns pixel x, y with the camera depth in z.
		Vector3 pScreenPos = pCamera.WorldToScreenPoint(pPos);
		return pScreenPos;
	}
	
	//======
	private GameObject GetMainCameraScreenRay(Vector3 pScreenPos) {
		// Returns the first object hit along the ray, or null on a miss.
		Ray tempRay = mMainCamera.ScreenPointToRay(pScreenPos);
		RaycastHit hit;
		if (Physics.Raycast(tempRay, out hit, Mathf.Infinity))
		{
			return hit.transform.gameObject;
		}
		return null;
	}
	#endregion
	
	//***************************************
	public void NearBubble(Vector3 pItemPosition)
	{
		// Treats a bubble as near when it lies within 0.2 in both world x and y; z is ignored.
		// Inactive matches are activated and start growing, and scanning continues. The first
		// active match stops the loop, after first growing further if it has reached its target
		// scale.
		if(BubbleParent != null)
		{
			foreach (Transform item in BubbleParent.transform)
			{
				if(Mathf.Abs(pItemPosition.x-item.position.x)<0.2f)
				{
					if(Mathf.Abs(pItemPosition.y - item.position.y)<0.2f)
					{
						if(item.gameObject.activeSelf == false  )
						{
							item.gameObject.SetActive(true);
							item.GetComponent<BathroomBubbleAnimationPlay>().PlayStartAnimation();
						}
						else
						{
							if(item.gameObject.transform.localScale.x >= item.GetComponent<BathroomBubbleAnimationPlay>().targetScale.x)
							{
								StartCoroutine(item.GetComponent<BathroomBubbleAnimationPlay>().PlayToBigAnimation());
							}
							break;
						}
					}
				} 
			}
		}
	}
	
	public void DestoryBubbles(Vector3 pItemPosition,float time) 
	{
		// Only the first bubble within 0.2 in x and y is handled. It shrinks over time if its
		// scale is above 0.01, and the loop stops either way.
		if(BubbleParent != null)
		{
			foreach (Transform item in BubbleParent.transform)
			{
				if(Mathf.Abs(pItemPosition.x-item.position.x)<0.2f)
				{
					if(Mathf.Abs(pItemPosition.y - item.position.y)<0.2f)
					{
						if(item.gameObject.transform.localScale.x > 0.01f)
						{
							StartCoroutine(item.GetComponent<BathroomBubbleAnimationPlay>().PlayToSmallAnimation(time));
						}
						break;
					}
				} 
			}
		}
		
	}
		
	
		public int OpenBubbleCount()
		{
		// Counts small bubbles whose x scale is at least 0.7.
		int x =0;
		if(mbubbles.Count>0)
		{
		foreach (Transform item in mbubbles)
		{
			if(item.localScale.x >= 0.7f)
			{
				x++;
			}
		}
		}
			return x;
		}
	
	
		public void DestoryAllBubble(float time)
		{
			// Shrinks every active bubble child over the given time.
			if(BubbleParent != null)
			{
				foreach (Transform item in BubbleParent.transform)
				{
					if(item .gameObject .activeSelf)
					{
						StartCoroutine(item.GetComponent<BathroomBubbleAnimationPlay>().PlayToSmallAnimation(time));
					}
				}
			}		
		}
	
		public bool IsAllBubbleOpen()
		{
			// Allows three misses. With 10 small bubbles, 7 open is enough, and with 3 or fewer it
			// is always true.
			if(OpenBubbleCount()>= mbubbles.Count-3)
			{
				return true;
			}
			return false;
		}
	
		public bool IsAllBubbleClose()
		{
			// With no bubble open it also shrinks every active bubble over 0.4 s before returning
			// true.
			if(OpenBubbleCount()==0)
			{
				DestoryAllBubble(0.4f);
				return true;
			}
			return false;
		}
		
}
