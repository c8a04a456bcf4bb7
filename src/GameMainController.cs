/*
 * Boots the game and then stays alive as the one controller that switches between scene managers,
 * owns the gesture recognizers and scene root transforms that scene managers read through
 * ITallenorSceneManagerController, and plays background music. Awake registers the singleton,
 * Start collects tagged scene objects and sets status Init, and the first Update builds the scene
 * table, recognizers and data, creates the Main scene manager and moves to Play. A switch begins
 * when a caller picks the target with WillSwitchNextScene and the current manager then reports
 * OnSceneWillExit, which starts SceneSwitchTransition. That coroutine and the manager callbacks
 * coordinate only through shared flags such as mOldSceneDidExit, mNewSceneWillEnter and
 * mNewSceneDidEnter, which the IsReadyFor* properties also expose back to the managers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Main Controller")]
public class GameMainController : MonoBehaviour, ITallenorSceneManagerController
{
	#region Nested Datatype

	/// <summary>
	/// Lifecycle stage read by Update and the IsReadyFor* gates: Non before Start, Init from Start
	/// until the first Update, then Prepare and Play within that same Update.
	/// </summary>
	private enum GameStatus
	{
		Non,
		Init,
		Prepare,
		SwitchScene,
		Play
	};

	#endregion

	#region Fields & Propertys

	/// <summary>
	/// Set by the first Awake; any later instance removes its own component instead of replacing
	/// this one.
	/// </summary>
	private static GameMainController mSharedController = null;

	private GameStatus mGameStatus = GameStatus.Non;

	private GameData mData = null;
	private GamePluginManager mPluginManager = null;

	private TallenorDressController mDressController = null;
	/// <summary>
	/// Guards one-time dress preparation; CreatCharacterDress sets it true as soon as it starts,
	/// which makes the block in SceneSwitchTransition run only if that coroutine has not begun.
	/// </summary>
	private bool mBasicDressStartPrepared = false;
    /// <summary>
    /// Starts true, and SceneSwitchTransition waits on it after the new scene reports will-enter;
    /// outside code lowers and raises it through CopyDressStartPrepared.
    /// </summary>
    private bool mCopyDressStartPrepared = true;

    private string mCurrBgMusicName;
	GameBgMusicContentInfo mGameBgMusinContentInfo;

	private bool mGameQuitIsProcessing = false;

	private Transform mScreenRootTrans = null;
	private Transform mUIRootTrans = null;
	private Transform mSceneRootTrans = null;
	private Transform mSceneContentRootTrans = null;
	private Transform mSceneMainCharacterParentTrans = null;
	private Transform mSceneCharacterMainBoneTrans = null;
	private Transform mSceneBackgroundRootTrans = null;
	private Transform mSceneCharacterRootTrans = null;
	private Transform mSceneMainCharacterTrans = null;

	private Camera mSceneMainCamera = null;

	private ParticleSystem mSceneMainCharacterSuitEffect = null;

	private GameGesturePanel mGesturePanel = null;
	private CocoUIScreenMask mScreenMask = null;

	private TapRecognizer mTapRecognizer = null;
	private DragRecognizer mDragRecognizer = null;
	private DragRecognizer mTwoFingerDragRecognizer = null;
	private PinchRecognizer mPinchRecognizer = null;
	private SwipeRecognizer mSwipeRecognizer = null;
	private LongPressRecognizer mLongPressRecognizer = null;
	private FingerDownDetector mFingeDown = null;
	private FingerUpDetector mFingeUp = null;

	/// <summary>
	/// Maps each scene id to the resource path of its manager prefab and whether an exiting manager
	/// is kept alive when this scene is the target.
	/// </summary>
	private Dictionary<GameSceneId, GameSceneData> mSceneManagerDatas = null;

	/// <summary>
	/// Exited managers kept inactive so that re-entering their scene reactivates them instead of
	/// loading the prefab again.
	/// </summary>
	private Dictionary<GameSceneId, GameSceneManagerBase> mRetainedSceneManagers = null;

	/// <summary>
	/// Navigation stack of visited scene ids; WillReturnPrevScene pops it and
	/// ActivateWillEnteredScene truncates it when a scene already in it is entered again.
	/// </summary>
	private List<GameSceneId> mPassedSceneIds = null;

	/// <summary>
	/// Target of the next switch, written by WillSwitchNextScene and read when the current manager
	/// exits and when the new one is activated.
	/// </summary>
	private GameSceneId mWillEnteredSceneId = GameSceneId.Non;
	private GameSceneId mPreExitSceneId = GameSceneId.Non;
	private GameSceneManagerBase mCurrSceneManager = null;

	/// <summary>
	/// Every scene entered, in order, duplicates included; entries are added but never removed
	/// here.
	/// </summary>
	private List<GameSceneId> mEnteredSceneIds = null;

	private List<GameTransitionData> mSceneTransitionDatas = null;
	/// <summary>
	/// True while a transition's in or out animation (or fade) plays; blocks IsReadyForScenePlay
	/// and IsReadyForSceneExit.
	/// </summary>
	private bool mSceneTransitionIsPlaying = false;
	/// <summary>
	/// Set by OnSceneDidExit for the current manager and polled, then cleared, by
	/// SceneSwitchTransition.
	/// </summary>
	private bool mOldSceneDidExit = false;
	private bool mNewSceneWillEnter = false;
	private bool mNewSceneDidEnter = false;

	private bool mTransitionIsRunning = false;

	private bool mInterstitialIsPlaying = false;
	
	public GameSceneId EnterStoreFromScene{ get; set; }
	//Enter store from intdoor scene, for ui store showing
	public bool EnterFeedIndoorShowGift{ get; set; }

	//Main ui more apps shelf
	private GameObject mNewMoreAppObj;

	private GameGlobelUserData mGameGlobelUserData;
    /// <summary>
    /// Simulated loading percentage from 0 to 100 that Update advances while mLoadNewSceneFinished
    /// is false.
    /// </summary>
    private float mLoadNewSceneProgressBarValue = 0.0f;

	//Wall NGUI obj
	private GameObject mCameraWallObj;
	private UICamera[] mNGUIWallObjs;

	//Load new scene
	private UILabel mProgressBarLabel;
	private UISlider mProgressSlider;
	private float mLoadTime;
	/// <summary>
	/// Cap for mLoadNewSceneProgressBarValue: a random 85 to 98 while the old scene unloads, raised
	/// to 100 once the new scene is ready so the bar can complete.
	/// </summary>
	private float mLoadLimit;
	private bool mLoadNewSceneFinished = true;
	
	//Screen ratio is wide or not
	private bool mScreenRatioIsWide = false;
	
	private GameSceneId mCurrentSceneId;
	/// <summary>
	/// -1 turns counting off; otherwise it counts allowed entries into Race, FeedOutdoor and Vote,
	/// and canShowRetaus reports true from 2 upward.
	/// </summary>
	private int mRetausSceneCount;

	/// <summary>
	/// Time of the last whole-minute tick that Update adds to the recorded game duration.
	/// </summary>
	private float mGameTime;

	private int mPonyResetValueNum;
	
	private int mGameGetPonyPartyGiftNum;

	#endregion
    #region ITallenorSceneManagerController implementation for GestureControllerDelegate

    /// <summary>
    /// Records that the new manager has begun entering; SceneSwitchTransition waits for this before
    /// choosing an interstitial.
    /// </summary>
    void ITallenorSceneManagerController.OnSceneWillEnter (TallenorSceneManagerBase pSceneManager)
    {
        mNewSceneWillEnter = true;
    }

    void ITallenorSceneManagerController.OnSceneDidEnter (TallenorSceneManagerBase pSceneManager)
    {
        mNewSceneDidEnter = true;
    }

    /// <summary>
    /// Only the current manager may start a switch. Its retention follows the target scene's
    /// isAdditive flag; every entry built in InitSceneDatas has false, so with that table the
    /// exiting manager is destroyed rather than retained.
    /// </summary>
    void ITallenorSceneManagerController.OnSceneWillExit (TallenorSceneManagerBase pSceneManager)
    {
        if(pSceneManager != mCurrSceneManager)
        {
            return;
        }

        if(mSceneManagerDatas.ContainsKey(mWillEnteredSceneId))
        {
            mCurrSceneManager.IsSceneRetained = mSceneManagerDatas[mWillEnteredSceneId].isAdditive;
        }

        mOldSceneDidExit = false;
        
        StartCoroutine(SceneSwitchTransition());
    }

    /// <summary>
    /// Hides the exiting manager at once. A manager that is no longer current is destroyed here,
    /// while the current one is left for SceneSwitchTransition to retain or destroy after it sees
    /// the flag.
    /// </summary>
    void ITallenorSceneManagerController.OnSceneDidExit (TallenorSceneManagerBase pSceneManager)
    {
        pSceneManager.gameObject.SetActive(false);

        if(pSceneManager != mCurrSceneManager)
        {
            Destroy(pSceneManager.gameObject);
            return;
        }

        mOldSceneDidExit = true;
    }

    TapRecognizer ITallenorSceneManagerController.GestureTapRecognizer
    {
        get
        {
            return mTapRecognizer;
        }
    }
    
    DragRecognizer ITallenorSceneManagerController.GestureDragRecognizer
    {
        get
        {
            return mDragRecognizer;
        }
    }

    PinchRecognizer ITallenorSceneManagerController.GesturePinchRecognizer
    {
        get
        {
            return mPinchRecognizer;
        }
    }
    
    SwipeRecognizer ITallenorSceneManagerController.GestureSwipeRecognizer
    {
        get
        {
            return mSwipeRecognizer;
        }
    }
    
    DragRecognizer ITallenorSceneManagerController.GestureTwoFingerDragRecognizer
    {
        get
        {
            return mTwoFingerDragRecognizer;
        }
    }

    FingerDownDetector ITallenorSceneManagerController.GestureFingerDownRecognizer
    {
        get
        {
            return mFingeDown;
        }
    }

    FingerUpDetector ITallenorSceneManagerController.GestureFingerUpRecognizer
    {
        get
        {
            return mFingeUp;
        }
    }
    
    LongPressRecognizer ITallenorSceneManagerController.GestureLongPressRecognizer
    {
        get
        {
            return mLongPressRecognizer;
        }
    }

    Transform ITallenorSceneManagerController.SceneContentRootTrans
    {
        get
        {
            return mSceneContentRootTrans;
        }
    }

    Transform ITallenorSceneManagerController.SceneBackgroundRootTrans
    {
        get
        {
            return mSceneBackgroundRootTrans;
        }
    }

    Transform ITallenorSceneManagerController.SceneUIRootTrans
    {
        get
        {
            return mUIRootTrans;
        }
    }
    
    /// <summary>
    /// Also true in Prepare, so the Main manager created during the first Update can initialize
    /// before status reaches Play.
    /// </summary>
    bool ITallenorSceneManagerController.IsReadyForSceneInit
    {
        get
        {
            return ( mGameStatus == GameStatus.Play || mGameStatus == GameStatus.Prepare );
        }
    }

    /// <summary>
    /// Play is held back by either a transition animation or an interstitial ad still showing.
    /// </summary>
    bool ITallenorSceneManagerController.IsReadyForScenePlay
    {
        get
        {
            return ( mGameStatus == GameStatus.Play && mSceneTransitionIsPlaying == false && mInterstitialIsPlaying == false);
        }
    }

    /// <summary>
    /// Unlike play, exit is allowed while an interstitial shows; only a running transition
    /// animation blocks it.
    /// </summary>
    bool ITallenorSceneManagerController.IsReadyForSceneExit
    {
        get
        {
            return ( mGameStatus == GameStatus.Play && mSceneTransitionIsPlaying == false);
        }
    }

    #endregion
	#region Propertys

	public static GameMainController SharedController
	{
		get
		{
			return mSharedController;
		}
	}

	public Transform ScreenRootTrans
	{
		get
		{
			return mScreenRootTrans;
		}
	}

	public Transform SceneRootTrans
	{
		get
		{
			return mSceneRootTrans;
		}
	}

	public Transform SceneCharacterRootTrans
	{
		get
		{
			return mSceneCharacterRootTrans;
		}
	}

	public Transform SceneCharacterMainBoneTrans
	{
		get
		{
			return mSceneCharacterMainBoneTrans;
		}
	}

	public Transform SceneCharacterTrans
	{
		get
		{
			return mSceneMainCharacterTrans;
		}
	}

	public Transform SceneCharaterParentTrans
	{
		get
		{
			return mSceneMainCharacterParentTrans;
		}
	}

	public CocoUIScreenMask MainScreenMask
	{
		get
		{
			return mScreenMask;
		}
	}

	public bool ShouldCheckDailyPresent
	{
		get;
		set;
	}
	
	public bool ScreenPopupIsShowing
	{
		get;
		set;
	}
	
	public bool SceneSwitchTransitionFinished
	{
		get;
		set;
	}

	public bool IsLowEndDevice
	{
		get;
		set;
	}
	
	public bool IsHeighEndDevice
	{
		get;
		set;
	}

	public bool HaveEnteredMainScene
	{
		get;
		set;
	}

	public float SceneContentScaleMaxRatio
	{
		get
		{
			return 2.0f;
		}
	}

	public string ScreenshotPath
	{
		get
		{
			// Fixed file in the temporary cache folder whose extension follows the platform's
			// default image format, so each screenshot overwrites the previous one.
			return Application.temporaryCachePath + "/CocoPony2." + TallenorPlatformSpecialSettings.DefaultImageFormat;
		}
	}

	public GameSceneId PreExitSceneId
	{
		get
		{
			return mPreExitSceneId;
		}
	}

	public bool IsScreenRatioWide
	{
		get
		{
			return mScreenRatioIsWide;
		}
	}

	/// <summary>
	/// False while counting is disabled (-1); for example, after entering Race and then Vote from a
	/// count of 0 the count reaches 2 and this returns true.
	/// </summary>
	public bool canShowRetaus()
	{
		if(mRetausSceneCount == -1)
		{
			return false;
		}
		
		if(mRetausSceneCount >= 2)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns false once FeedOutdoor is released for entry or the invitation was already shown;
	/// otherwise true only when the scene just left is neither Main nor Map and both it and
	/// FeedOutdoor may be entered.
	/// </summary>
	public bool canShowInvitation()
	{
		if(mData.IsSceneReleasedAllowEnter(GameSceneId.FeedOutdoor))
		{
			return false;
		}

		if(mData.IsInvitationShowed)
		{
			return false;
		}
		
		if(mPreExitSceneId != GameSceneId.Main && mPreExitSceneId != GameSceneId.Map && mData.IsSceneAllowEnter(mPreExitSceneId) && mData.IsSceneAllowEnter(GameSceneId.FeedOutdoor))
		{
			return true;
		}
		
		return false;
	}

	public void ResetRetausSceneCount()
	{
		mRetausSceneCount = -1;
	}

	public bool CopyDressStartPrepared
	{
		set
		{
			mCopyDressStartPrepared = value;
		}
	}

	/// <summary>
	/// Backed by player preferences: the first read creates the key with 0, later reads reload the
	/// stored value, and the setter writes through immediately.
	/// </summary>
	public int GameGetPonyStatusValue
	{
		get
		{
			if(!PlayerPrefs.HasKey("CocoPony_ResetPowerValue"))
			{
				PlayerPrefs.SetInt("CocoPony_ResetPowerValue", 0);
				mPonyResetValueNum = 0;
				return mPonyResetValueNum;
			}
			
			mPonyResetValueNum = PlayerPrefs.GetInt("CocoPony_ResetPowerValue");
			
			return mPonyResetValueNum;
		}
		
		set
		{
			mPonyResetValueNum = value;
			
			PlayerPrefs.SetInt("CocoPony_ResetPowerValue", mPonyResetValueNum);
		}
	}
	
	/// <summary>
	/// Same write-through pattern as GameGetPonyStatusValue, under a separate preferences key.
	/// </summary>
	public int GameGetPonyPartyGiftNum
	{
		get
		{
			if(!PlayerPrefs.HasKey("CocoPony_PartyGiftNum"))
			{
				PlayerPrefs.SetInt("CocoPony_PartyGiftNum", 0);
				mGameGetPonyPartyGiftNum = 0;
				return mGameGetPonyPartyGiftNum;
			}
			
			mGameGetPonyPartyGiftNum = PlayerPrefs.GetInt("CocoPony_PartyGiftNum");
			
			return mGameGetPonyPartyGiftNum;
		}
		
		set
		{
			mGameGetPonyPartyGiftNum = value;
			
			PlayerPrefs.SetInt("CocoPony_PartyGiftNum", mGameGetPonyPartyGiftNum);
		}
	}
	
	/// <summary>
	/// The setter does nothing when the value is unchanged; otherwise it updates the global
	/// setting, dress sound effects, this object's background audio, the current scene's sounds,
	/// and every click sound component under the screen root, inactive ones included.
	/// </summary>
	public bool MusicIsOn
	{
		get
		{
			return TallenorGlobalDefs.Settings_MusicIsOn;
		}
		
		set
		{
			if(TallenorGlobalDefs.Settings_MusicIsOn == value)
			{
				return;
			}
			
			TallenorGlobalDefs.Settings_MusicIsOn = value;

			mDressController.DressSoundEffectDisabled = !TallenorGlobalDefs.Settings_MusicIsOn;

			if( GetComponent<AudioSource>( ) != null )
			{
				if( TallenorGlobalDefs.Settings_MusicIsOn )
				{
					GetComponent<AudioSource>( ).Play( );
				}
				else
				{
					GetComponent<AudioSource>( ).Stop( );
				}
			}

			if( mCurrSceneManager != null)
			{
				mCurrSceneManager.SwitchSceneSound( TallenorGlobalDefs.Settings_MusicIsOn );
			}
			
			if( mScreenRootTrans != null )
			{
				UIPlaySound[] pPlaySounds = mScreenRootTrans.GetComponentsInChildren<UIPlaySound>(true);
				if( pPlaySounds != null )
				{
					foreach( UIPlaySound pPlaySound in pPlaySounds )
					{
						pPlaySound.enabled = TallenorGlobalDefs.Settings_MusicIsOn;
					}
				}
			}
		}
	}

	public List<GameSceneId> EnteredSceneIds
	{
		get 
		{
			return mEnteredSceneIds;
		}
	}

	public GameSceneId CurrentSceneId
	{
		get
		{
			return mCurrentSceneId;
		}
	}

	public Camera SceneMainCamera
	{
		get
		{
			return mSceneMainCamera;
		}
	}

	public GameGlobelUserData UserData
	{
		get
		{
			return mGameGlobelUserData;
		}
	}

	public GameBgMusicContentInfo BgMusicName
	{
		get
		{
			return mGameBgMusinContentInfo;
		}
	}

	public bool IsGameButtonClicked
	{
		get;
		set;
	}

	public AppShelfSceneStatus CurrentSceneStatus
	{
		get;
		set;
	}

	public GameSceneId PowerLessTipTargetId
	{
		get;
		set;
	}

	public bool IsPowerLessTipShow
	{
		get;
		set;
	}
	
	public bool ShouldGoNewScene
	{
		get;
		set;
	}

	#endregion

	#region Member Methods

	/// <summary>
	/// Fades the mask to transparent white over one second and stops it catching input, then enters
	/// Play.
	/// </summary>
	private void PrepareGamePlay( string pLocation )
	{
		StartCoroutine( mScreenMask.FadeMask( new Color( 1.0f, 1.0f, 1.0f, 0.0f ), 1.0f ) );
		mScreenMask.ColliderEnabled = false;

		mGameStatus = GameStatus.Play;
	}

	/// <summary>
	/// Each FindWithTag result is dereferenced directly, so every tagged object must exist in the
	/// scene loaded at startup. The UI cameras found here are the fixed set that
	/// WallObjsOpenOrClose toggles later.
	/// </summary>
	private void InitGlobalRefences()
	{
		mScreenRootTrans = GameObject.FindWithTag( "Screen_Root" ).transform;
		mUIRootTrans = GameObject.FindWithTag( "UI_Root" ).transform;
		
		mSceneRootTrans = GameObject.FindWithTag( "Scene_Root" ).transform;
		mSceneContentRootTrans = GameObject.FindWithTag( "Scene_Content_Root" ).transform;
		mSceneBackgroundRootTrans = GameObject.FindWithTag( "Scene_Background_Root" ).transform;

		mSceneCharacterRootTrans = GameObject.FindWithTag( "Scene_Character_Root" ).transform;
		mSceneMainCharacterTrans = GameObject.FindWithTag( "Player" ).transform;
		mSceneCharacterMainBoneTrans = GameObject.FindWithTag( "Player" ).transform;
		mSceneMainCharacterParentTrans = mSceneMainCharacterTrans.parent;
		mSceneMainCamera = Camera.main;

		mSceneMainCharacterSuitEffect = GameObject.FindWithTag( "Scene_Character_ParticleEffect" ).GetComponent<ParticleSystem>();
		
		mGesturePanel = GameObject.FindWithTag( "UIPanel_GestureIcon" ).GetComponent<GameGesturePanel>( );
			
		IsLowEndDevice = TallenorPlatformSpecialSettings.IsLowEndDevice;
		IsHeighEndDevice = TallenorPlatformSpecialSettings.IsHighEndDevice;

		//Wall init
		mCameraWallObj = GameObject.FindWithTag("CameraWall");
		mNGUIWallObjs = FindObjectsOfType<UICamera>();
		Debug.LogWarning("NGUI Cameras num = "+mNGUIWallObjs.Length);
		WallObjsOpenOrClose(false);


		//Main ui for new game list
		mNewMoreAppObj = GameObject.FindWithTag("MoreApps_AppShelf");

		GameObject pGamesTex = GameObject.Find("Texture_MoreApp");
		if(pGamesTex != null)
		{
			UIEventListener.Get( pGamesTex ).onClick = OnAppShelfButtonClicked;
		}

		//Init global userdata
		mGameGlobelUserData = new GameGlobelUserData();
		mGameGlobelUserData.InitUserData();
		
		//Screen mask
		mScreenMask = mScreenRootTrans.GetComponentInChildren<CocoUIScreenMask>( );
		
		float pScreenRatio = (float)Screen.width / (float)Screen.height;
		// A width-to-height ratio above 4:3 (1.333) counts as "wide". For example, 1920x1080 gives
		// 1.78 and counts as wide, while 1024x768 gives 1.333 and does not.
		mScreenRatioIsWide = pScreenRatio > 1.3333334f ? true : false ;

		SceneSwitchTransitionFinished = true;

		// Keeps the screen, UI and scene hierarchies alive across level loads, so scene managers
		// parented under them survive.
		DontDestroyOnLoad( mScreenRootTrans.root );
		DontDestroyOnLoad( mUIRootTrans.root );
		DontDestroyOnLoad( mSceneRootTrans.root );
		AntialiasingAsPostEffect pAntialiasingEffect = mSceneMainCamera.GetComponent<AntialiasingAsPostEffect>();
		if( pAntialiasingEffect != null )
		{
			Destroy( pAntialiasingEffect );
		}

	}

	/// <summary>
	/// Adds all recognizers to the object holding the FingerGestures component among this object's
	/// children. Each is exclusive and delivers events through its own delegates rather than
	/// SendMessage; the two drag recognizers differ only in that one needs two fingers.
	/// </summary>
	private void InitGestureRecognizers()
	{
		mGesturePanel.ResetShowedGestureTypes( null );
		
		FingerGestures pRootGesture = GetComponentInChildren<FingerGestures>( );
		GameObject pGestureTarget = pRootGesture.gameObject;
		
		mTapRecognizer = pGestureTarget.AddComponent<TapRecognizer>( );
		mTapRecognizer.UseSendMessage = false;
		mTapRecognizer.IsExclusive = true;

		mDragRecognizer = pGestureTarget.AddComponent<DragRecognizer>( );
		mDragRecognizer.UseSendMessage = false;
		mDragRecognizer.IsExclusive = true;
		
		mTwoFingerDragRecognizer = pGestureTarget.AddComponent<DragRecognizer>( );
		mTwoFingerDragRecognizer.RequiredFingerCount = 2;
		mTwoFingerDragRecognizer.UseSendMessage = false;
		mTwoFingerDragRecognizer.IsExclusive = true;
		
		mPinchRecognizer = pGestureTarget.AddComponent<PinchRecognizer>( );
		mPinchRecognizer.UseSendMessage = false;
		mPinchRecognizer.IsExclusive = true;
		
		mSwipeRecognizer = pGestureTarget.AddComponent<SwipeRecognizer>( );
		mSwipeRecognizer.UseSendMessage = false;
		mSwipeRecognizer.IsExclusive = true;
		
		mLongPressRecognizer = pGestureTarget.AddComponent<LongPressRecognizer>( );
		mLongPressRecognizer.UseSendMessage = false;
		mLongPressRecognizer.IsExclusive = true;
		
		mFingeDown = pGestureTarget.AddComponent<FingerDownDetector>( );
		
		mFingeUp = pGestureTarget.AddComponent<FingerUpDetector>( );
		mFingeUp.UseSendMessage = false;
	}

	/// <summary>
	/// Runs after InitGlobalRefences, since the dress controller receives the suit particle effect
	/// found there. Music is switched on at every start before any scene plays sound.
	/// </summary>
	private void InitDataConfigurations()
	{
		TallenorGlobalDefs.Settings_MusicIsOn = true;

		ShouldCheckDailyPresent = false;
		ScreenPopupIsShowing = false;
		
		mGameQuitIsProcessing = false;
		
		mData = GameData.SharedData;
		mData.Init( );
        
		mPluginManager = GamePluginManager.ShareManager;
		mPluginManager.Init( );
        
		mDressController = TallenorDressController.SharedController;
		mDressController.MainCharacterSuitEffect = mSceneMainCharacterSuitEffect;
		
		mBasicDressStartPrepared = false;

        //Init ad reward
        TallenorAdRewardController.SharedController.InitAdReward();

		mPluginManager.setLanchWithNotificationFlurry();
		mPluginManager.InitLocalNotifications( mData.RecordVersionIsChanged );

		// Dress data preparation runs in the background; nothing waits for it here.
		StartCoroutine( CreatCharacterDress( ) );
	}

		

	/// <summary>
	/// Polls once per frame until all dress data is ready, then binds the dress to the player's
	/// transform and starts the basic dress; it does not wait for the basic dress to finish.
	/// </summary>
	public IEnumerator CreatCharacterDress( )
	{
		mBasicDressStartPrepared = true;
		mDressController.PrepareDressDatas( );
        while( !mDressController.AllsDressDataPrepareIsReady )
		{
			yield return new WaitForEndOfFrame( );
		}
		
		mDressController.SetDressCharacter( mSceneMainCharacterTrans, mData.CharacterRootBoneName );
		mDressController.PrepareBasicDress( );
	}

	/// <summary>
	/// Registers all fourteen scene ids with their manager prefab paths, each non-additive, and
	/// resets the navigation state. With a single transition entry, the random pick in
	/// SceneSwitchTransition always takes index 0.
	/// </summary>
	private void InitSceneDatas()
	{
		mSceneManagerDatas = new Dictionary<GameSceneId, GameSceneData>( );
		
		//Main
		GameSceneData pSceneData = new GameSceneData( GameSceneId.Main, "scene_manager_main", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Dressup
		pSceneData = new GameSceneData( GameSceneId.Dressup, "scene_manager_dressup", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Race
		pSceneData = new GameSceneData( GameSceneId.Race, "scene_manager_race", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Feed_Indoor
		pSceneData = new GameSceneData( GameSceneId.FeedIndoor, "scene_manager_feed_indoor", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Feed_Outdoor
		pSceneData = new GameSceneData( GameSceneId.FeedOutdoor, "scene_manager_feed_outdoor", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Photo
		pSceneData = new GameSceneData( GameSceneId.Photo, "scene_manager_photo", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Store
		pSceneData = new GameSceneData( GameSceneId.Store, "scene_manager_store", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Hospital
		pSceneData = new GameSceneData( GameSceneId.Hospital, "scene_manager_hospital", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Shower
		pSceneData = new GameSceneData( GameSceneId.Shower, "scene_manager_shower", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Makeup
		pSceneData = new GameSceneData( GameSceneId.Makeup, "scene_manager_makeup", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//CoverShoot
		pSceneData = new GameSceneData( GameSceneId.CoverShoot, "scene_manager_covershoot", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Vote
		pSceneData = new GameSceneData( GameSceneId.Vote, "scene_manager_vote", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//RoleSelection
		pSceneData = new GameSceneData( GameSceneId.RoleSelection, "scene_manager_roleselection", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		//Map
		pSceneData = new GameSceneData( GameSceneId.Map, "scene_manager_map", false );
		mSceneManagerDatas.Add( pSceneData.sceneId, pSceneData );
		
		mRetainedSceneManagers = new Dictionary<GameSceneId, GameSceneManagerBase>( );
		
		mPassedSceneIds = new List<GameSceneId>( );
		
		mWillEnteredSceneId = GameSceneId.Non;
		mCurrSceneManager = null;

		mEnteredSceneIds = new List<GameSceneId>();
		
		mSceneTransitionDatas = new List<GameTransitionData>( );
		mSceneTransitionDatas.Add( new GameTransitionData( "UI Root (2D) - Transition", "in", "idle", "out" ) );
	}

	/// <summary>
	/// Only records the target; the switch itself starts when the current manager calls
	/// OnSceneWillExit. Main and Non never change the counter, so returning to Main keeps the
	/// count.
	/// </summary>
	public void WillSwitchNextScene( GameSceneId pSceneId )
	{
		mPreExitSceneId = CurrentSceneId;
		mWillEnteredSceneId = pSceneId;
		mCurrentSceneId = pSceneId;

		if(pSceneId == GameSceneId.Main || pSceneId == GameSceneId.Non)
		{
			return;
		}

		if(pSceneId == GameSceneId.Race || pSceneId == GameSceneId.FeedOutdoor || pSceneId == GameSceneId.Vote)
		{
			if(mData.IsSceneAllowEnter(pSceneId) && mRetausSceneCount != -1)
			{
				mRetausSceneCount ++;
			}
		}
	}

	/// <summary>
	/// Example: stack [Map, Dressup, Photo] drops Photo and targets Dressup, which is now the last
	/// entry, so activation leaves the stack as is. A stack of zero or one entry is emptied and the
	/// target becomes Map.
	/// </summary>
	public void WillReturnPrevScene()
	{
		if(mPassedSceneIds.Count > 1)
		{
			mPassedSceneIds.RemoveAt(mPassedSceneIds.Count - 1);
			mData.mIsClickOnMap = false;
			WillSwitchNextScene(mPassedSceneIds[(mPassedSceneIds.Count-1)]);
		}
		else
		{
			mPassedSceneIds.Clear();
			mData.mIsClickOnMap = false;
			WillSwitchNextScene(GameSceneId.Map);
		}
	}

	/// <summary>
	/// Example: stack [Main, Map, Dressup, Photo] entering Map (index 1) destroys any retained
	/// managers for Photo and Dressup, then removes 2 entries from index 2, leaving [Main, Map]. A
	/// scene not yet in the stack is pushed.
	/// </summary>
	private void ActivateWillEnteredScene( )
	{
		mEnteredSceneIds.Add(mWillEnteredSceneId);

		int pEnteredSceneIndex = mPassedSceneIds.IndexOf(mWillEnteredSceneId);
		
		if(pEnteredSceneIndex < 0)
		{
			mPassedSceneIds.Add(mWillEnteredSceneId);
		}
		else
		{
			if(pEnteredSceneIndex < (mPassedSceneIds.Count - 1))
			{
				//clear up inscene manager list and retained scene managers list
				for(int i = mPassedSceneIds.Count-1 ; i > pEnteredSceneIndex ; i--)
				{
					GameSceneId pRemoveManagerSceneId = mPassedSceneIds[i];
					if(mRetainedSceneManagers.ContainsKey(pRemoveManagerSceneId))
					{
						GameSceneManagerBase pRemoveSceneManager = mRetainedSceneManagers[pRemoveManagerSceneId];
						mRetainedSceneManagers.Remove(pRemoveManagerSceneId);
						Destroy(pRemoveSceneManager.gameObject);
					}
				}
				mPassedSceneIds.RemoveRange( (pEnteredSceneIndex+1), (mPassedSceneIds.Count - pEnteredSceneIndex -1) );
			}
		}

		// Cleared before the manager runs so that only callbacks from this new manager can release
		// the transition's waits.
		mNewSceneWillEnter = false;
		mNewSceneDidEnter = false;
		
		// A retained manager is reused and removed from the pool; otherwise its prefab is loaded
		// from Resources and created as a child of this object.
		if( mRetainedSceneManagers.ContainsKey( mWillEnteredSceneId ) )
		{
			mCurrSceneManager = mRetainedSceneManagers[ mWillEnteredSceneId ];
			mRetainedSceneManagers.Remove( mWillEnteredSceneId );
	
			mCurrSceneManager.gameObject.SetActive( true );

			Debug.Log( Time.frameCount + " activate existed scene :" + mCurrSceneManager.SceneId );
		}
		else
		{
			string pSceneMangerResName = mSceneManagerDatas[ mWillEnteredSceneId ].managerNameInResources;
			GameObject pSceneMangerGo = TallenorGlobalDefs.AddChild( gameObject, pSceneMangerResName, Resources.Load( pSceneMangerResName ) as GameObject );
			if( pSceneMangerGo == null )
			{
				return;
			}
			
			mCurrSceneManager = pSceneMangerGo.GetComponent<GameSceneManagerBase>( );
			mCurrSceneManager.MainController = this;
			mCurrSceneManager.SceneId = mWillEnteredSceneId;
			// Reset only on this path; a reused retained manager leaves the target id in place.
			mWillEnteredSceneId = GameSceneId.Non;
			Debug.Log( Time.frameCount + " create new scene :" + mCurrSceneManager.SceneId );
		}
	}

	/// <summary>
	/// A duplicate removes only its own component and keeps its GameObject. A target frame rate of
	/// -1 asks for the platform's default.
	/// </summary>
	void Awake( )
	{
		if( mSharedController != null )
		{
			Destroy( this );
			return;
		}

		DontDestroyOnLoad( this );

		mSharedController = this;

		GetComponent<AudioSource>().volume = 0.7f;
		
		Application.targetFrameRate = -1;
	}

	// Use this for initialization
	void Start( )
	{
		// Only references are gathered here; the heavier setup waits for the first Update so that
		// every object's Start has run.
		InitGlobalRefences( );

		mScreenMask.MaskColor = Color.white;
		// White opaque mask covering the screen and catching input until PrepareGamePlay fades it
		// out.
		mScreenMask.ColliderEnabled = true;

		mGameStatus = GameStatus.Init;
		
		mGameTime = Time.deltaTime;
	}

	/// <summary>
	/// Pausing saves the record; resuming clears local notifications and asks for a daily present
	/// check.
	/// </summary>
	private void OnApplicationPause(bool pPause)
	{
		if(pPause)
		{
			ShouldCheckDailyPresent= false;

			if( mData != null )
			{
				mData.SaveRecord( );
			}
		}
		else
		{
			if(mPluginManager != null)
			{
				mPluginManager.CleanLocalNotifications( );
			}
			
			ShouldCheckDailyPresent = true;
		}
	}

	void Update( )
	{
		// The Init branch runs once, because status leaves Init within that same call.
		switch( mGameStatus )
		{
		case GameStatus.Init:
			{
				InitSceneDatas( );
				InitGestureRecognizers( );
				InitDataConfigurations( );
				mWillEnteredSceneId = GameSceneId.Main;
				mCurrentSceneId = GameSceneId.Main;
				ActivateWillEnteredScene( );
				
				mGameStatus = GameStatus.Prepare;
				
				PrepareGamePlay( "Start" );
			}
			break;
		default:
			{
			}
			break;
		}
		
		// The back key is handled only when no finger is on the screen.
		if(mPluginManager != null && mPluginManager.BackKeyIsTouched && (Input.touchCount < 1))
		{
			ProcessBackKeyEvent( );
		}

		//Loading new game scene
		if(!mLoadNewSceneFinished)
		{
			// Steps in bursts: when the scheduled time has passed, the next burst ends 0.1 to 0.5
			// s later, and until then each frame adds 1 to 3 points. Example: value 90, limit 92,
			// add 2.5 gives 92 after clamping, and the slider eases toward 0.92.
			if(mLoadTime < Time.time)
			{
				mLoadTime = Time.time + UnityEngine.Random.Range(0.1f, 0.5f);
			}
			else
			{
				float pVauleAdd = UnityEngine.Random.Range(1.0f, 3.0f);
				mLoadNewSceneProgressBarValue += pVauleAdd;
				mLoadNewSceneProgressBarValue = Mathf.Clamp(mLoadNewSceneProgressBarValue,0.0f,mLoadLimit);

				float pTargetValue = mLoadNewSceneProgressBarValue/100.0f;
				
				float pSpeed = UnityEngine.Random.Range(25.0f, 40.0f);
				
				mProgressSlider.value = Mathf.Lerp(mProgressSlider.value, pTargetValue, Time.deltaTime*pSpeed);
			}
		}

		// Adds one per elapsed minute, so GameDuration counts minutes of play.
		if(Time.time - mGameTime > 60.0f)
		{
			mGameTime = Time.time;
			mData.GameDuration = mData.GameDuration + 1.0f;
		}
	}

	/// <summary>
	/// Scene switch sequence, started from OnSceneWillExit. Order matters: play the "in" animation
	/// or fade, wait for the old scene to report exit, retain or destroy it, prepare dress data
	/// once, activate the new scene, wait for it to report will-enter, maybe show an interstitial,
	/// play "out", then wait for did-enter. Each wait polls a flag set by the
	/// ITallenorSceneManagerController callbacks, so a scene manager that never calls them leaves this
	/// coroutine waiting forever.
	/// </summary>
	private IEnumerator SceneSwitchTransition( )
	{
		SceneSwitchTransitionFinished = false;
		
		//Wall open
		WallObjsOpenOrClose(true);

		//Stop character sound
		AudioSource pAudio = mSceneMainCharacterTrans.GetComponentInChildren<AudioSource>();
		if(pAudio != null)
		{
			pAudio.Stop();
		}
		
		GameTransitionData pTransitionData = null;
		GameObject pTransitionObj = null;
		Animation[] pTransAnims = null;
		bool pAnimsIsPlaying = true;
		mSceneTransitionIsPlaying = true;

		UIAtlas pUnloadAtlas = null;
		UITexture pUnloadTexture = null;

		//Load progress bar
		mProgressBarLabel = null;
		mProgressSlider = null;
		
		//Animation
		if(!TallenorPlatformSpecialSettings.IsLowEndDevice)
		{
			pTransitionData = mSceneTransitionDatas[ UnityEngine.Random.Range( 0, mSceneTransitionDatas.Count ) ];
			pTransitionObj = (GameObject)GameObject.Instantiate( Resources.Load( pTransitionData.nameInResources ) );
			DontDestroyOnLoad(pTransitionObj);
			pTransAnims = pTransitionObj.GetComponentsInChildren<Animation>();
			// Atlas and texture are kept so their textures can be unloaded once the transition
			// object is destroyed.
			pUnloadAtlas = pTransitionObj.GetComponentInChildren<UISprite>().atlas;
			//Get transition unload texture
			pUnloadTexture = pTransitionObj.GetComponentInChildren<UITexture>();
			
			//Load progress bar
			mProgressBarLabel = pTransitionObj.GetComponentInChildren<UILabel>();
			mProgressSlider = pTransitionObj.GetComponentInChildren<UISlider>();
			
			
			mLoadLimit = UnityEngine.Random.Range(85.0f, 98.0f);
			
			mLoadNewSceneFinished = false;

			foreach( Animation pAnim in pTransAnims )
			{
				pAnim.Play( pTransitionData.inAnimationName );
			}
			
			// The loop ends as soon as any one animation has stopped, not when all have.
			while( pAnimsIsPlaying )
			{
				yield return new WaitForEndOfFrame( );

				foreach( Animation pAnim in pTransAnims )
				{
					if( !pAnim.isPlaying )
					{
						pAnimsIsPlaying = false;
					}
				}
			}
			
			foreach( Animation pAnim in pTransAnims )
			{
				pAnim.Play( pTransitionData.idleAnimationName );
			}
		}
		else
		{
			// Low-end devices skip the animated overlay and instead show an activity indicator
			// while fading to black.
			mPluginManager.StartActivityIndicator( Localization.Get( "txt_loading_info_processing" ) );
			mScreenMask.ColliderEnabled = true;
			yield return StartCoroutine( mScreenMask.FadeMask( Color.black, 1.0f ) );
		}
		// Cleared here so the old manager passes IsReadyForSceneExit and can finish exiting.
		mSceneTransitionIsPlaying = false;

		while( mOldSceneDidExit == false )
		{
			yield return new WaitForEndOfFrame( );
		}
		mOldSceneDidExit = false;
		
		// IsSceneRetained was set from the target's additive flag in OnSceneWillExit.
		if( mCurrSceneManager.IsSceneRetained )
		{
			mRetainedSceneManagers.Add( mCurrSceneManager.SceneId, mCurrSceneManager );
		}
		else
		{
			Destroy( mCurrSceneManager.gameObject );

		}
		mCurrSceneManager = null;
		
		
		if( mPluginManager.ShouldCleanAssetsAfterSceneExited )
		{
			yield return StartCoroutine( TallenorGlobalDefs.CleanUnusedAssets( ) );
		}
		
		// Runs only if dress preparation has never started; unlike CreatCharacterDress it also
		// waits for the basic dress.
		if( !mBasicDressStartPrepared )
		{
			mBasicDressStartPrepared = true;
			mDressController.PrepareDressDatas( );
			while( !mDressController.AllsDressDataPrepareIsReady )
			{
				yield return new WaitForEndOfFrame( );
			}
			
			mDressController.SetDressCharacter( mSceneMainCharacterTrans, mData.CharacterRootBoneName );
			mDressController.PrepareBasicDress( );
			while( !mDressController.AllBasicDressPrepareIsReady )
			{
				yield return new WaitForEndOfFrame( );
			}
		}
		
		mScreenMask.MaskColor = Color.clear;
		
		mGesturePanel.ResetShowedGestureTypes( null );

		// Waits out any level load still in progress, then one more frame before creating or
		// waking the new manager.
		while( Application.isLoadingLevel ) 
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame( );
		
		ActivateWillEnteredScene( );
		
		//Wait for new scene to init
		while( mNewSceneWillEnter == false )
		{
			yield return new WaitForEndOfFrame( );
		}
		mNewSceneWillEnter = false;

		//Wait for new scene manager get dress data prepare ready
		while( !mCopyDressStartPrepared )
		{
			yield return new WaitForEndOfFrame();
		}


		//Interstitials
		switch( mCurrSceneManager.SceneId)
		{
		case GameSceneId.Dressup:
		case GameSceneId.Race:
		case GameSceneId.FeedIndoor:
		case GameSceneId.FeedOutdoor:
		case GameSceneId.Photo:
		case GameSceneId.Hospital:
		case GameSceneId.Shower:
		case GameSceneId.Makeup:
		case GameSceneId.CoverShoot:
		case GameSceneId.Vote:
			{
				// Waits until the ad controller sets its end flag; a flag never set keeps the
				// transition here.
				if(!mData.AdsIsRemoved && mData.mInterstitialsFinishedTime <= Time.time && TallenorAdRewardController.SharedController.ShowSceneTransitionLocation())
				{
					mInterstitialIsPlaying = true;
					TallenorAdRewardController.SharedController.isSceneTransitionLocationEnd = false;
					while(!TallenorAdRewardController.SharedController.isSceneTransitionLocationEnd)
					{
						yield return new WaitForEndOfFrame( );
					}
					mInterstitialIsPlaying = false;
				}
		
			}
			break;
		default:
			{
			}
			break;
		}

		// Lifting the cap lets the simulated bar reach 100, which the high-end path below waits
		// for.
		mLoadLimit = 100.0f;
		
		//Animation
		mSceneTransitionIsPlaying = true;
		if(!TallenorPlatformSpecialSettings.IsLowEndDevice)
		{
			foreach( Animation pAnim in pTransAnims )
			{
				pAnim.Play( pTransitionData.outAnimationName );
			}
			
			pAnimsIsPlaying = true;
			
			//Play animation
			while( pAnimsIsPlaying )
			{
				yield return new WaitForEndOfFrame( );
				
				foreach( Animation pAnim in pTransAnims )
				{
					if( !pAnim.isPlaying )
					{
						pAnimsIsPlaying = false;
					}
				}
			}
			
			// Update's bursts add at least one point per frame, so the bar reaches 100 once the
			// cap is lifted.
			while(mLoadNewSceneProgressBarValue < 100.0f)
			{
				yield return new WaitForEndOfFrame( );
			}
			mProgressBarLabel = null;
			mProgressSlider = null;
			mLoadNewSceneFinished = true;
			mLoadNewSceneProgressBarValue = 0.0f;
			if(pUnloadAtlas != null)
			{
				Texture2D pTex = (Texture2D)pUnloadAtlas.spriteMaterial.mainTexture;
				Resources.UnloadAsset( pTex );
				pUnloadAtlas = null;
			}
			if(pUnloadTexture != null)
			{
				Texture2D pTempTexture = (Texture2D)pUnloadTexture.mainTexture;
				Resources.UnloadAsset( pTempTexture );
				pUnloadTexture = null;
			}
			Destroy(pTransitionObj);
			pTransitionObj = null;
		}
		else
		{
			yield return StartCoroutine( mScreenMask.FadeMask( Color.clear, 1.0f ) );
			mScreenMask.ColliderEnabled = false;
			mPluginManager.StopActivityIndicator( );
		}
		mSceneTransitionIsPlaying = false;

		//Wait for new scene to start
		while( mNewSceneDidEnter == false )
		{
			yield return new WaitForEndOfFrame( );
		}
		mNewSceneDidEnter = false;
			
		//Clean memory after transition to new scene finished
		yield return StartCoroutine( TallenorGlobalDefs.CleanUnusedAssets( ) );
		
		SceneSwitchTransitionFinished = true;
		//Wall close
		WallObjsOpenOrClose(false);
		
		
	}

	//LOAD NEW SCENE PROGRESS
	private float SetLoadNewSceneProgressBar(UILabel pTargetLabel, UISlider pTargetSlider ,float pTargetValue, float pLimitValue, float pAddSpeedValue = 10.0f, float pAddValue = 0.5f)
	{
		pTargetValue += pAddValue;
		pTargetValue = Mathf.Clamp(pTargetValue,0.0f,pLimitValue);
		
		float pTargetSliderValue = pTargetValue/100.0f;
		
		pTargetSlider.value = Mathf.Lerp(pTargetSlider.value, pTargetSliderValue, Time.deltaTime*pAddSpeedValue);
		
		int pLabelValue = (int)(pTargetValue);
		pTargetLabel.text = string.Format("{0}{1}", pLabelValue, "%");

		return pTargetValue;
	}

	//WALL IS OPEN
	public void WallObjsOpenOrClose(bool pIsOpen)
	{
		mCameraWallObj.GetComponent<Collider>().enabled = pIsOpen;

		for(int i = 0; i< mNGUIWallObjs.Length; i++)
		{
			mNGUIWallObjs[i].enabled = !pIsOpen;
		}
	}

	/// <summary>
	/// Starts the clean only while this object is active in the hierarchy, since a coroutine cannot
	/// start on an inactive object.
	/// </summary>
	public void RequestCleanAssets( )
	{
		//Request clean only if game has been playing
		if( gameObject.activeInHierarchy )
		{
			StartCoroutine( TallenorGlobalDefs.CleanUnusedAssets( ) );
		}
	}

	public void ScreenFadeMask( Color pToColor, float pDuration )
	{
		StartCoroutine( MainScreenMask.FadeMask( pToColor, pDuration ) );
	}

	/// <summary>
	/// Moves the skinned meshes of a Resources model onto pGo: each mesh's bones are remapped by
	/// name onto pGo's own transforms, then the mesh is reparented under pGo with pGo's layer, and
	/// the emptied model copy is destroyed.
	/// </summary>
	public void LoadGameObjectModel( GameObject pGo, string pModelResName )
	{
		if( pGo == null )
		{
			return;
		}
		
		if( string.IsNullOrEmpty( pModelResName ) )
		{
			return;
		}
		
		GameObject pTempGo = (GameObject)GameObject.Instantiate( Resources.Load( pModelResName, typeof( GameObject ) ) );
		if( pTempGo == null )
		{
			return;
		}
		
		SkinnedMeshRenderer[] pTempSMRs = pTempGo.GetComponentsInChildren<SkinnedMeshRenderer>( );
		if( pTempSMRs == null || pTempSMRs.Length <= 0 )
		{
			return;
		}

		Transform[] pPlayerBoneTransList = pGo.GetComponentsInChildren<Transform>( );
		List<Transform> pBoneTransList = new List<Transform>( pPlayerBoneTransList.Length );
		foreach(SkinnedMeshRenderer pNextSMR in pTempSMRs )
		{			
			Transform[] pNextSMRBonesTransList = pNextSMR.bones;
			//Find player relative bone transform
			foreach( Transform pNextBoneTrans in pNextSMRBonesTransList )
			{
				// A same-named transform that carries a skinned renderer is passed over and the
				// search goes on; the first other match is used.
				foreach( Transform pNextPalyerBoneTrans in pPlayerBoneTransList )
				{
					if( pNextPalyerBoneTrans.name == pNextBoneTrans.name )
					{
						if( pNextPalyerBoneTrans.GetComponent<SkinnedMeshRenderer>() )
						{
							continue;
						}
						pBoneTransList.Add( pNextPalyerBoneTrans );
						break;
					}
				}
			}

			//Setup player details
			pNextSMR.bones = pBoneTransList.ToArray( );
			pBoneTransList.Clear( );
			pNextSMR.transform.parent = pGo.transform;
			pNextSMR.gameObject.layer = pGo.layer;
			
			// Keeps the mesh updating even when its bounds leave the camera view.
			pNextSMR.updateWhenOffscreen = true;
		}
		
		//Remove skinnedmeshrenderer temp
		GameObject.Destroy( pTempGo );
	}

	/// <summary>
	/// Destroys every object in pGo's hierarchy that carries a SkinnedMeshRenderer, pGo itself
	/// included if it has one.
	/// </summary>
	public void UnloadGameObjectModel( GameObject pGo )
	{
		if( pGo == null )
		{
			return;
		}
		
		SkinnedMeshRenderer[] pTempSMRs = pGo.GetComponentsInChildren<SkinnedMeshRenderer>( );
		if( pTempSMRs == null || pTempSMRs.Length <= 0 )
		{
			return;
		}
		
		foreach(SkinnedMeshRenderer pNextSMR in pTempSMRs )
		{
			GameObject.Destroy( pNextSMR.gameObject );
		}
	}

	public void MuteBgMusic( bool isMute = false)
	{
		if( GetComponent<AudioSource>() == null)
		{
			return;
		}

		GetComponent<AudioSource>().mute = isMute;
	}

	/// <summary>
	/// Same clip name: a looping clip requested as looping restarts only if stopped and music is
	/// on, a looping clip requested as non-looping just stops looping, and a non-looping clip is
	/// set to loop and restarted if stopped, whatever pIsLooped is. A different name unloads the
	/// old clip and loads the new one from Resources.
	/// </summary>
	public void PlayBgMusic( GameBgMusicContentInfo pGameBgMusicContentInfo, bool pIsLooped = true)
	{
		if( GetComponent<AudioSource>( ) == null || string.IsNullOrEmpty(pGameBgMusicContentInfo.BgMusicName))
		{
			return;
		}

		if( GetComponent<AudioSource>().enabled == false)
		{
			return;
		}

		// The volume is applied before the name check, so it changes even when the same clip
		// continues.
		GetComponent<AudioSource>( ).volume = pGameBgMusicContentInfo.BgMusicVolum;
		
		if(mCurrBgMusicName == pGameBgMusicContentInfo.BgMusicName)
		{
			if( GetComponent<AudioSource>().loop && pIsLooped)
			{
				if(!GetComponent<AudioSource>().isPlaying && MusicIsOn)
				{
					GetComponent<AudioSource>().Play();
				}
			}
			else if( GetComponent<AudioSource>().loop)
			{
				GetComponent<AudioSource>().loop = false;
			}
			else
			{
				GetComponent<AudioSource>().loop = true;
				if(!GetComponent<AudioSource>().isPlaying && MusicIsOn)
				{
					GetComponent<AudioSource>().Play();
				}
			}
			
			return;
		}

		//Current bg changed
		if(GetComponent<AudioSource>().clip != null)
		{
			Resources.UnloadAsset( GetComponent<AudioSource>().clip );
			GetComponent<AudioSource>().clip = null;
		}

		mGameBgMusinContentInfo = pGameBgMusicContentInfo;

		mCurrBgMusicName = pGameBgMusicContentInfo.BgMusicName;
		
		AudioClip pTempAudioClip = Resources.Load(mCurrBgMusicName, typeof(AudioClip)) as AudioClip;

		if( pTempAudioClip != null )
		{
			GetComponent<AudioSource>().loop = pIsLooped;
			GetComponent<AudioSource>().clip = pTempAudioClip;
			
			if(MusicIsOn)
			{
				GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public void StopBgMusic()
	{
		if( GetComponent<AudioSource>() == null)
		{
			return;
		}

		GetComponent<AudioSource>().Stop();
	}

	/// <summary>
	/// Replays the last stored music info as looping; through the same-name branch this resumes a
	/// stopped clip.
	/// </summary>
	public void ResumeBgMusic()
	{
		PlayBgMusic(mGameBgMusinContentInfo, true);
	}

	/// <summary>
	/// Matches by the clip's asset name against the requested name, then reports whether the audio
	/// source is playing.
	/// </summary>
	public bool BgMusicIsPlaying( GameBgMusicContentInfo pBgMusicName )
	{
		if( GetComponent<AudioSource>() == null)
		{
			return false;
		}
		
		// With no clip assigned yet, nothing is playing.
		if(GetComponent<AudioSource>().clip == null || GetComponent<AudioSource>().clip.name != pBgMusicName.BgMusicName)
		{
			return false;
		}

		return GetComponent<AudioSource>().isPlaying;
	}

	// Below methods are for gesture icons prompt
	public void GesturePromptResetIcons( GameSceneId pSceneId, params TallenorGestureType[] pGestureTypes )
	{
		//filter the using gesture types
		if( pGestureTypes != null )
		{
			for( int i = 0; i < pGestureTypes.Length; i ++ )
			{
				if( mData.GestureIconIsUsed( pSceneId, pGestureTypes[i] ) )
				{
					pGestureTypes[i] = TallenorGestureType.None;
				}
			}
		}
		mGesturePanel.ResetShowedGestureTypes( pGestureTypes );
	}

	/// <summary>
	/// Hides the icon now and records it as used, so later resets for this scene leave it out.
	/// </summary>
	public void GesturePromptGestureUsed( GameSceneId pSceneId, TallenorGestureType pGestureType )
	{
		mGesturePanel.HideGestureIcon( pGestureType );
		mData.GestureIconUsed( pSceneId, pGestureType );
	}

	public void UpdateStoreProductItemPriceLabels( )
	{
	}

	/// <summary>
	/// The back key is passed to the current manager only during Play; during boot it is ignored.
	/// </summary>
	private void ProcessBackKeyEvent( )
	{
		switch( mGameStatus )
		{
		case GameStatus.Play:
			{
				if( mCurrSceneManager != null )
				{
					mCurrSceneManager.ProcessBackEvent();
				}
			}
			break;
		default:
			{
				
			}
			break;
		}
		
	}

	/// <summary>
	/// Saves the record before cleaning plugins and quitting.
	/// </summary>
	public void WantEndGame( )
	{
		if( mData != null )
		{
			mData.SaveRecord( );
		}
		
		mPluginManager.Clean( );
		
		Application.Quit( );
	}

	/// <summary>
	/// Cancelling clears the quit flag; confirming quits without saving the record first.
	/// </summary>
	private void AskForGameQuitPromptFinished( bool pQuitCancelled )
	{
		if( pQuitCancelled )
		{
			mGameQuitIsProcessing = false;
		}
		else
		{
			mPluginManager.Clean( );
			Application.Quit( );
		}
	}

	/// <summary>
	/// Logs an analytics event for clicks from Main or Map, marks a game button as clicked, and
	/// shows the more-apps view only if its location is ready.
	/// </summary>
	private void OnAppShelfButtonClicked( GameObject pObj )
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Clicks", "More_Apps");
		switch (mCurrentSceneId)
		{
		case GameSceneId.Main:
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Cover_Page", eventData);
			break;
		case GameSceneId.Map:
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Map", eventData);
			break;
		default:
			break;
		}

		IsGameButtonClicked = true;
		if(TallenorAdRewardController.SharedController.IsMoreAppsLocationReady)
		{
			TallenorAdRewardController.SharedController.ShowMoreApps();
		}	
	}
	
	//GAME MOERAPPS INIT FUNC
	public void ShowOrHideAppShelf( bool pIsShowAppShelf = true )
	{	
		if( mNewMoreAppObj == null )
		{
			return;
		}

		if(pIsShowAppShelf)
		{
			StartCoroutine( "ShowAppShelfProgress" );
		}
		else
		{
			StopCoroutine( "ShowAppShelfProgress" );
			iTween.MoveTo(mNewMoreAppObj, iTween.Hash("position", new Vector3(-62, -110, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
		}
	}
	
	
	/// <summary>
	/// Waits one frame, then waits for the more-apps location to be ready before sliding the shelf
	/// in.
	/// </summary>
	private IEnumerator ShowAppShelfProgress()
	{
		yield return new WaitForEndOfFrame( );
		//Wait for more apps location
		while(!TallenorAdRewardController.SharedController.IsMoreAppsLocationReady)
		{
			yield return new WaitForEndOfFrame( );
		}
		
		iTween.MoveTo(mNewMoreAppObj, iTween.Hash("position", new Vector3(-62, 50, 0), "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeOutElastic));
	}

	#region For Game Play

	/// <summary>
	/// Showing creates the tip under the UI camera, turns on the wall collider to block other
	/// input, and scales the tip in without yielding. Hiding stores pIsGoNewScene, shrinks
	/// pTargetObj over 0.5 s, deactivates it, then destroys it 0.1 s later.
	/// </summary>
	public IEnumerator ShowOrHidePowerLessTip( bool pIsShowTip, bool pIsGoNewScene = true, GameObject pTargetObj = null )
	{
		if( pIsShowTip )
		{
			GameObject pTipObj = (GameObject)GameObject.Instantiate( Resources.Load( "PonyPwerLessTip", typeof( GameObject ) ) );
			GamePowerLessTipController pController = pTipObj.GetComponentInChildren<GamePowerLessTipController>();
			pController.SetTargetDataBySceneId(PowerLessTipTargetId);
			
			pTipObj.transform.parent = mUIRootTrans.GetComponentInChildren<UICamera>().transform;
			pTipObj.transform.localPosition = Vector3.zero;
			pTipObj.transform.localScale = Vector3.one;

			IsPowerLessTipShow = true;
			
			mCameraWallObj.GetComponent<Collider>().enabled = true;
			iTween.ScaleFrom(pTipObj, iTween.Hash("scale", Vector3.one*0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}
		else
		{
			ShouldGoNewScene = pIsGoNewScene;
			iTween.ScaleTo(pTargetObj, iTween.Hash("scale", Vector3.one*0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
			yield return new WaitForSeconds(0.5f);
			pTargetObj.SetActive(false);

			IsPowerLessTipShow = false;
			
			mCameraWallObj.GetComponent<Collider>().enabled = false;
			GameObject.Destroy(pTargetObj, 0.1f);
		}
	}

	#endregion

	#endregion
}
