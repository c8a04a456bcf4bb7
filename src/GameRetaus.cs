/*
 * Shows the rate popup as a coroutine: it waits until no other screen popup shows, claims the
 * shared ScreenPopupIsShowing flag, builds the popup under the screen root and lets it appear.
 * Clicks count only between the appear callback and the close, which starts the disappear. The
 * disappear callback ends the wait loop, after which the handlers are removed, the popup is
 * destroyed, the flag is released, the finished callback is raised and this object is destroyed.
 */
using System.Collections;
using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// The "rate us" popup: its button whose name holds "rate" opens the app's store page, any other
/// button (or back) closes it; onRetausProcessFinished tells the map when it has gone.
/// </summary>
public class GameRetaus : MonoBehaviour
{
	public delegate void OnRetausProcessFinished();

	public OnRetausProcessFinished onRetausProcessFinished;
	public GameObject uiRetausObjectPrefab;

	GameMainController mMainController;
	TallenorUITransitionPlayer mRetausTransition;
	bool mRetausIsProcessing;
	bool mAllowClick;

	void Start()
	{
		mMainController = GameMainController.SharedController;
		StartCoroutine(ShowRetaus());
	}

	IEnumerator ShowRetaus()
	{
		yield return new WaitForEndOfFrame();

		// One popup at a time.
		while (mMainController.ScreenPopupIsShowing)
		{
			yield return new WaitForEndOfFrame();
		}
		// Set before building, so any other popup waiting on the same flag holds back until this
		// one is gone.
		mMainController.ScreenPopupIsShowing = true;
		mRetausIsProcessing = true;

		GameObject lRetausObject = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, uiRetausObjectPrefab);
		mRetausTransition = lRetausObject.GetComponent<TallenorUITransitionPlayer>();
		mRetausTransition.onUIAppeared += OnRetausAppeared;
		mRetausTransition.onUIDisappeared += OnRetausDisappeared;

		TallenorUISpriteButton[] lButtons = lRetausObject.GetComponentsInChildren<TallenorUISpriteButton>();
		foreach (TallenorUISpriteButton lButton in lButtons)
		{
			lButton.onWidgetClicked += OnButtonClicked;
			lButton.onWidgetPressed += OnButtonPressed;
			UIPlaySound lSound = lButton.GetComponent<UIPlaySound>();
			if (lSound != null)
			{
				// Button sounds follow the music setting as it is when the popup opens.
				lSound.enabled = mMainController.MusicIsOn;
			}
		}

		mRetausTransition.Appear();

		while (mRetausIsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}

		mRetausTransition.onUIAppeared -= OnRetausAppeared;
		mRetausTransition.onUIDisappeared -= OnRetausDisappeared;
		foreach (TallenorUISpriteButton lButton in lButtons)
		{
			lButton.onWidgetClicked -= OnButtonClicked;
			lButton.onWidgetPressed -= OnButtonPressed;
		}
		Destroy(lRetausObject);

		mMainController.ScreenPopupIsShowing = false;
		if (onRetausProcessFinished != null)
		{
			onRetausProcessFinished();
		}
		Destroy(gameObject);
	}

	void OnRetausAppeared(TallenorUITransitionPlayer pPanel)
	{
		mAllowClick = true;
	}

	void OnRetausDisappeared(TallenorUITransitionPlayer pPanel)
	{
		mRetausIsProcessing = false;
	}

	void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		// Ignores taps while the popup is still appearing or already closing.
		if (!mAllowClick)
		{
			return;
		}
		// Matched case-insensitively against the button's object name, so a button named
		// RateButton opens the store page and then closes the popup.
		if (pItem.name.ToLower().Contains("rate"))
		{
			TallenorPlatformSpecialSettings.OpenUrl(GamePluginManager.ShareManager.appLinkUrl, true);
		}
		Close();
	}

	void OnButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if (!mAllowClick)
		{
			return;
		}
		pItem.Pressed = pIsDown;
	}

	void Close()
	{
		// Cleared before the disappear starts, so a second tap or back press cannot call Disappear
		// again.
		mAllowClick = false;
		mRetausTransition.Disappear();
	}

	// Back closes the popup once it is shown.
	public void ProcessBackEvent()
	{
		if (mAllowClick)
		{
			Close();
		}
	}
}
