using System.Collections;
using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// The mini store popup offering the one product singleStoreProductId: buys it through
/// GameStoreProductPurchase, or leads on to the main store, and reports to onMiniStoreFinished how
/// it was left.
/// </summary>
public class GameMiniStoreManager : MonoBehaviour
{
	public enum FinishedState
	{
		None = 0,
		Closed,
		EnterStore,
		BuySuccessful,
		BuyFailed
	}
	public delegate void OnMiniStoreFinished(FinishedState pState);

	public GameStoreProductId singleStoreProductId;
	public GameObject uiMiniStoreObjectPrefab;
	public GameObject storeProductPurchaseObjectPrefab;
	public OnMiniStoreFinished onMiniStoreFinished;

	GameMainController mMainController;
	GameObject mMiniStoreObject;
	TallenorUITransitionPlayer mMiniStoreTransition;
	GameUISpriteIDButton[] mButtons;
	GameUIStoreProductSpriteButton[] mProductButtons;
	GameStoreProductPurchase mGameStoreProductPurchase;
	TallenorStoreProductItemData mProductData;
	bool mMiniStoreIsProcessing;
	bool mAllowClick;
	FinishedState mFinishedState;

	// True from the popup's creation until it has gone; the scene lock ignores its own buttons meanwhile.
	public bool MiniStoreIsProcessing
	{
		get { return mMiniStoreIsProcessing; }
	}

	void Awake()
	{
		mMiniStoreIsProcessing = true;
	}

	void Start()
	{
		mMainController = GameMainController.SharedController;
		mFinishedState = FinishedState.None;
		StartCoroutine(ShowMiniStore());
	}

	IEnumerator ShowMiniStore()
	{
		// One frame lets the opener set singleStoreProductId and its handler first.
		yield return new WaitForEndOfFrame();

		mMiniStoreObject = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, uiMiniStoreObjectPrefab);
		mMiniStoreTransition = mMiniStoreObject.GetComponent<TallenorUITransitionPlayer>();
		mMiniStoreTransition.onUIAppeared += OnMiniStoreAppeared;
		mMiniStoreTransition.onUIDisappeared += OnMiniStoreDisappeared;

		bool lSoundIsOn = mMainController.MusicIsOn;
		mButtons = mMiniStoreObject.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton lButton in mButtons)
		{
			lButton.onWidgetClicked += OnButtonClicked;
			lButton.onWidgetPressed += OnButtonPressed;
			SetButtonSound(lButton, lSoundIsOn);
		}

		string lBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(singleStoreProductId);
		foreach (TallenorStoreProductItemData lData in GameData.SharedData.StoreProductDatas)
		{
			if (lData.BundleId == lBundleId)
			{
				mProductData = lData;
				break;
			}
		}

		mProductButtons = mMiniStoreObject.GetComponentsInChildren<GameUIStoreProductSpriteButton>();
		foreach (GameUIStoreProductSpriteButton lButton in mProductButtons)
		{
			lButton.mProductId = singleStoreProductId;
			lButton.StoreProductData = mProductData;
			lButton.onWidgetClicked += OnProductButtonClicked;
			lButton.onWidgetPressed += OnButtonPressed;
			SetButtonSound(lButton, lSoundIsOn);
		}

		mMiniStoreTransition.Appear();

		while (mMiniStoreIsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}

		Finish();
	}

	void SetButtonSound(Component pButton, bool pSoundIsOn)
	{
		UIPlaySound lSound = pButton.GetComponent<UIPlaySound>();
		if (lSound != null)
		{
			lSound.enabled = pSoundIsOn;
		}
	}

	// Unhooks, removes the popup, reports the state and destroys this manager.
	void Finish()
	{
		if (mMiniStoreObject != null)
		{
			mMiniStoreTransition.onUIAppeared -= OnMiniStoreAppeared;
			mMiniStoreTransition.onUIDisappeared -= OnMiniStoreDisappeared;
			foreach (GameUISpriteIDButton lButton in mButtons)
			{
				lButton.onWidgetClicked -= OnButtonClicked;
				lButton.onWidgetPressed -= OnButtonPressed;
			}
			foreach (GameUIStoreProductSpriteButton lButton in mProductButtons)
			{
				lButton.onWidgetClicked -= OnProductButtonClicked;
				lButton.onWidgetPressed -= OnButtonPressed;
			}
			Destroy(mMiniStoreObject);
			mMiniStoreObject = null;
		}

		mMiniStoreIsProcessing = false;
		if (onMiniStoreFinished != null)
		{
			onMiniStoreFinished(mFinishedState);
		}
		Destroy(gameObject);
	}

	void Close(FinishedState pState)
	{
		mAllowClick = false;
		mFinishedState = pState;
		mMiniStoreTransition.Disappear();
	}

	void OnMiniStoreAppeared(TallenorUITransitionPlayer pPanel)
	{
		mAllowClick = true;
	}

	void OnMiniStoreDisappeared(TallenorUITransitionPlayer pPanel)
	{
		mMiniStoreIsProcessing = false;
	}

	void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		if (!mAllowClick)
		{
			return;
		}

		switch (((GameUISpriteIDButton)pItem).buttonId)
		{
		case GameButtonId.Store_Close:
		case GameButtonId.Common_Back:
			Close(FinishedState.Closed);
			break;
		case GameButtonId.Store_Shop:
			Close(FinishedState.EnterStore);
			break;
		}
	}

	void OnButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if (!mAllowClick)
		{
			return;
		}
		pItem.Pressed = pIsDown;
	}

	void OnProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		if (!mAllowClick || mProductData == null)
		{
			return;
		}

		// An owned product is not bought again; the store closes as bought.
		if (mProductData.IsContentsObtained)
		{
			Close(FinishedState.BuySuccessful);
			return;
		}

		GameObject lPurchaseObject = (GameObject)Instantiate(storeProductPurchaseObjectPrefab);
		if (lPurchaseObject == null)
		{
			return;
		}
		mAllowClick = false;
		mGameStoreProductPurchase = lPurchaseObject.GetComponent<GameStoreProductPurchase>();
		mGameStoreProductPurchase.onProcessFinished += OnPurchaseFinished;
		// Run by the purchase object itself, so it ends on its own if this popup is closed first.
		mGameStoreProductPurchase.StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(mProductData));
	}

	void OnPurchaseFinished()
	{
		mGameStoreProductPurchase = null;
		foreach (GameUIStoreProductSpriteButton lButton in mProductButtons)
		{
			lButton.UpdatePriceLabel();
		}
		Close(mProductData.IsContentsObtained ? FinishedState.BuySuccessful : FinishedState.BuyFailed);
	}

	// Back closes the popup, unless a purchase is running or it is already closing.
	public void ProcessBackEvent()
	{
		if (mAllowClick)
		{
			Close(FinishedState.Closed);
		}
	}

	// Closes the popup at once, without a report, when its opener goes away first.
	public void CloseMiniStore()
	{
		StopAllCoroutines();
		if (mGameStoreProductPurchase != null)
		{
			mGameStoreProductPurchase.onProcessFinished -= OnPurchaseFinished;
		}
		onMiniStoreFinished = null;
		mFinishedState = FinishedState.Closed;
		Finish();
	}
}
