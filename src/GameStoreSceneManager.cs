/*
 * Shows the main store popup one frame after this component starts, wires its buttons, and waits
 * until the popup's disappear transition ends before tearing it down and destroying itself. Input
 * is acted on only while mPlayStatus is StorePlay, which the appear callback sets. A purchase
 * preview, restore or debug unlock moves it to another state until
 * OnStoreProductProductProcessFinished returns it to StorePlay. The caller learns the outcome
 * through onMainStoreFinished, and a count of obtained products taken in Start lets the close
 * report a purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

public class GameStoreSceneManager : MonoBehaviour
{
	/// <summary>
	/// Outcome passed to onMainStoreFinished when the popup has fully disappeared.
	/// </summary>
	public enum MainStoreFinishedState
	{
		None = 0,
		Closed,
		EnterStore,
		BuySuccessful,
		BuyFailed
	}
	public delegate void OnMainStoreFinished(MainStoreFinishedState pState);

	/// <summary>
	/// Gates input: only StorePlay accepts clicks and presses, while StorePreview and StoreRestore
	/// mark a purchase, restore or debug unlock in progress.
	/// </summary>
	protected enum PlayStatus
	{
		None = 0,
		StorePlay,
		StorePreview,
		StoreRestore,
	}

	#region Members

	PlayStatus mPlayStatus;

	List<GameUIStoreProductSpriteButton> mProductButtons;
	public GameObject storeProductPurchaseObjectPrefab;
	GameStoreProductPurchase mGameStoreProductPurchase;
	bool mStoreDebugMode;
	/// <summary>
	/// Obtained-product count taken in Start and compared at close to detect products gained during
	/// this visit.
	/// </summary>
	int mObtainedAtOpen;

	/// <summary>
	/// True from the moment the popup is built until its disappear transition ends; ShowMainStore
	/// polls it and ProcessBackEvent checks it.
	/// </summary>
	bool mMainStoreIsProcessing;
	GameObject mMainStoreObject;
	GameMainController mMainController;
	TallenorUITransitionPlayer mMainStoreTransition;

	public GameObject uiMainStoreObjectPrefab;
	public OnMainStoreFinished onMainStoreFinished;
	MainStoreFinishedState mFinishedState;
	#endregion

	#region Methods

	void Start()
	{
		mMainController = GameMainController.SharedController;
		mMainStoreIsProcessing = false;
		mFinishedState = MainStoreFinishedState.None;
		// For example, if 2 products are obtained here and 3 at close, the close reports
		// BuySuccessful when the scene allows entry.
		mObtainedAtOpen = GameData.SharedData.StoreProductDatas.FindAll(d => d.IsContentsObtained).Count;
		StartCoroutine(ShowMainStore());
	}

	IEnumerator ShowMainStore()
	{
		yield return new WaitForEndOfFrame();

		// Guards against a second concurrent run building a second popup.
		if (mMainStoreIsProcessing)
		{
			yield break;
		}

		mMainStoreIsProcessing = true;
		if (mMainStoreObject != null)
		{
			Destroy(mMainStoreObject);
		}

		// The popup's transition player drives the appear and disappear callbacks that switch
		// input on and end the wait loop.
		mMainStoreObject = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, uiMainStoreObjectPrefab);

		mMainStoreTransition = mMainStoreObject.GetComponent<TallenorUITransitionPlayer>();
		mMainStoreTransition.onUIAppeared += OnPreviewPopupAppeared;
		mMainStoreTransition.onUIDisappeared += OnPreviewPopupDisappeared;

		GameUISpriteIDButton[] buttons = mMainStoreObject.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton button in buttons)
		{
			if (button.buttonId == GameButtonId.Store_Restore)
			{
				// A hidden restore button skips the continue-guarded setup, so it gets no click,
				// press or sound wiring.
				if (!GamePluginManager.ShareManager.StoreKitCanRestore)
				{
					button.gameObject.SetActive(false);
					continue;
				}
			}
			else if (button.buttonId == GameButtonId.Store_GodMode)
			{
				button.gameObject.SetActive(mStoreDebugMode);
				if (!GamePluginManager.ShareManager.StoreKitCanRestore)
				{
					button.transform.localPosition = new Vector3(-238, button.transform.localPosition.y, button.transform.localPosition.z);
				}
			}
			else if (button.buttonId == GameButtonId.Store_Reset)
			{
				button.gameObject.SetActive(mStoreDebugMode);
			}

			button.onWidgetClicked += OnPreviewPopupButtonClicked;
			button.onWidgetPressed += OnPreviewPopupButtonPressed;

			UIPlaySound buttonSound = button.GetComponent<UIPlaySound>();
			if (buttonSound != null)
			{
				// Button click sounds follow the music setting.
				buttonSound.enabled = mMainController.MusicIsOn;
			}
		}

		InitStoreProductItems();

		// Until Appear finishes and OnPreviewPopupAppeared sets StorePlay, every click and press
		// is ignored.
		mMainStoreTransition.Appear();

		// wait it is disappear
		while (mMainStoreIsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}


		// Runs only after OnPreviewPopupDisappeared has cleared mMainStoreIsProcessing, so no
		// handler can fire on the destroyed popup.
		mMainStoreTransition.onUIAppeared -= OnPreviewPopupAppeared;
		mMainStoreTransition.onUIDisappeared -= OnPreviewPopupDisappeared;

		foreach (GameUISpriteIDButton button in buttons)
		{
			button.onWidgetClicked -= OnPreviewPopupButtonClicked;
			button.onWidgetPressed -= OnPreviewPopupButtonPressed;
		}


		Destroy(mMainStoreObject);

		if (onMainStoreFinished != null)
		{
			// When a purchase, restore or debug unlock obtained a product during this visit, the
			// caller is told BuySuccessful if the current scene can be entered, overriding Closed or
			// EnterStore.
			if (GameData.SharedData.StoreProductDatas.FindAll(d => d.IsContentsObtained).Count > mObtainedAtOpen && GameData.SharedData.IsSceneAllowEnter(GameMainController.SharedController.CurrentSceneId))
			{
				mFinishedState = MainStoreFinishedState.BuySuccessful;
			}
			// mFinishedState holds whatever the last button or back event set: Closed, EnterStore
			// or None unless overridden above.
			onMainStoreFinished( mFinishedState );
		}

		mPlayStatus = PlayStatus.None;
		// The component destroys itself, so each store visit needs a new instance.
		Destroy(gameObject);
	}

	void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
	{
		mPlayStatus = PlayStatus.StorePlay;
	}

	void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
	{
		mMainStoreIsProcessing = false;
	}

	void OnPreviewPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		if (mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		// The cast holds because ShowMainStore subscribes only GameUISpriteIDButton instances to
		// this handler.
		GameUISpriteIDButton btn = (GameUISpriteIDButton)pItem;

		switch (btn.buttonId)
		{
			case GameButtonId.Store_Close:
				Dictionary<string, object> dataDictionary = new Dictionary<string, object> ( );
				dataDictionary.Add ( "Clicks", "Close" );
				dataDictionary.Add ( "Session_Number", GameData.SharedData.SessionNumber );
				dataDictionary.Add ( "Game_Duration", GameData.SharedData.GameDuration );
				// Logs an activity count keyed by the current scene name plus "_MainStore", with
				// session number and game duration.
				TallenorAdRewardController.SharedController.ActivitiesNumberCount (
					GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId)+"_MainStore", dataDictionary );

				mFinishedState = MainStoreFinishedState.Closed;
				mMainStoreTransition.Disappear();
				break;

			case GameButtonId.Store_Shop:
				mFinishedState = MainStoreFinishedState.EnterStore;
				mMainStoreTransition.Disappear();
				break;
			case GameButtonId.Common_Back:
				break;
			case GameButtonId.Store_Restore:
				// Restore is ignored while a purchase or restore object already exists.
				if (mGameStoreProductPurchase != null)
				{
					break;
				}
				GameObject productPurchaseObject = (GameObject)Instantiate(storeProductPurchaseObjectPrefab);
				if (productPurchaseObject != null)
				{
					mGameStoreProductPurchase = (GameStoreProductPurchase)productPurchaseObject.GetComponent<GameStoreProductPurchase>();
					mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
					// StoreRestore blocks input until the purchase object raises
					// onProcessFinished.
					mPlayStatus = PlayStatus.StoreRestore;
					StartCoroutine(mGameStoreProductPurchase.ProcessRestore());
				}
				break;
			case GameButtonId.Store_GodMode:
				// The debug unlock records the Unlock_All purchase directly and calls the
				// completion handler at once, so input returns to StorePlay within this click.
				mPlayStatus = PlayStatus.StorePreview;
				string productBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
				GameData.SharedData.PurchaseStoreProduct(productBundleId);
				OnStoreProductProductProcessFinished();
				break;
			case GameButtonId.Store_Reset:
				PlayerPrefs.DeleteAll();
				break;
			default:
				// Any other button id resets the reported outcome to None.
				mFinishedState = MainStoreFinishedState.None;
				break;
		}
	}

	void OnPreviewPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		pItem.Pressed = pIsDown;
	}

	/// <summary>
	/// Binds each product button in the popup to its product data by matching bundle identifiers.
	/// </summary>
	void InitStoreProductItems()
	{
		if (mMainStoreObject == null)
		{
			return;
		}

		mProductButtons = new List<GameUIStoreProductSpriteButton>();
		List<TallenorStoreProductItemData> productItemDatas = GameData.SharedData.StoreProductDatas;
		GameUIStoreProductSpriteButton[] buttons = mMainStoreObject.GetComponentsInChildren<GameUIStoreProductSpriteButton>();
		foreach (GameUIStoreProductSpriteButton button in buttons)
		{
			if ((button.mProductId == GameStoreProductId.RemoveAds) &&
				!GamePluginManager.ShareManager.StoreKitCanRestore)
			{
				// With restore unavailable, the RemoveAds button is centred horizontally.
				button.transform.localPosition = new Vector3(0, button.transform.localPosition.y, button.transform.localPosition.z);
			}

			button.onWidgetClicked += OnStoreProductButtonClicked;
			button.onWidgetPressed += OnStoreProductButtonPressed;

			UIPlaySound buttonSound = button.GetComponent<UIPlaySound>();
			if (buttonSound != null)
			{
				buttonSound.enabled = mMainController.MusicIsOn;
			}
			// Linear search over product data; a match at index 2 gets depth 202. Buttons with no
			// match are left out of mProductButtons, so their price labels are never refreshed.
			for (int i = 0; i < productItemDatas.Count; i++)
			{
				if (productItemDatas[i].BundleId == GamePluginManager.ShareManager.StoreProductBundleIdentifier(button.mProductId))
				{
					button.StoreProductData = productItemDatas[i];
					button.Depth = 200 + i;
					mProductButtons.Add(button);
					break;
				}
			}
		}
	}

	void OnStoreProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		GameUIStoreProductSpriteButton btn = (GameUIStoreProductSpriteButton)pButton;
		// An already obtained product never starts a purchase; it shows an info prompt only when
		// StoreKitShouldShowPrompt is true.
		if (btn.StoreProductData.IsContentsObtained)
		{
			if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
			{
				StartCoroutine(GamePluginManager.ShareManager.AlertViewShow(Localization.Get("txt_prompt_title_info"), 
					Localization.Get("txt_prompt_info_store_unlocked"), 
					Localization.Get("txt_prompt_button_ok")));
			}
			return;
		}

		// Only one purchase object may exist at a time; it is cleared in
		// OnStoreProductProductProcessFinished.
		if (mGameStoreProductPurchase != null)
		{
			return;
		}
		GameObject productPurchaseObject = (GameObject)Instantiate(storeProductPurchaseObjectPrefab);
		if (productPurchaseObject != null)
		{
			mGameStoreProductPurchase = (GameStoreProductPurchase)productPurchaseObject.GetComponent<GameStoreProductPurchase>();
			mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;
			// StorePreview blocks further input until the purchase flow finishes.
			mPlayStatus = PlayStatus.StorePreview;
			StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(btn.StoreProductData));

			Dictionary<string ,object> dataDictionary = new Dictionary<string, object>();
			dataDictionary.Add("Clicks", btn.name);
			dataDictionary.Add("Session_Number",GameData.SharedData.SessionNumber);
			dataDictionary.Add("Game_Duration",GameData.SharedData.GameDuration);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount(
				GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId)+"_MainStore", dataDictionary);
		}
	}

	void OnStoreProductButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.StorePlay)
		{
			return;
		}

		pButton.Pressed = pIsDown;

		// Only the Unlock_All product button toggles its TweenScale: disabled while held down,
		// re-enabled on release.
		string productId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
		GameUIStoreProductSpriteButton btn = (GameUIStoreProductSpriteButton)pButton;
		if (btn.StoreProductData.BundleId == productId)
		{
			TweenScale tweenScale = pButton.GetComponent<TweenScale>();
			if (tweenScale != null)
			{
				tweenScale.enabled = !pIsDown;
			}
		}
	}

	/// <summary>
	/// Shared completion for purchase, restore and debug unlock: clears the purchase reference so a
	/// new flow may start, refreshes price labels and reopens input.
	/// </summary>
	void OnStoreProductProductProcessFinished()
	{
		mGameStoreProductPurchase = null;

		GameMainController.SharedController.RequestCleanAssets();
		UpdateStoreProductItemPriceLabels();
		mPlayStatus = PlayStatus.StorePlay;
	}

	public void UpdateStoreProductItemPriceLabels()
	{
		// Null until InitStoreProductItems has run for the current popup.
		if (mProductButtons == null)
		{
			return;
		}
		foreach (GameUIStoreProductSpriteButton button in mProductButtons)
		{
			button.UpdatePriceLabel();
		}
	}

	/// <summary>
	/// Acts only while the popup is up: marks the outcome Closed and starts the disappear
	/// transition, which ends the wait in ShowMainStore.
	/// </summary>
	public void ProcessBackEvent()
	{
		if (mMainStoreIsProcessing)
		{
			mFinishedState = MainStoreFinishedState.Closed;
			mMainStoreTransition.Disappear();
		}
	}

	#endregion
}
