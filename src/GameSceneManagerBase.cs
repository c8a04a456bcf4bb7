/*
 * Provides the shared base for the game's scenes: it caches transforms from the main controller,
 * runs the store-limit check before opening a mini store or main store prefab, and shows a lock
 * mask prefab when the scene may not be entered. Touch and back-key handling consult the same
 * flags (lock, store check, mini store, main store), so a scene ignores input while any of them is
 * active. PlayStart decides the lock state, then the first PlayUpdate sends one-shot analytics
 * events whose names carry a "_locked" or "_unlocked" suffix, and PlayEnd closes the duration
 * timer under the matching name. Child objects spawned through AddDynamicChildObject are tracked
 * and destroyed in Clean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;

/**
* Game Scene Manager Base, it's all game scenes Super Class
* */
public abstract class GameSceneManagerBase : TallenorSceneManagerBase
{
	/// <summary>
	/// Drives the lock check through ShouldLockScene, the analytics names from getFlurrySceneName,
	/// and the owner id given to the lock mask.
	/// </summary>
	public GameSceneId SceneId
	{
		get;
		set;
	}
	
	/// <summary>
	/// Typed copy of the controller; it stays null unless MainController was assigned a
	/// GameMainController, and most methods below dereference it without a check.
	/// </summary>
	protected GameMainController mGameMainController;
	
	/// <summary>
	/// Non-null only while a lock mask instance exists; CheckCreateSceneLockMask skips creation
	/// while it is set, and OnSceneLockMaskProcessFinished clears it.
	/// </summary>
	private GameSceneLockMask mGameSceneLockMask;
	private string mSceneName;
	
	protected Transform mCharacterRootTrans;
	protected Transform mCharacterTrans;
	protected Transform mSceneRootTrans;
	
	protected string emptySceneLevelName = "Empty";
	
	/// <summary>
	/// True only while a store-limit check is pending; during that time UI touch is refused and the
	/// back key is swallowed.
	/// </summary>
	protected bool mStoreProductInfoIsProcessing;
	
	public override ITallenorSceneManagerController MainController
	{
		set
		{
			// The base setter runs first so that mMainController already holds the new value when
			// its type is tested below.
			base.MainController = value;
			
			// For any other controller type, the typed field and the cached transforms keep
			// whatever values they held before.
			if(mMainController != null && mMainController is GameMainController)
			{
				mGameMainController = (GameMainController)mMainController;
				mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
				mCharacterTrans = mGameMainController.SceneCharacterTrans;
				mSceneRootTrans = mGameMainController.SceneRootTrans;
			}
		}
	}
	
	protected override void Init()
	{
		// The flags are reset after the base init, which re-arms the one-shot analytics in
		// PlayUpdate for each scene start.
		base.Init();
		
		mStoreProductInfoIsProcessing = false;
		mRecordedActivitiesTimeCount = false;
	}
	
	protected override void Clean()
	{
		// Tracked children are destroyed before the base class cleans up.
		CleanDynamicChildObjects();
		
		base.Clean();
	}
	
	/**
	 * We use this method to juge, if the Sceen can be entered
	 * */
	protected System.Collections.IEnumerator UpdateProductInfosAndShowMiniStore(GameStoreProductId pProductId, System.Action pFailureAction = null)
	{	
		// The flag covers only the asynchronous limit check, not the mini store that may follow
		// it.
		mStoreProductInfoIsProcessing = true;
		
		#region check store limit
		bool canEntered = false;
		// The caller waits on the nested coroutine; the callback can only turn canEntered on, so a
		// callback that never runs counts as a refusal.
		yield return StartCoroutine(GameGlobalDefs.CheckStoreLimit
		(
			(bool pResult) =>
			{
				if(pResult)
				{
					canEntered = true;
				}
			}
		));
		#endregion
		
		mStoreProductInfoIsProcessing = false;
		
		if(canEntered)
		{
			// Guards against a second mini store; a repeated call while one is open ends here
			// without calling pFailureAction.
			if(mMiniStoreIsProcessing)
			{
				yield break;	
			}
			
			mMiniStoreIsProcessing = true;
			
			// Polls once per frame until no other popup is showing, then claims the popup slot for
			// itself.
			while(mGameMainController.ScreenPopupIsShowing)
			{
				yield return new WaitForEndOfFrame();
			}
			
			mGameMainController.ScreenPopupIsShowing = true;
			
			mEnterStoreWhenMiniStoreFinished = false;
			mGameMainController.MainScreenMask.ColliderEnabled  = true;
			// The mask's original position is saved so that the teardown below can restore it
			// after the store closes.
			Vector3 savedScreenMaskPos = mGameMainController.MainScreenMask.transform.localPosition;
			mGameMainController.MainScreenMask.transform.localPosition = new Vector3(0, 0, 0.01f);
			mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
			
			switch(mGameMainController.CurrentSceneId)
			{
			case GameSceneId.FeedIndoor:
				break;
			case GameSceneId.FeedOutdoor:
				break;
			case GameSceneId.Dressup:
				break;
			case GameSceneId.Makeup:
				break;
			default:
				break;
			}
			
			// The store type is set before the prefab is instantiated.
			GameData.SharedData.mCurStoreType = GameStoreType.ItemsMinistore;
			GameObject miniStoreObject = Instantiate(Resources.Load(miniStoreObjectPrefabName)) as GameObject;
			if(miniStoreObject != null)
			{
				mMiniStoreManager = miniStoreObject.GetComponent<GameMiniStoreManager>();
				mMiniStoreManager.singleStoreProductId = pProductId;
				// OnMiniStoreFinished clears mMiniStoreIsProcessing, which releases the wait loop
				// below.
				mMiniStoreManager.onMiniStoreFinished += this.OnMiniStoreFinished;
			}
			
			while(mMiniStoreIsProcessing)
			{
				yield return new WaitForEndOfFrame();
			}
			
			// Teardown runs in reverse order of setup: destroy the store, fade out, release the
			// popup slot, disable the collider and restore the mask position.
			Destroy(miniStoreObject);
				
			mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
			mGameMainController.ScreenPopupIsShowing = false;
			mGameMainController.MainScreenMask.ColliderEnabled  = false;
			mGameMainController.MainScreenMask.transform.localPosition = savedScreenMaskPos;
			
			mMiniStoreManager = null;
			
			// When the player picked EnterStore in the mini store, the main store opens only after
			// the mini store has been fully torn down.
			if(mEnterStoreWhenMiniStoreFinished)
			{
				mEnterStoreWhenMiniStoreFinished = false;
				StartCoroutine(UpdateProductInfosAndEnterMainStore());
			}
		}
		else
		{
			// pFailureAction runs only when the store-limit check refuses entry.
			if(pFailureAction != null)
			{
				pFailureAction();
			}
		}
	}
	
	/// <summary>
	/// Set while a store prefab is open so that ProcessBackEvent can forward the back key to it.
	/// </summary>
	private GameStoreSceneManager mMainStoreManager;
	private GameMiniStoreManager mMiniStoreManager;
	/// <summary>
	/// Set when the mini store opens; cleared by OnMiniStoreFinished.
	/// </summary>
	private bool mMiniStoreIsProcessing;
	private bool mMainStoreIsProcessing;
	/// <summary>
	/// Written by OnMiniStoreFinished and read once the mini store has closed.
	/// </summary>
	private bool mEnterStoreWhenMiniStoreFinished;
	
	/// <summary>
	/// Resource paths passed to Resources.Load; they are public so a scene can assign other
	/// prefabs.
	/// </summary>
	public string miniStoreObjectPrefabName = "common_mini_store";
	public string mainStoreObjectPrefabName = "common_main_store";
	
	/// <summary>
	/// Unlike the mini store path, this coroutine does not wait for other popups and does not wait
	/// for the store to close; it returns after instantiation, and closing is handled in
	/// OnMainStoreFinished.
	/// </summary>
	protected System.Collections.IEnumerator UpdateProductInfosAndEnterMainStore()
	{
		mStoreProductInfoIsProcessing = true;
		
		#region check store limit
		bool canEntered = false;
		yield return StartCoroutine(GameGlobalDefs.CheckStoreLimit
		(
			(bool pResult) =>
			{
				if(pResult)
				{
					canEntered = true;
				}
			}
		));
		#endregion
		
		mStoreProductInfoIsProcessing = false;
		
		if(canEntered)
		{
			mMainStoreIsProcessing = true;
			
			GameData.SharedData.mCurStoreType = GameStoreType.MainStore;
			
			// Raises the mask to depth 20 and gives its collider a 0.5 z extent over a 1366 by 768
			// area; OnMainStoreFinished restores depth 0 and a z extent of 0.
			mGameMainController.MainScreenMask.gameObject.GetComponent<UITexture>().depth = 20;
			mGameMainController.MainScreenMask.ColliderEnabled  = true;
			mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().size = new Vector3(1366.0f, 768.0f, 0.5f);	
			mGameMainController.ScreenFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
			
			GameObject mainStoreObject = Instantiate(Resources.Load(mainStoreObjectPrefabName)) as GameObject;
			if(mainStoreObject != null)
			{
				mMainStoreManager = mainStoreObject.GetComponent<GameStoreSceneManager>();
				mMainStoreManager.onMainStoreFinished += OnMainStoreFinished;
			}
		}
	}
	
	/// <summary>
	/// Reverses the mask changes made when the main store opened and unsubscribes itself, so a
	/// later store instance does not call back twice; pState is not used here, and subclasses can
	/// override to react to it.
	/// </summary>
	public virtual void OnMainStoreFinished(GameStoreSceneManager.MainStoreFinishedState pState)
	{
		mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
		mGameMainController.MainScreenMask.gameObject.GetComponent<UITexture>().depth = 0;
		mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().size = new Vector3(1366.0f, 768.0f, 0); 
		mGameMainController.MainScreenMask.ColliderEnabled  = false;
		
		mMainStoreManager.onMainStoreFinished -= OnMainStoreFinished;
		
		mMainStoreIsProcessing = false;
	}
	
	/// <summary>
	/// Every state releases the wait loop in UpdateProductInfosAndShowMiniStore; only EnterStore
	/// also requests the main store afterwards.
	/// </summary>
	public virtual void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState)
	{
		switch(pState)
		{
		case GameMiniStoreManager.FinishedState.EnterStore:
			mEnterStoreWhenMiniStoreFinished = true;
			break;
		case GameMiniStoreManager.FinishedState.BuySuccessful:
			break;
		case GameMiniStoreManager.FinishedState.Closed:
		case GameMiniStoreManager.FinishedState.BuyFailed:
			break;
		default:
			break;
		}
		
		mMiniStoreIsProcessing = false;
	}
	
	#region 是否允许此场景解锁,有 GameSceneLockMask, 但非基本加锁UI，备有此入口
	
	private string mSceneLockMaskObjectPrefabName = "common_scene_lock_mask";
	
	/// <summary>
	/// Set from ShouldLockScene when play starts, and cleared when an unlock or a successful
	/// purchase arrives from the lock mask.
	/// </summary>
	private bool mSceneIsLocking;
	
	/// <summary>
	/// Locks the scene when GameData does not allow entering SceneId; subclasses may override with
	/// their own rule.
	/// </summary>
	protected virtual bool ShouldLockScene
	{
		get
		{
			return !GameData.SharedData.IsSceneAllowEnter(SceneId);
		}
	}

	protected virtual bool SceneIsLocking
	{
		get
		{
			return mSceneIsLocking;
		}
	}
	
	#endregion
	
	#region ----------------------------------- Scene Init Infos ------------------------------------
	
	/// <summary>
	/// Local transform values captured by RecordInitSceneInfos and written back by
	/// ResumeInitSceneInfos.
	/// </summary>
	private Vector3 mCharacterRootOriginPos;
	private Vector3 mCharacterRootOriginScale;
	private Quaternion mCharacterRootOriginRotation;
	
	private Vector3 mCharacterOriginPos;
	private Vector3 mCharacterOriginScale;
	private Quaternion mCharacterOriginRotation;
	
	/// <summary>
	/// Each transform is captured only when it exists; a missing transform leaves its origin fields
	/// at their default values.
	/// </summary>
	protected override void RecordInitSceneInfos()
	{
		base.RecordInitSceneInfos();
		
		if(mCharacterRootTrans != null)
		{
			mCharacterRootOriginPos = mCharacterRootTrans.localPosition;
			mCharacterRootOriginScale = mCharacterRootTrans.localScale;
			mCharacterRootOriginRotation = mCharacterRootTrans.localRotation;
		}
		
		if(mCharacterTrans != null)
		{
			mCharacterOriginPos = mCharacterTrans.localPosition;
			mCharacterOriginScale = mCharacterTrans.localScale;
			mCharacterOriginRotation = mCharacterTrans.localRotation;
		}
	}
	
	/// <summary>
	/// This method shoul be override by inherited class
	/// </summary>
	protected override void ResumeInitSceneInfos()
	{
		// Restores in the reverse order of recording: the local values first, then the base class
		// state.
		if(mCharacterRootTrans != null)
		{
			mCharacterRootTrans.localPosition = mCharacterRootOriginPos;
			mCharacterRootTrans.localScale = mCharacterRootOriginScale;
			mCharacterRootTrans.localRotation = mCharacterRootOriginRotation;
		}
		
		if(mCharacterTrans != null)
		{
			mCharacterTrans.localPosition = mCharacterOriginPos;
			mCharacterTrans.localScale = mCharacterOriginScale;
			mCharacterTrans.localRotation = mCharacterOriginRotation;
		}
		
		base.ResumeInitSceneInfos();
	}
	
	#endregion
	
	#region ----------------------------------- UI Button Event ------------------------------------
	
	/// <summary>
	/// UI input is refused while the scene is locked or while a store-limit check is pending.
	/// </summary>
	protected virtual bool AllowUITouch
	{
		get
		{
			if(mSceneIsLocking)
			{
				return false;
			}
			
			if(mStoreProductInfoIsProcessing)
			{
				return false;
			}
			
			return true;
		}
	}
	
	/// <summary>
	/// Scene touch is refused only by the lock; otherwise the base class rule decides.
	/// </summary>
	protected override bool AllowSceneTouch
	{
		get 
		{
			if(mSceneIsLocking)
			{
				return false;
			}
			
			return base.AllowSceneTouch;
		}
	}
	
	/// <summary>
	/// Only buttons that implement IGameUIButtonIdentifier reach ProcessButtonClick; any other
	/// click is ignored.
	/// </summary>
	protected virtual void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(!AllowUITouch)
		{
			return;
		}

		if(pButton is IGameUIButtonIdentifier)
		{
			ProcessButtonClick((IGameUIButtonIdentifier)pButton);
		}
	}
	
	/// <summary>
	/// The pressed visual state follows the touch even for buttons without an identifier, but it is
	/// not changed while touch is refused.
	/// </summary>
	protected virtual void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if(!AllowUITouch)
		{
			return;
		}

		if(pButton is IGameUIButtonIdentifier)
		{
			ProcessButtonPress((IGameUIButtonIdentifier)pButton, pIsDown);
		}
		
		pButton.Pressed = pIsDown;
	}
	
	protected virtual void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton)
	{
		if(!AllowUITouch)
		{
			return;
		}

		if(pButton is IGameUIButtonIdentifier)
		{
			ProcessButtonClick((IGameUIButtonIdentifier)pButton);
		}
	}
	
	/// <summary>
	/// Switch buttons only update their pressed visual; they are not forwarded to
	/// ProcessButtonPress.
	/// </summary>
	protected virtual void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown)
	{
		if(!AllowUITouch)
		{
			return;
		}
		
		pButton.Pressed = pIsDown;
	}
	
	/// <summary>
	/// Returns true when the id was handled, so an override can call the base version and then
	/// handle the ids that returned false.
	/// </summary>
	protected virtual bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		bool result = true;

		switch(pButton.ButtonId)
		{
		case GameButtonId.Common_Home:
			// Home stops every coroutine on this component, including any pending store or lock
			// mask wait, before leaving for the map.
			StopAllCoroutines();
			EnterGameScene(GameSceneId.Map);
            break;
		case GameButtonId.Common_Map:
			EnterGameScene(GameSceneId.Map);
			break;
		case GameButtonId.Common_Store:
			break;
		case GameButtonId.Common_Music:
			// The value sent is the state before the toggle: with music on, "Sound_On" is sent and
			// then music is switched off.
			Dictionary<string,object> mMusicStatus = new Dictionary<string,object>();
			string mStatus = "Sound_On";
			if(!mMainController.MusicIsOn) mStatus = "Sound_Off";
			mMusicStatus.Add("Clicks", mStatus);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Cover_Page", mMusicStatus);
			mMainController.MusicIsOn = !mMainController.MusicIsOn;
			break;
		case GameButtonId.Dress_To_Vote:
			EnterGameScene(GameSceneId.Vote);
            break;
		default:
			result = false;
			break;
		}

		return result;
	}
	
	/// <summary>
	/// The base version handles no press ids and always returns false; scenes override it.
	/// </summary>
	protected virtual bool ProcessButtonPress(IGameUIButtonIdentifier pButton, bool pIsPressDown)
	{
		bool result = true;
		
		GameButtonId buttonId = pButton.ButtonId;
        result = false;
		
		return result;
	}
	
	#endregion
	
	#region ---------------------- Scene Lock Mask -------------------------
	
	protected bool IsUIButtonClick
	{
		get;
		set;
	}

	/// <summary>
	/// Returns true when the back key was consumed; the checks are tried in order, and the first
	/// one that applies decides.
	/// </summary>
	public override bool ProcessBackEvent()
	{	
		// On Android the plugin's back handler gets the first chance to consume the key.
		if(Application.platform == RuntimePlatform.Android && TabTale.Plugins.PSDK.PSDKMgr.Instance.OnBackPressed())
			return true;
		
		// The key is swallowed while a scene transition is still running.
		if(!mGameMainController.SceneSwitchTransitionFinished)
		{
			return true;
		}
		
		// An active lock mask receives the key before either store does.
		if(mGameSceneLockMask != null && mGameSceneLockMask.SceneLockMaskIsProcessing)
		{	
			mGameSceneLockMask.ProcessBackEvent();
			
			return true;
		}
		
		if(mStoreProductInfoIsProcessing)
		{
			return true;
		}
		
		if(mMiniStoreIsProcessing)
		{
			if(mMiniStoreManager != null)
			{
				mMiniStoreManager.ProcessBackEvent();
			}
			
			return true;
		}
		
		if(mMainStoreIsProcessing)
		{
			if(mMainStoreManager != null)
			{
				mMainStoreManager.ProcessBackEvent();
			}
			
			return true;
		}
		
		return base.ProcessBackEvent();
	}
	
	/// <summary>
	/// mSceneIsLocking is set before the first yield, so it is already known when StartCoroutine
	/// returns in PlayStart, before PlayUpdate reads it.
	/// </summary>
	private IEnumerator CheckCreateSceneLockMask()
	{
		mSceneIsLocking = ShouldLockScene;
		
		if(!mSceneIsLocking)
		{
			yield break;
		}
		
		if(mGameSceneLockMask != null)
		{
			yield break;
		}
		
		// The mask is created only after the scene transition has finished.
		while(!mGameMainController.SceneSwitchTransitionFinished)
		{
			yield return new WaitForEndOfFrame();
		}
		
		GameObject sceneLockMaskObject = Instantiate(Resources.Load(mSceneLockMaskObjectPrefabName)) as GameObject;
		if(sceneLockMaskObject != null)
		{
			mGameSceneLockMask = sceneLockMaskObject.GetComponent<GameSceneLockMask>();
			mGameSceneLockMask.OwenerSceneId = this.SceneId;
			mGameSceneLockMask.onSceneLockMaskProcessFinished += OnSceneLockMaskProcessFinished;
		}
	}
	
	/// <summary>
	/// Clears the mask reference and requests an asset cleanup for every result; only
	/// UnlockTimePark and a successful purchase lift the lock.
	/// </summary>
	protected virtual void OnSceneLockMaskProcessFinished(GameButtonId pButtonId)
	{	
		mGameSceneLockMask = null;
		
		mGameMainController.RequestCleanAssets();
		
		switch(pButtonId)
		{
		case GameButtonId.UnlockTimePark:
			mSceneIsLocking = false;
			break;
		case GameButtonId.Common_Map:
			EnterGameScene(GameSceneId.Map);
			break;
		case GameButtonId.Common_Store:
			StartCoroutine(UpdateProductInfosAndEnterMainStore());
			break;
		case GameButtonId.Store_Mini_BuySucceed:
			mSceneIsLocking = false;
			// Moves the running timer from the locked name to the unlocked name; for a scene name
			// "Park", "Park_duration_locked" is ended and "Park_duration_unlocked" is started,
			// which PlayEnd later closes.
			string ret = GameData.SharedData.getFlurrySceneName(SceneId);
			if(ret != string.Empty)
			{
				ret = GameData.SharedData.getFlurrySceneName(SceneId) + "_duration_locked";
				TallenorAdRewardController.SharedController.EndActivitiesTimeCountNotWithPara(ret);
				ret = GameData.SharedData.getFlurrySceneName(SceneId) + "_duration_unlocked";
				TallenorAdRewardController.SharedController.ActivitiesTimeCountNotWithPara(ret);
			}
			break;
		}
	}
	
	#endregion
	
	#region ----------------------- For Game Play ------------------------------
	
	/// <summary>
	/// One-shot guard that lets PlayUpdate send its entry events only on its first call after Init.
	/// </summary>
	private bool mRecordedActivitiesTimeCount;
	
	protected override void PlayStart ()
	{
		base.PlayStart ();
		
		StartCoroutine(CheckCreateSceneLockMask());
	}
	
	/// <summary>
	/// Sends the entry analytics once, on the first update, when the lock state is already decided.
	/// </summary>
	protected override void PlayUpdate ()
	{
		base.PlayUpdate();
		
		if (mRecordedActivitiesTimeCount)
			return;
		
		mRecordedActivitiesTimeCount = true;
		
		// Counts the entry before any event is sent, so Scene_Entries_Count below includes this
		// entry.
		GameData.SharedData.EntriesCount ++;
		
		// Hub scenes (Main, Map, RoleSelection) do not consume the first, second or third entry
		// flags; each flag is tested on its own.
		if(GameData.SharedData.mFristSelectScene)
		{
			if(SceneId != GameSceneId.Main && SceneId != GameSceneId.Map && SceneId != GameSceneId.RoleSelection)
			{
				GameData.SharedData.mFristSelectScene = false;
				Dictionary<string,object> firstTimeFlow = new Dictionary<string,object>();
				string firstTimeSceneName = GameData.SharedData.getFlurrySceneName(SceneId);
				if(mSceneIsLocking)
				{
					firstTimeSceneName = firstTimeSceneName + "_locked";
				}
				else
				{
					firstTimeSceneName = firstTimeSceneName + "_unlocked";
				}
				firstTimeFlow.Add("Scene", firstTimeSceneName);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("FirstTimeFlow_1st_Selected_Scene_Entry", firstTimeFlow);
			}
		}
		
		if(GameData.SharedData.mSecondSelectScene)
		{
			if(SceneId != GameSceneId.Main && SceneId != GameSceneId.Map && SceneId != GameSceneId.RoleSelection)
			{
				GameData.SharedData.mSecondSelectScene = false;
				Dictionary<string, object> secondSceneEntry = new Dictionary<string,object>();
				string secondSceneName = GameData.SharedData.getFlurrySceneName(SceneId);
				if(mSceneIsLocking)
				{
					secondSceneName = secondSceneName + "_locked";
				}
				else
				{
					secondSceneName = secondSceneName + "_unlocked";
				}
				secondSceneEntry.Add("Scene", secondSceneName);
				if(GameData.SharedData.UserSelectDUPopupV)
				{
					secondSceneEntry.Add("User", "Users_Clicked_V_in_DU_Invite_PopUp");
				}
				else
				{
					secondSceneEntry.Add("User", "Users_Clicked_X_in_DU_Invite_PopUp");
				}
				secondSceneEntry.Add("Game_Duration", GameData.SharedData.GameDuration);
				secondSceneEntry.Add("Session_Number",GameData.SharedData.SessionNumber);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("FirstTimeFlow_2nd_Selected_Scene_Entry", secondSceneEntry);
			}
		}
		
		if(GameData.SharedData.mThirdSelectScene)
		{
			if(SceneId != GameSceneId.Main && SceneId != GameSceneId.Map && SceneId != GameSceneId.RoleSelection)
			{
				GameData.SharedData.mThirdSelectScene = false;
				Dictionary<string, object> thirdSceneEntry = new Dictionary<string,object>();
				string thirdSceneName = GameData.SharedData.getFlurrySceneName(SceneId);
				if(mSceneIsLocking)
				{
					thirdSceneName = thirdSceneName + "_locked";
				}
				else
				{
					thirdSceneName = thirdSceneName + "_unlocked";
				}
				if(GameData.SharedData.UserSelectDUPopupV)
				{
					thirdSceneEntry.Add("Users_Clicked_V_in_DU_Invite_PopUp",thirdSceneName);
				}
				else
				{
					thirdSceneEntry.Add("Users_Clicked_X_in_DU_Invite_PopUp",thirdSceneName);
				}
				thirdSceneEntry.Add("Game_Duration", GameData.SharedData.GameDuration);
				thirdSceneEntry.Add("Session_Number",GameData.SharedData.SessionNumber);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("3rd_Scene_Entry", thirdSceneEntry);
			}
		}
		
		// Starts the duration timer named with the current lock suffix; PlayEnd ends it using the
		// suffix that applies at that time.
		if(GameData.SharedData.getFlurrySceneName(SceneId) != string.Empty)
		{
			string durationScene = GameData.SharedData.getFlurrySceneName(SceneId);
			string entriesScene = GameData.SharedData.getFlurrySceneName(SceneId);
			string clicksScene = GameData.SharedData.getFlurrySceneName(SceneId);
			if(!string.IsNullOrEmpty(durationScene))
			{
				if(mSceneIsLocking)
				{
					durationScene = durationScene + "_duration_locked";
					entriesScene = entriesScene + "_entry_locked";
					clicksScene = clicksScene + "_locked";
				}
				else
				{
					durationScene = durationScene + "_duration_unlocked";
					entriesScene = entriesScene + "_entry_unlocked";
					clicksScene = clicksScene + "_unlocked";
				}
				TallenorAdRewardController.SharedController.ActivitiesTimeCountNotWithPara(durationScene);
				
				Dictionary<string, object> sceneEntry = new Dictionary<string,object>();
				sceneEntry.Add("Game_Duration", GameData.SharedData.GameDuration);
				sceneEntry.Add("Session_Number",GameData.SharedData.SessionNumber);
				sceneEntry.Add("Scene_Entries_Count", GameData.SharedData.EntriesCount);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount(entriesScene, sceneEntry);
				Dictionary<string, object> sceneClicks = new Dictionary<string,object>();
				// mIsClickOnMap picks the key, so the event records whether the player came from a
				// map click; EnterGameScene resets it.
				if(GameData.SharedData.mIsClickOnMap)
				{
					sceneClicks.Add("From_Map_Click",clicksScene);
				}
				else
				{
					sceneClicks.Add("From_Other",clicksScene);
				}
				sceneClicks.Add("Session_Number",GameData.SharedData.SessionNumber);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("Scene_Entry", sceneClicks);
			}
		}
	}
	
	/// <summary>
	/// Runs as a Unity message; when focus is lost it sends App_Closed with the scene name, the
	/// lock suffix and the session data.
	/// </summary>
	void OnApplicationFocus (bool focus)
	{
		AudioSource[] audios = FindObjectsOfType(typeof (AudioSource)) as AudioSource[];
		if(!focus)
		{
			string sceneClicks = GameData.SharedData.getFlurrySceneName(SceneId);
			if(!string.IsNullOrEmpty(sceneClicks))
			{
				if(mSceneIsLocking)
				{
					sceneClicks = sceneClicks + "_locked";
				}
				else
				{
					sceneClicks = sceneClicks + "_unlocked";
				}
			}
			Dictionary<string, object> sceneEnds = new Dictionary<string,object>();
			if(GameData.SharedData.mIsClickOnMap)
			{
				sceneEnds.Add("From_Map_Click", sceneClicks);
			}
			else
			{
				sceneEnds.Add("From_Other", sceneClicks);
			}
			sceneEnds.Add("Game_Duration", GameData.SharedData.GameDuration);
			sceneEnds.Add("Session_Number",GameData.SharedData.SessionNumber);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("App_Closed", sceneEnds);
		}
	}
	
	/// <summary>
	/// Sends the same App_Closed payload as a focus loss when the application quits.
	/// </summary>
	void OnApplicationQuit ()
	{
		string sceneClicks = GameData.SharedData.getFlurrySceneName(SceneId);
		if(!string.IsNullOrEmpty(sceneClicks))
		{
			if(mSceneIsLocking)
			{
				sceneClicks = sceneClicks + "_locked";
			}
			else
			{
				sceneClicks = sceneClicks + "_unlocked";
			}
		}
		Dictionary<string, object> sceneEnds = new Dictionary<string,object>();
		if(GameData.SharedData.mIsClickOnMap)
		{
			sceneEnds.Add("From_Map_Click", sceneClicks);
		}
		else
		{
			sceneEnds.Add("From_Other", sceneClicks);
		}
		sceneEnds.Add("Game_Duration", GameData.SharedData.GameDuration);
		sceneEnds.Add("Session_Number",GameData.SharedData.SessionNumber);
		TallenorAdRewardController.SharedController.ActivitiesNumberCount("App_Closed", sceneEnds);
	}
	
	/// <summary>
	/// Ends the duration timer under the suffix for the current lock state; after an unlock this
	/// matches the unlocked timer started in OnSceneLockMaskProcessFinished.
	/// </summary>
	protected override void PlayEnd ()
	{
		base.PlayEnd();
		
		if(GameData.SharedData.getFlurrySceneName(SceneId) != string.Empty)
		{
			string durationScene = GameData.SharedData.getFlurrySceneName(SceneId);
			if(durationScene != string.Empty)
			{
				if(mSceneIsLocking)
				{
					durationScene = durationScene + "_duration_locked";
				}
				else
				{
					durationScene = durationScene + "_duration_unlocked";
				}
				TallenorAdRewardController.SharedController.EndActivitiesTimeCountNotWithPara(durationScene);
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Clears the map-click flag, asks the controller to switch to the next scene, and then runs
	/// PlayEnd, which closes this scene's duration timer.
	/// </summary>
	protected virtual void EnterGameScene(GameSceneId pSceneId)
	{
		GameData.SharedData.mIsClickOnMap = false;
		GameMainController.SharedController.WillSwitchNextScene(pSceneId);
		PlayEnd();
	}
	
	#region -------------- Common Fucntions --------------------------
	
	/// <summary>
	/// Instantiates the prefab under pParent, tracks the new instance for Clean, and returns its
	/// component T; it returns null when the prefab is null or when the instance has no T.
	/// </summary>
	protected T AddDynamicChildObject<T>(GameObject pParent, GameObject pPrefab) where T : Component
	{
		if(pPrefab == null)
		{
			Debug.LogError("Dynamic Object Prefab is null");
			return null;
		}
		
		// The tracking list is created lazily on the first spawn.
		if(mDynamicGenerateObjects == null)
		{
			mDynamicGenerateObjects = new List<GameObject>();
		}

		GameObject instance = TallenorGlobalDefs.AddChild(pParent, null, pPrefab);
		mDynamicGenerateObjects.Add(instance);

		T instComp = instance.GetComponent<T>();

		return instComp;
	}
	
	/// <summary>
	/// Destroys only objects that this scene spawned and still tracks; null or unknown objects are
	/// ignored.
	/// </summary>
	protected void RemoveDynamicChildObject(GameObject pObject)
	{
		if(pObject == null)
		{
			return;
		}
		
		if(mDynamicGenerateObjects == null)
		{
			return;
		}
		
		if(!mDynamicGenerateObjects.Contains(pObject))
		{
			return;
		}
		
		mDynamicGenerateObjects.Remove(pObject);
		Destroy(pObject);
	}
	
	/// <summary>
	/// Destroys every tracked child and then empties the list, so a later Clean finds nothing left
	/// to destroy.
	/// </summary>
	protected void CleanDynamicChildObjects()
	{
		if(mDynamicGenerateObjects == null)
		{
			return;
		}
		
		foreach(GameObject instance in mDynamicGenerateObjects)
		{
			Destroy(instance);
		}
		
		mDynamicGenerateObjects.Clear();
	}
	
	private List<GameObject> mDynamicGenerateObjects;
	
	#endregion
}
