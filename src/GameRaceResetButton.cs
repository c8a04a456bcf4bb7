/*
 * Switches a reset button between two looks according to whether a rewarded video ad is ready.
 * Start subscribes RefreshRV to the reward-ad controller's refresh event, and OnDestroy
 * unsubscribes it. RefreshRV leaves the button as it is once all contents are obtained.
 */
using UnityEngine;
using TallenorPlay;

public class GameRaceResetButton : MonoBehaviour {

	public UISprite mResetBtnBG;
	public UISprite mResetBtn;

    private bool mCanShowRV;

	private string ResetBtnBG = "btn_yellow";
	private string UnlockResetBtnBG = "btn_gray";
	private string ResetBtn = "btn_playback";
	private string UnlockResetBtn = "btn_rv";
	// Use this for initialization
	void Start () {
        TallenorAdRewardController.SharedController.RefreshRvEvent += RefreshRV;
	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnDestroy()
    {
        TallenorAdRewardController.SharedController.RefreshRvEvent -= RefreshRV;
    }

    private void RefreshRV()
    {
        if (!GameData.SharedData.IsAllContentsObtained())
        {
            setResetBtn(!TallenorAdRewardController.SharedController.IsRvAdsReady());
        }
    }

    public bool isCanShowRV()
    {
        return mCanShowRV;
    }

	/// <summary>
	/// True (no ad ready) gives the gray background and the btn_rv icon and clears mCanShowRV;
	/// false gives yellow with btn_playback and sets it. The background button's normalSprite
	/// changes along with the sprite.
	/// </summary>
	public void setResetBtn(bool pIsUnlock)
	{
		if(pIsUnlock)
		{
            mCanShowRV = false;
			mResetBtnBG.GetComponent<GameUISpriteIDButton>().contentData.normalSprite = UnlockResetBtnBG;
			mResetBtnBG.spriteName = UnlockResetBtnBG;
			mResetBtn.spriteName = UnlockResetBtn;
		}
		else
		{
            mCanShowRV = true;
			mResetBtnBG.GetComponent<GameUISpriteIDButton>().contentData.normalSprite = ResetBtnBG;
			mResetBtnBG.spriteName = ResetBtnBG;
			mResetBtn.spriteName = ResetBtn;
		}
	}
}
