/*
 * Drives a popup shown when a scene cannot be entered. SetTargetDataBySceneId records the scene
 * and fills in the picture, the localized text and the font sizes. The home button, the close
 * button and ProgressBackEvent each send an activity count string chosen by that recorded scene.
 * Each then asks GameMainController to hide the tip: home passes true as its second argument,
 * while close and back pass false. mIsWork plus the disabled collider make each popup act on only
 * one of the three exits.
 */
using UnityEngine;

public class GamePowerLessTipController : MonoBehaviour {
	
	
	private GameMainController mMainController;
	
	public GameObject targetParentObj;
	
	public GameObject targetBrotherBotton;
	
	public UITexture targetTipTexture;
	public UILabel targetTipLabel;
	
	public UILabel targetButtonLabel;
	
	private GameSceneId mWillEnterSceneId;
	
	private bool mIsWork = false;
	
	// Use this for initialization
	void Start () {
		
		// mMainController is used below and in every handler without a null check, so the shared
		// main controller must exist before Start.
		if(GameMainController.SharedController != null)
		{	
			mMainController = GameMainController.SharedController;
		}
		
		// onPress fires on both press and release; both handlers act only on release, when pIsDown
		// is false.
		UIEventListener.Get( gameObject ).onPress = OnHomeButtonClick;
		
		UIEventListener.Get( targetBrotherBotton ).onPress = OnCloseButtonClick;
		
		// With music off, every UIPlaySound under the parent is disabled, including those on
		// sibling buttons, so presses make no sound.
		if( !mMainController.MusicIsOn )
		{		
			UIPlaySound[] pSoundTextures = transform.parent.GetComponentsInChildren<UIPlaySound>();
			
			for(int i=0; i<pSoundTextures.Length; i++) 
				pSoundTextures[i].enabled = false;
		}
	}
	
	
	private void OnHomeButtonClick(GameObject pObj, bool pIsDown)
	{
		if(pIsDown == false)
		{
			// Once any exit path has run, mIsWork blocks the rest; nothing in this class resets
			// it.
			if(mIsWork)		return;
			switch (mWillEnterSceneId) {
				case GameSceneId.Race:
					TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Race_Locked_PopUp_Click_V");
					break;
				case GameSceneId.FeedIndoor:
					TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Kitchen_GoToRace_PopUp_Click_V");
					break;
				case GameSceneId.Dressup:
					TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("FirstTimeFlow_DU_Invite_GoToDU_V");
					// For Dressup, confirming sets UserSelectDUPopupV true, while the close and
					// back paths set it false and also set mFristSelectScene.
					GameData.SharedData.UserSelectDUPopupV = true;
					break;
				default:
					break;
			}
			mIsWork = true;
			StartCoroutine(mMainController.ShowOrHidePowerLessTip( false, true, targetParentObj ));
			// Disabling the collider stops further presses on this button from reaching the
			// handler.
			GetComponent<Collider>().enabled = false;
		}
	}
	
	
	private void OnCloseButtonClick(GameObject pObj, bool pIsDown)
	{
		if(pIsDown == false)
		{
			if(mIsWork)		return;
			switch (mWillEnterSceneId) {
				case GameSceneId.Race:
					TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Race_Locked_PopUp_Click_X");
					break;
				case GameSceneId.FeedIndoor:
					TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Kitchen_GoToRace_PopUp_Click_X");
					break;
				case GameSceneId.Dressup:
					TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("FirstTimeFlow_DU_Invite_Closed_X");
					GameData.SharedData.mFristSelectScene = true;
					GameData.SharedData.UserSelectDUPopupV = false;
					break;
				default:
					break;
			}
			mIsWork = true;
			StartCoroutine(mMainController.ShowOrHidePowerLessTip( false, false, targetParentObj ));
			GetComponent<Collider>().enabled = false;
		}
	}
	
	/// <summary>
	/// Follows the same steps as the close button, but needs no press event.
	/// </summary>
	public void ProgressBackEvent()
	{
		if(mIsWork)		
			return;
		switch (mWillEnterSceneId) {
		case GameSceneId.Race:
			TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Race_Locked_PopUp_Click_X");
			break;
		case GameSceneId.FeedIndoor:
			TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Kitchen_GoToRace_PopUp_Click_X");
			break;
		case GameSceneId.Dressup:
			TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("FirstTimeFlow_DU_Invite_Closed_X");
			GameData.SharedData.mFristSelectScene = true;
			GameData.SharedData.UserSelectDUPopupV = false;
			break;
		default:
			break;
		}
		mIsWork = true;
		StartCoroutine(mMainController.ShowOrHidePowerLessTip( false, false, targetParentObj ));
		GetComponent<Collider>().enabled = false;
	} 
	
	
	public void SetTargetDataBySceneId( GameSceneId pTargetId )
	{
		string pTargetPath = string.Empty;
		string pInforTxt = string.Empty;
		string pButtonTxt = string.Empty;
		
		// Both sizes start at 30; the tip text drops to 25 for FeedOutdoor and to 22 for Dressup
		// and Vote.
		int pFonzSize = 30;
		int pButtonFonzSize = 30;
		
		// The id is stored before the switch, so the handlers log against it even when the method
		// returns early below.
		mWillEnterSceneId = pTargetId;
		
		switch(pTargetId)
		{
		case GameSceneId.Hospital:
			pFonzSize = 30;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_sick";
			pInforTxt = Localization.Get("txt_powerless_hospital_tip");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			break;
			
		case GameSceneId.Shower:
			pFonzSize = 30;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_dirty";
			pInforTxt = Localization.Get ("txt_powerless_spa_tip");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			break;
			
		case GameSceneId.Race:
			pFonzSize = 30;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_tired";
			pInforTxt = Localization.Get ("txt_powerless_race_tip");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			// Race and FeedIndoor also log an open count here; their click counts are sent by the
			// handlers.
			TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Race_Locked_PopUp_Open");
			break;
			
		case GameSceneId.FeedIndoor:
			pFonzSize = 30;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_good";
			pInforTxt = Localization.Get ("txt_powerless_feed_tip");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("Kitchen_GoToRace_PopUp_Open");
			break;
			
		case GameSceneId.FeedOutdoor:
			pFonzSize = 25;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_good";
			pInforTxt = Localization.Get("txt_powerless_play_tip");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			break;

		case GameSceneId.Dressup:
			pFonzSize = 22;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_good";
			pInforTxt = Localization.Get ("txt_powerless_play_dress");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			break;
		case GameSceneId.Vote:
			pFonzSize = 22;
			pButtonFonzSize = 30;
			pTargetPath = "powerless/pony_powerless_good";
			pInforTxt = Localization.Get ("txt_vote_changedress");
			pButtonTxt = Localization.Get ("txt_powerless_button_ok");
			break;
		}
		// A scene id with no case leaves both strings empty, so the labels and texture keep their
		// previous contents.
		if(pTargetPath == string.Empty || pInforTxt == string.Empty) 	return;
		
		Texture2D pSelfTexture = Resources.Load(pTargetPath, typeof(Texture)) as Texture2D;
		
		// A resource that fails to load also leaves everything unchanged.
		if(pSelfTexture == null)	return;	
		
		targetTipTexture.mainTexture = pSelfTexture;
		// Resizes the widget to the loaded texture's own pixel size.
		targetTipTexture.MakePixelPerfect();
		
		targetTipLabel.fontSize = pFonzSize;
		targetTipLabel.text = pInforTxt;
		
		targetButtonLabel.fontSize = pButtonFonzSize;
		targetButtonLabel.text = pButtonTxt;
	}

}
