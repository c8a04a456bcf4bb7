/*
 * Shows a modal lock screen over a locked scene and runs the purchase flow that can lift it. Start
 * launches ShowLockMask, which waits for any other screen popup to close, builds the mask UI,
 * wires its buttons and dims the screen, then opens the mini store after half a second. It then
 * polls mSceneLockMaskIsProcessing until a button, a purchase, the back event or the unlock
 * countdown clears it. Teardown restores the screen mask, closes the mini store, reports the
 * chosen GameButtonId through onSceneLockMaskProcessFinished and destroys this object. The
 * mini-store and main-store flags block button clicks while a store is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

// ----------------------------------------------------------------------------
// Class Definitions
// ----------------------------------------------------------------------------

public class GameSceneLockMask : MonoBehaviour
{
	/// <summary>
	/// Receives the button id that ended the lock: Common_Map, UnlockTimePark or
	/// Store_Mini_BuySucceed.
	/// </summary>
	public delegate void OnSceneLockMaskProcessFinished(GameButtonId pButtonId);
	
	public OnSceneLockMaskProcessFinished onSceneLockMaskProcessFinished = null;
	
	public GameObject lockMaskObjectPrefab = null;
	public string miniStoreObjectPrefabName = "common_mini_store";
	public string mainStoreObjectPrefabName = "common_main_store";
	
	#region Public Methods
	
	void Start() {
		mMainController = GameMainController.SharedController;
		mClickedButtonId = GameButtonId.None;
		mSceneLockMaskIsProcessing = false;
		mMiniStoreIsProcessing = false;
		mMainStoreIsProcessing = false;
		
		StartCoroutine(ShowLockMask());
	}
	
	void Update() {}
	
	IEnumerator ShowLockMask() {
		
		// The first frame passes before OwenerSceneId and the callback are read, so the code that
		// creates this object can still set them.
		yield return new WaitForEndOfFrame();
		
		// The shared ScreenPopupIsShowing flag lets only one popup run at a time, and this mask
		// holds it until teardown.
		while ( mMainController.ScreenPopupIsShowing ) {
			yield return new WaitForEndOfFrame();
		}
		
		mMainController.ScreenPopupIsShowing = true;
		
		mSceneLockMaskIsProcessing = true;
		
		if ( mLockMasktObj != null ) {
			Destroy(mLockMasktObj);
		}

		mLockMasktObj = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, lockMaskObjectPrefab);
		
		GameUISpriteIDButton vjHint = null;
		GameUISpriteIDButton[] lButtons = mLockMasktObj.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach ( GameUISpriteIDButton spriteButton in lButtons ) {
			// The countdown button is kept so it can be shown only when the owner scene equals
			// GameData's InvitationAllowSceneId.
			if (spriteButton.buttonId == GameButtonId.SceneLock_LeftTime)
			{
				vjHint = spriteButton;
			}
			
			spriteButton.onWidgetClicked += OnSpriteButtonClicked;
			spriteButton.onWidgetPressed += OnSpriteButtonPressed;
			
			UIPlaySound buttonSound = spriteButton.GetComponent<UIPlaySound>();
			if ( buttonSound != null ) {
				// Button click sounds follow the global music setting.
				buttonSound.enabled = mMainController.MusicIsOn;
			}
		}
		
		if(vjHint != null)
		{
			
			if(OwenerSceneId == GameData.SharedData.InvitationAllowSceneId)
			{
				vjHint.gameObject.SetActive(true);
				UILabel vjName = vjHint.GetComponentInChildren<UILabel>();
				StartCoroutine(UpdateRemainingTimeLabel(vjName));		
			}
			else
			{
				vjHint.gameObject.SetActive(false);
			}
		}
		
		mMainController.MainScreenMask.ColliderEnabled = true;
		// The main screen mask's local position is saved before it is moved to z 0.01, so teardown
		// can put it back.
		Vector3 savedScreenMaskPos = mMainController.MainScreenMask.transform.localPosition;
		mMainController.MainScreenMask.transform.localPosition = new Vector3(0f, 0f, 0.01f);
		mMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);

		// The flag is set before the half-second wait, so clicks during the wait are ignored.
		// UpdateProductInfosAndEnterStore sets it again and clears it itself if the store limit
		// refuses entry.
		mMiniStoreIsProcessing = true;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(UpdateProductInfosAndEnterStore());
		
		// The loop ends when the Map button is pressed, a purchase succeeds, ProcessBackEvent runs
		// or the countdown reaches zero.
		while ( mSceneLockMaskIsProcessing ) {
			yield return new WaitForEndOfFrame();
		}
		
		// Handlers are detached before the mask object is destroyed, so later clicks do not reach
		// this component.
		foreach ( GameUISpriteIDButton spriteButton in lButtons ) {
			spriteButton.onWidgetClicked -= OnSpriteButtonClicked;
			spriteButton.onWidgetPressed -= OnSpriteButtonPressed;
		}
		
		mMainController.ScreenFadeMask(Color.clear, 0.3f);
		
		mMainController.ScreenPopupIsShowing = false;
		mMainController.MainScreenMask.ColliderEnabled = false;
		mMainController.MainScreenMask.transform.localPosition = savedScreenMaskPos;
		
		if ( mMiniStoreManager != null ) {
			mMiniStoreManager.CloseMiniStore();
		}
		
		Destroy(mLockMasktObj);
		
		if ( onSceneLockMaskProcessFinished != null ) {
			onSceneLockMaskProcessFinished(mClickedButtonId);
		}
		Destroy(this.gameObject);
		// Destroy is deferred to the end of the frame, so this reset still runs.
		mClickedButtonId = GameButtonId.None;
	}
	
	IEnumerator UpdateRemainingTimeLabel(UILabel pRemainingTimeLabel)
	{
		
		yield return new WaitForEndOfFrame();
		
		
		if ( pRemainingTimeLabel == null ) {
			
			yield break;
		}
		
		// The unlock time is six hours after GameData's final save time. Example: saved at 10:00
		// and checked at 13:30 leaves 02:30:00.
		DateTime tUnlockTime = Convert.ToDateTime(GameData.SharedData.getFinalSaveTime()).AddHours(6);
		
		TimeSpan remainingTime = tUnlockTime - DateTime.Now;
		
		while ( remainingTime.TotalSeconds > 0 ) 
		{
			
			// Each field has two digits, for example 02:05:09.
			string timeText = String.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
			pRemainingTimeLabel.text = timeText;
			yield return new WaitForSeconds(1);
			
			remainingTime = tUnlockTime - DateTime.Now;
		}
		
		// If the unlock time has already passed, the loop is skipped and this runs at once: the
		// label is hidden, the unlock is recorded and the lock ends as UnlockTimePark.
		pRemainingTimeLabel.gameObject.SetActive(false);
		
		GameData.SharedData.setUnLockTime();
		
		mClickedButtonId = GameButtonId.UnlockTimePark;
		mSceneLockMaskIsProcessing = false;
	}
	
	#endregion
	
	#region Protected Methods
	
	/// <summary>
	/// Clicks are ignored while either store is open or opening, and after the lock has already
	/// finished.
	/// </summary>
	void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem) {
		if ( mMiniStoreManager != null && mMiniStoreManager.MiniStoreIsProcessing) {
			return;
		}
		
		if ( mMiniStoreIsProcessing) {
			return;
		}
        
        if( mMainStoreIsProcessing ) {
            return;
        }
		
		if ( !mSceneLockMaskIsProcessing ) {
			return;
		}
		
		GameUISpriteIDButton lClickedGameButton = (GameUISpriteIDButton) pItem;
		
		switch ( lClickedGameButton.buttonId ) {
		case GameButtonId.Common_Map:

			mClickedButtonId = GameButtonId.Common_Map;
			mSceneLockMaskIsProcessing = false;
			
			break;
			
		// Both the unlock button and the countdown button reopen the mini store.
		case GameButtonId.SceneLock_UnLock:
		case GameButtonId.SceneLock_LeftTime:
			
			StartCoroutine(UpdateProductInfosAndEnterStore());
			
			break;
		default:
			break;			
		}
	}
	
	/// <summary>
	/// Runs the store limit check and, if entry is allowed, loads the mini-store prefab from
	/// Resources, picks the single product for the owner scene, subscribes to its finish event and
	/// hides the lock UI. If entry is refused, the flag is cleared and the optional failure action
	/// runs.
	/// </summary>
	protected IEnumerator UpdateProductInfosAndEnterStore(Action pFailureAction = null) {
		mMiniStoreIsProcessing = true;
		bool canEntered = false;
		// CheckStoreLimit reports through a callback, and yielding on its coroutine makes sure
		// canEntered is set before it is read.
		yield return StartCoroutine (GameGlobalDefs.CheckStoreLimit (delegate(bool pResult) {
			if (pResult) {
				canEntered = true;
			} 
		}));
		if(canEntered) {
			GameData.SharedData.mCurStoreType = GameStoreType.ActivityMinistore;
			
			GameObject miniStoreObject = Instantiate(Resources.Load(miniStoreObjectPrefabName)) as GameObject;
			
			if(miniStoreObject != null)
			{
				mMiniStoreManager = miniStoreObject.GetComponent<GameMiniStoreManager>();
				
				switch (OwenerSceneId)
				{						
					case GameSceneId.FeedOutdoor:
						mMiniStoreManager.singleStoreProductId = GameStoreProductId.SceneLimitation_Feed;
						break;
					case GameSceneId.Photo:
						mMiniStoreManager.singleStoreProductId = GameStoreProductId.SceneLimitation_Photo;
						break;
					case GameSceneId.Hospital:
						mMiniStoreManager.singleStoreProductId = GameStoreProductId.SceneLimitation_Hospital;
						break;
					case GameSceneId.Shower:
						mMiniStoreManager.singleStoreProductId = GameStoreProductId.SceneLimitation_Shower;
						break;
					// CoverShoot sells the same product as Photo, and the three dress-related
					// scenes below share Dresses.
					case GameSceneId.CoverShoot:
						mMiniStoreManager.singleStoreProductId = GameStoreProductId.SceneLimitation_Photo;
						break;
				case GameSceneId.Dressup:
				case GameSceneId.FeedIndoor:
				case GameSceneId.Makeup:
					mMiniStoreManager.singleStoreProductId = GameStoreProductId.Dresses;
					break;
						
					default:
						Debug.LogWarning("[SceneLock - MiniStore] Invalid Scene Id.");
						break;
				}
				
				mMiniStoreManager.onMiniStoreFinished += OnMiniStoreFinished;
				
				mLockMasktObj.SetActive(false);
			}
			
		} else {
			mMiniStoreIsProcessing = false;
			if(pFailureAction != null) {
				pFailureAction();
			}
			
		}
	}
        
    /// <summary>
    /// Main-store version of UpdateProductInfosAndEnterStore, started when the mini store reports
    /// EnterStore. It has no per-scene product and no failure action.
    /// </summary>
    protected IEnumerator UpdateProductInfosAndEnterMainStore()
    {
        mMainStoreIsProcessing = true;
		bool canEntered = false;
		yield return StartCoroutine (GameGlobalDefs.CheckStoreLimit (delegate(bool pResult) {
			if (pResult) {
				canEntered = true;
			} 
		}));
		if(canEntered) {
			GameData.SharedData.mCurStoreType = GameStoreType.MainStore;
			
			GameObject mainStoreObject = Instantiate(Resources.Load(mainStoreObjectPrefabName)) as GameObject;
			
			if(mainStoreObject != null)
			{
				mMainStoreManager = mainStoreObject.GetComponent<GameStoreSceneManager>();
				
				
				mMainStoreManager.onMainStoreFinished += OnMainStoreFinished;
				
				mLockMasktObj.SetActive(false);
			}
			
		} else {
			mMainStoreIsProcessing = false;
		}
    }
	
	/// <summary>
	/// The pressed state is shown only while the lock is active.
	/// </summary>
	void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown) {
		if ( !mSceneLockMaskIsProcessing ) {
			return;
		}
		
		pItem.Pressed = pIsDown;
	}
	
	#endregion
	
	#region Public Properties
	
	public bool SceneLockMaskIsProcessing {
		get {return mSceneLockMaskIsProcessing;}
	}
	
	/// <summary>
	/// The locked scene. Outside code can only set it; here it chooses the store product and
	/// whether the countdown is shown.
	/// </summary>
	public GameSceneId OwenerSceneId {private get;set;}
	
	#endregion
	
	#region Public Method
	/// <summary>
	/// Only a successful purchase ends the lock; any other state shows the lock UI again.
	/// </summary>
	public void OnMainStoreFinished(GameStoreSceneManager.MainStoreFinishedState pState)
    {
        bool lLockMaskActived = true;
        
        switch(pState) {
		
		case GameStoreSceneManager.MainStoreFinishedState.BuySuccessful:
			mClickedButtonId = GameButtonId.Store_Mini_BuySucceed;
		
			mSceneLockMaskIsProcessing = false;
		
			lLockMaskActived = false;
			break;
	
        }
        
        mLockMasktObj.SetActive(lLockMaskActived);
		
		mMainStoreIsProcessing = false;
    }
    
	public void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState) {
		bool lLockMaskActived = true;
		
		switch(pState) {
		// StartCoroutine runs the main-store coroutine up to its first yield, so
		// mMainStoreIsProcessing is already true when the mini-store flag is cleared below, and
		// clicks stay blocked.
		case GameMiniStoreManager.FinishedState.EnterStore:
			StartCoroutine(UpdateProductInfosAndEnterMainStore());
			
			break;
			
		case GameMiniStoreManager.FinishedState.BuySuccessful:
			mClickedButtonId = GameButtonId.Store_Mini_BuySucceed;
		
			mSceneLockMaskIsProcessing = false;
		
			lLockMaskActived = false;
			break;
			
		case GameMiniStoreManager.FinishedState.Closed:
		case GameMiniStoreManager.FinishedState.BuyFailed:
		default:
			break;
		}
		
		mLockMasktObj.SetActive(lLockMaskActived);
		
		mMiniStoreIsProcessing = false;
	}
	
	/// <summary>
	/// The back event goes to whichever store is open; otherwise it ends the lock as if Map had
	/// been pressed.
	/// </summary>
	public void ProcessBackEvent()
	{	
		if ( mMiniStoreIsProcessing ) {
			if ( mMiniStoreManager != null ) {
				mMiniStoreManager.ProcessBackEvent();
			}
				
			return;
		}
		else if( mMainStoreIsProcessing ) {
            if( mMainStoreManager != null ) {
                mMainStoreManager.ProcessBackEvent();
            }
            return;
        }
		mClickedButtonId = GameButtonId.Common_Map;
		
		mSceneLockMaskIsProcessing = false;
	}
	
	#endregion
	
	#region Private Fields
	
	/// <summary>
	/// Cleared by whatever ends the lock; ShowLockMask polls it to start teardown.
	/// </summary>
	bool mSceneLockMaskIsProcessing;
	
	GameMainController mMainController;
	
	/// <summary>
	/// The result passed to onSceneLockMaskProcessFinished.
	/// </summary>
	GameButtonId mClickedButtonId;
	
	GameObject mLockMasktObj;
	
	GameMiniStoreManager mMiniStoreManager;
	
	/// <summary>
	/// True while the mini store is open or being opened; it blocks button clicks and routes back
	/// events to the mini store.
	/// </summary>
	bool mMiniStoreIsProcessing;
    
    bool mMainStoreIsProcessing;
    
    GameStoreSceneManager mMainStoreManager;
	
	#endregion
}
