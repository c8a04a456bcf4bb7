/*
 * Shows one of two overlays on a shower tool: a watch-a-video button when a rewarded video is
 * ready, or a lock button that opens the store when none is. Update re-evaluates only while
 * mIsNeedCheck is set; clicks clear it, and the ad controller's refresh event or a failed video
 * sets it again. A finished video hides both overlays for good, and removed ads hide them at the
 * next check.
 */
using UnityEngine;

public class GameShowerToolLockController : MonoBehaviour
{
	public GameObject mGetFreeObj; 
	public GameObject mLockObj;	  

	private GameData mData;
	private TallenorAdRewardController mAdRewardController;
	private GameShowerSceneManager mShowerController;

	private bool mIsNeedCheck = true;

	private bool mIsUnlocked = false;

	private void Start()
	{
		mData = GameData.SharedData;
		mAdRewardController = TallenorAdRewardController.SharedController;
		mShowerController = GameShowerSceneManager.SharedShowerController;

		UIEventListener.Get (mGetFreeObj).onClick = OnButtonItemClick;
		UIEventListener.Get (mLockObj).onClick = OnButtonItemClick;
		// Unsubscribed in OnDestroy so the shared controller stops calling back into a destroyed
		// object.
		TallenorAdRewardController.SharedController.RefreshRvEvent += RefreshRV;
	}

	private void OnDestroy()
	{
		TallenorAdRewardController.SharedController.RefreshRvEvent -= RefreshRV;
	}

	private void RefreshRV()
	{
		// Once unlocked, refresh events are ignored and the overlays stay hidden.
		if (!mIsUnlocked)
		{
			mIsNeedCheck = true;
		}
	}

	private void Update()
	{
		if (mIsNeedCheck) 
		{
			CheckItemIsLockOrGetFree ();
		}
	}

	private void OnButtonItemClick(GameObject pObj)
	{
		if (pObj == mGetFreeObj) 
		{
			// Checking pauses while the video plays; OnRewardVideoFinished resumes it only on
			// failure.
			mIsNeedCheck = false;
			StartCoroutine(mAdRewardController.PlayRewardVideo (OnRewardVideoFinished));
		} 
		else
		{
			mShowerController.GoToStore ();
			mIsNeedCheck = false;
		}
	}

	private void CheckItemIsLockOrGetFree()
	{
		if (mData.AdsIsRemoved == true) 
		{
			mIsNeedCheck = false;
			mGetFreeObj.SetActive (false);
			mLockObj.SetActive (false);
			return;
		}

		if (mAdRewardController.IsRvAdsReady ()) 
		{
			mLockObj.SetActive (false);
			mGetFreeObj.SetActive (true);
		} 
		else 
		{
			mLockObj.SetActive (true);
			mGetFreeObj.SetActive (false);
		}
	}

	private void OnRewardVideoFinished(bool pIsSucces)
	{
		if (pIsSucces) 
		{
			mIsUnlocked = true;
			mIsNeedCheck = false;
			mGetFreeObj.SetActive (false);
			mLockObj.SetActive (false);
			mShowerController.PlayTaskCompleteParticleEffect (transform.position, false);
			mShowerController.PlayEffectAudio(GameAudioClipType.Shower_ToolFinishedAudio, false, true, 1.0f);
		}
		else
		{
			mIsNeedCheck = true;
		}
	}
}
