/*
 * End-of-vote popup with close, home and dress buttons. Start wires the buttons, disables every
 * UIPlaySound under the parent when music is off, records an open event and scales the popup in
 * from zero; initText picks the win or lose text. Any exit runs HideTip once, which shrinks and
 * hides the popup, passes the chosen scene id to BtnClickCallback and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class VoteOverTipController : MonoBehaviour {

	private GameMainController mMainController;
	public enum WordType{
		win,
		lose
	}

	public delegate void BtnClick(GameSceneId id);
	public BtnClick BtnClickCallback;

	public GameObject targetParentObj;

	public GameObject mCloseBut;
	public GameObject mHomeBut;
	public GameObject mDressBut;
	public UILabel mWordLable;

	/// <summary>
	/// Shared guard for every exit: the first one sets it, so later presses are ignored while the
	/// hide animation runs and the callback fires once.
	/// </summary>
	private bool mIsWork = false;
    private string Flurry_OpenPop = "Cotnest_EndScenePopUp_Open";
    private string Flurry_ClickX = "Cotnest_EndScenePopUp_Click_X";
    private string FLurry_ClickHome = "Cotnest_EndScenePopUp_Click_Home";
    private string Flurry_ClickRestart = "Cotnest_EndScenePopUp_Click_Restart";

	// Use this for initialization
	void Start () {

		if (GameMainController.SharedController != null) {
			mMainController = GameMainController.SharedController;
		}
		InitUI ();
		if (!mMainController.MusicIsOn) {

			UIPlaySound[] mSounds =  this.transform.parent.GetComponentsInChildren<UIPlaySound> ();
			foreach (UIPlaySound go in mSounds) {
				go.enabled = false;
			}
		}
            TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(Flurry_OpenPop);
            StartCoroutine (showAppearAnim ());
	}

	private void InitUI(){
		// onPress reports both press and release; each handler acts only on release.
		UIEventListener.Get (mCloseBut).onPress = OnCloseButtonClick;
		UIEventListener.Get (mHomeBut).onPress = OnHomeButtonClick;
		UIEventListener.Get (mDressBut).onPress = OnDressButtonClick;
	}

	public void initText(WordType type){
		switch (type) {
		case WordType.win:
			mWordLable.text = Localization.Get ("txt_vote_overword");
			if (GameMainController.SharedController.MusicIsOn) {
				GameGlobalDefs.PlayAudioSource (this.gameObject, "9.06",	false);
			}
			break;
		case WordType.lose:
			mWordLable.text = Localization.Get ("txt_vote_overlose");
			break;
		}
	}

	/// <summary>
	/// Leaves for the map like the home button but records no event.
	/// </summary>
	public void OnBackEvent(){
		if(mIsWork){
			return;
		}
		mIsWork = true;
		StartCoroutine (HideTip(GameSceneId.Map, targetParentObj));
	}

	private void OnHomeButtonClick(GameObject pObj, bool pIsDown)
	{
		if( pIsDown == false )
		{
			if(mIsWork){
				return;
			}
			mIsWork = true;
            TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(FLurry_ClickHome);
            StartCoroutine (HideTip(GameSceneId.Map, targetParentObj));
		}
	}

	private void OnCloseButtonClick(GameObject pObj, bool pIsDown) {
		if( pIsDown == false )
		{
			if(mIsWork){
				return;
			}
			mIsWork = true;
            TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(Flurry_ClickX);
            StartCoroutine (HideTip(GameSceneId.Map, targetParentObj));
		}
	}

	private void OnDressButtonClick(GameObject pObj, bool pIsDown) {
		if( pIsDown == false )
		{
			if(mIsWork){
				return;
			}
			mIsWork = true;
			// Sets haveShowEnterDressTip on the vote flow singleton before switching to dress-up.
			GameVoteFlowController.Instacne.haveShowEnterDressTip = true;
            TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(Flurry_ClickRestart);
            StartCoroutine (HideTip (GameSceneId.Dressup, targetParentObj));
		}
	}

	/// <summary>
	/// The wait matches the 0.5 s ScaleTo, so the popup hides only once shrunk to a tenth of its
	/// size; the callback runs before the deferred destroy.
	/// </summary>
	public IEnumerator HideTip(GameSceneId mSceneId, GameObject pTargetObj=null){

		iTween.ScaleTo(pTargetObj, iTween.Hash("scale", Vector3.one * 0.1f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds (0.5f);
		pTargetObj.SetActive (false);
		if (BtnClickCallback != null) {
			BtnClickCallback (mSceneId);
		}

		Destroy (gameObject,0.01f);
	}

	private IEnumerator showAppearAnim(){
		// Scale is zeroed first and the tween starts a frame later, so the popup grows from
		// nothing to full size over 0.5 s.
		targetParentObj.transform.localScale = Vector3.zero;
		yield return new WaitForEndOfFrame ();
		iTween.ScaleTo(targetParentObj, iTween.Hash("scale", Vector3.one, "time", 0.5f));
	}
}
