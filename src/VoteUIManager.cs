/*
 * Drives the voting scene's UI through stages started by public entry points: a judge speech
 * bubble on Start, the two-choice vote panel with percentages (OnEnterStageFinish), per-vote
 * feedback (selectFavorite), a countdown bubble (ShowWordAndWaitToAward), counting score tags
 * (RandomScore) and the award panel with a drag hint (OnEnterAwardStage). Child objects are found
 * by path in InitUI and cached in fields, so the other methods rely on Start having run. Each step
 * is an iTween tween followed by a wait of the same length; progress is reported through
 * ShowVoteUICallback, IsEffectFinish and onAwardDrag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VoteUIManager : MonoBehaviour {

	public delegate void DragAward(GameUIDragButton item);
	public delegate void VoidDelegate();

	public Transform mVotefavoritePanel;
	public Transform mAwardPanel;
	public Transform mShowWordPanel;
	public GameObject mVoteAllEffect;

	public VoidDelegate ShowVoteUICallback;

	/// <summary>
	/// Judge icon sprite names; InitUI, ShowNextWord and ShowWordAndWaitToAward each pick one at
	/// random.
	/// </summary>
	private string[] mNpcStype = {
		"jury1",
		"jury2",
		"jury3"
	};
	private string mNpcWord;
	private GameObject mNpcWordPanel;
	private TypewriterEffect mWordEffect;
	private bool isWordEffectFinish;

	public GameObject mVSIcon;
	public GameObject mVoteTitle;
	public GameObject mSureBut;

	public GameObject mSelectLeft;
	public GameObject mSelectRight;

	public GameObject mVoteProgress;
	public List<UISprite> mHeartProgressList;
	public GameObject mFinalBigHeart;
	public GameObject mDrageTips;

	public GameObject mSwitchToAwardBut;
	public List<GameObject> mScoreList;

	private GameMainController mMainController;

	private GameObject mAwardDesk;
	private GameObject mNpcContenetPanel;
	private GameObject mAwardIcon;

	private GameUIDragButton AwardButton;
	private UISprite mTimeCount;

	[HideInInspector]
	public GameObject getAwardGameObject;
	public DragAward onAwardDrag;
	/// <summary>
	/// A screen position set through GetAwardPonyPos, which showDragEffect overwrites with its
	/// world position as the drag hint target.
	/// </summary>
	private Vector3 getAwardPonyPos;

	/// <summary>
	/// Left choice's shown share; rightpercentage is derived as its complement, so the two labels
	/// sum to 100.
	/// </summary>
	private int leftpercentage;
	private UILabel leftLabel;
	private UILabel rightLabel;

	private GameObject leftBut;
	private GameObject rightBut;

	private Camera mUIcamera;

	private int rightpercentage{
		get{ return 100-leftpercentage;}
	}

	/// <summary>
	/// Set by the first drag event on the award icon to end the looping hint in showDragEffect.
	/// </summary>
	private bool mShouldStopDragEffect;
	public GameObject GetAwardEffect;

	// Use this for initialization
	void Start () {
		mMainController = GameMainController.SharedController;
		InitUI (); 	
		StartCoroutine (showNpcWord ());
	}

	private void InitUI(){
		// Paths are resolved once here; a missing child gives FindChild a null result and the
		// following access throws.
		mNpcWordPanel = mShowWordPanel.FindChild ("Anchor (Bottom)/NPCword").gameObject;
		mNpcWordPanel.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get ("txt_vote_select");
		mWordEffect = mNpcWordPanel.transform.FindChild ("Label").GetComponent<TypewriterEffect> ();
		mWordEffect.charsPerSecond = 15;
		// The typewriter starts disabled with its label hidden; showNpcWord enables both once the
		// bubble has slid in, so the text types only while visible.
		mWordEffect.enabled = false;

		int index = UnityEngine.Random.Range (0, mNpcStype.Length);
		mNpcWordPanel.transform.FindChild ("Npc_icon").GetComponent<UISprite> ().spriteName = mNpcStype [index];
		mWordEffect.gameObject.SetActive (false);
		mVotefavoritePanel.gameObject.SetActive (false);
		mAwardPanel.gameObject.SetActive (false);

		leftLabel = mSelectLeft.transform.FindChild ("percentage/Label").GetComponent<UILabel>();
		rightLabel = mSelectRight.transform.FindChild ("percentage/Label").GetComponent<UILabel>();

		leftBut = mSelectLeft.transform.FindChild ("icon").gameObject;
		rightBut = mSelectRight.transform.FindChild ("icon").gameObject;

		mAwardDesk = mAwardPanel.FindChild ("Anchor (BottomLeft)/Desk").gameObject;
		mNpcContenetPanel = mAwardPanel.FindChild ("Anchor (BottomRight)/Sprite").gameObject;
		mAwardIcon = mAwardPanel.FindChild ("Anchor (BottomLeft)/AwardIcon").gameObject;

		AwardButton = mAwardIcon.GetComponent<GameUIDragButton> ();
		// Press, drag start and drag end go straight to the drag button; drag updates pass through
		// AwardOnDragUpdate so this class can stop the hint and notify onAwardDrag.
		UIEventListener.Get (mAwardIcon).onPress += AwardButton.OnPressItem;
		UIEventListener.Get (mAwardIcon).onDragStart += AwardButton.OnDragItemStart;
		UIEventListener.Get (mAwardIcon).onDrag += AwardOnDragUpdate;
		UIEventListener.Get (mAwardIcon).onDragEnd += AwardButton.OnDragItemEnd;

		mTimeCount = transform.FindChild ("TimeCount").GetComponent<UISprite> ();
		mTimeCount.gameObject.SetActive (false);

		mSwitchToAwardBut.SetActive (false);
		foreach (GameObject go in mScoreList) {
			go.SetActive (false);
		}
		mDrageTips.SetActive (false);
		// The UI camera converts screen positions for the score tags and the drag hint target.
		mUIcamera = GameObject.FindGameObjectWithTag ("UI_Root").GetComponent<Camera> ();
		RandomPercentage ();
	}

	private void AwardOnDragUpdate(GameObject go,Vector2 delta)
	{
		// Set before the permission checks, so even a refused drag stops the hint.
		mShouldStopDragEffect = true;
		GameUIDragButton AwardButton = go.GetComponent<GameUIDragButton>();
		if(AwardButton.AllowDragItem == false)
			return;
		if(AwardButton.IsDragingItem == false)
			return;
		if (onAwardDrag != null) {
			onAwardDrag (AwardButton);
		}
		AwardButton.OnDragItemUpdate(go, delta);
	}

	IEnumerator showNpcWord(){

		// Polls every frame until the scene transition ends, so the bubble does not animate behind
		// it.
		while (!mMainController.SceneSwitchTransitionFinished) {
			yield return new WaitForEndOfFrame ();
		}
		iTween.MoveTo (mNpcWordPanel, iTween.Hash ("y", 0,  "time", 0.5f,  "islocal", true));
		yield return new WaitForSeconds (0.5f);
		mWordEffect.enabled = true;
		mWordEffect.gameObject.SetActive (true);
		if (GameMainController.SharedController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource (mNpcWordPanel, "9.04",	false);
		}
		// The only place the flag becomes true; IsEffectFinish reports it and
		// ShowWordAndWaitToAward clears it.
		mWordEffect.onFinished.Add(new EventDelegate(()=>{
			isWordEffectFinish = true;
		}));
	}

	/// <summary>
	/// Raises the bubble with the next-round text but does not reset the typewriter or the finished
	/// flag, and leaves the bubble up.
	/// </summary>
	IEnumerator ShowNextWord(){
		mShowWordPanel.gameObject.SetActive (true);
		int index = UnityEngine.Random.Range (0, mNpcStype.Length);
		mNpcWordPanel.transform.FindChild ("Npc_icon").GetComponent<UISprite> ().spriteName = mNpcStype [index];
		mNpcWordPanel.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get ("txt_vote_next");
		iTween.MoveTo (mNpcWordPanel, iTween.Hash ("y", 0, "time", 0.5f, "islocal", true));
		yield return new WaitForSeconds (0.5f);
		mWordEffect.gameObject.SetActive (true);
		mWordEffect.enabled = true;
	}

	public void StartshowNextWord(){
		StartCoroutine (ShowNextWord ());
	}

	public void OnEnterStageFinish(){
		StartCoroutine (showVoteUI());
	}

	public void OnEnterAwardStage(){
		StartCoroutine (showAwardPanel());
	}

	/// <summary>
	/// After 1.2 s the bubble drops to y -270 and the vote panel replaces it; title, VS icon and
	/// progress bar tween in together, then both choices slide in from x ±800 with percentages
	/// hidden and buttons enabled. The VS icon is hidden, the award button shown, and
	/// ShowVoteUICallback fires a frame later.
	/// </summary>
	private IEnumerator showVoteUI(){
		yield return new WaitForSeconds (1.2f);
		iTween.MoveTo (mNpcWordPanel, iTween.Hash ("y", -270,  "time", 0.5f,  "islocal", true));
		yield return new WaitForSeconds (0.5f);
		mShowWordPanel.gameObject.SetActive (false);
		mVotefavoritePanel.gameObject.SetActive (true);

		mSelectLeft.SetActive (false);
		mSelectRight.SetActive (false);
		mVSIcon.SetActive (true);

		//title from top
		iTween.MoveFrom (mVoteTitle, iTween.Hash ("y", 100,  "time", 0.5f,  "islocal", true));
		//vs icon scale to nothing
		iTween.ScaleFrom( mVSIcon, iTween.Hash("scale", Vector3.one * 6.0f, "time" , 0.5f));
		iTween.MoveFrom (mVoteProgress, iTween.Hash ("y", -270,  "time", 0.5f,  "islocal", true));

		yield return new WaitForSeconds (0.5f);

		setSelectStatus (mSelectLeft, false, true);
		setSelectStatus (mSelectRight, false, true);
		setButtonAvaiable (true);

		iTween.MoveFrom (mSelectLeft, iTween.Hash ("x", -800,  "time", 0.5f,  "islocal", true));
		iTween.MoveFrom (mSelectRight, iTween.Hash ("x", 800,  "time", 0.5f,  "islocal", true));

		yield return new WaitForSeconds (0.5f);
		mVSIcon.SetActive (false);
		mSwitchToAwardBut.SetActive (true);

		yield return new WaitForEndOfFrame ();
		if (ShowVoteUICallback != null) {
			ShowVoteUICallback ();
		}
	}

	/// <summary>
	/// The caller starts this coroutine. It resets the typewriter and finished flag, raises the
	/// bubble, then counts 3-2-1 at 0.7 s per digit before lowering and hiding the bubble, about
	/// 4.1 s in all (0.5 + 1 + 3 × 0.7 + 0.5).
	/// </summary>
	public IEnumerator ShowWordAndWaitToAward(){
		mShowWordPanel.gameObject.SetActive (true);
		int index = UnityEngine.Random.Range (0, mNpcStype.Length);
		mNpcWordPanel.transform.FindChild ("Npc_icon").GetComponent<UISprite> ().spriteName = mNpcStype [index];

		mNpcWordPanel.transform.FindChild ("Label").GetComponent<UILabel> ().text = Localization.Get ("txt_vote_waittoaward");
		if (GameMainController.SharedController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource (mNpcWordPanel, "9.05",	false);
		}
		mWordEffect.enabled = false;
		mWordEffect.gameObject.SetActive (false);
		isWordEffectFinish = false;
		mWordEffect.ResetToBeginning ();
		iTween.MoveTo (mNpcWordPanel, iTween.Hash ("y", 0, "time", 0.5f, "islocal", true));
		yield return new WaitForSeconds (0.5f);
		mWordEffect.gameObject.SetActive (true);
		mWordEffect.enabled = true;
		yield return new WaitForSeconds (1f);
		mTimeCount.gameObject.SetActive (true);

		if (mMainController.MusicIsOn) {
			this.PlaySceneAudio (new RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData ("3.15", false));
		}
		mTimeCount.spriteName = "race_time_3";
		// Each digit shrinks from five times its size in 0.5 s, then holds 0.2 s before the next.
		iTween.ScaleFrom (mTimeCount.gameObject, Vector3.one * 5, 0.5f);
		yield return new WaitForSeconds (0.7f);
		mTimeCount.spriteName = "race_time_2";
		iTween.ScaleFrom (mTimeCount.gameObject, Vector3.one * 5, 0.5f);
		yield return new WaitForSeconds (0.7f);
		mTimeCount.spriteName = "race_time_1";
		iTween.ScaleFrom (mTimeCount.gameObject, Vector3.one * 5, 0.5f);
		yield return new WaitForSeconds (0.7f);

		mTimeCount.gameObject.SetActive (false);
		iTween.MoveTo (mNpcWordPanel, iTween.Hash ("y", -270, "time", 0.5f, "islocal", true));
		yield return new WaitForSeconds (0.5f);
		mShowWordPanel.gameObject.SetActive (false);
	}

	private IEnumerator VotePanelDisAppear(){
		yield return null;
	}
		
	/// <summary>
	/// The desk rises from y -160 while the judge panel slides in from x 200; the award icon then
	/// pops in from triple size, and after 1.1 s the drag hint starts.
	/// </summary>
	private IEnumerator showAwardPanel(){
		mAwardPanel.gameObject.SetActive (true);
		mAwardIcon.SetActive (false);
		iTween.MoveFrom (mAwardDesk, iTween.Hash ("y", -160,  "time", 0.5f,  "islocal", true));
		iTween.MoveFrom (mNpcContenetPanel, iTween.Hash ("x", 200,  "time", 0.5f,  "islocal", true));
		yield return new WaitForSeconds (0.5f);
		mAwardIcon.SetActive (true);
		iTween.ScaleFrom (mAwardIcon, Vector3.one * 3f, 0.6f);
		yield return new WaitForSeconds (0.6f);

		StartCoroutine (showDragEffect ());
	}

	private IEnumerator showDragEffect(){
		// Converts the stored screen position in place and lifts it 0.5 world units, so
		// GetAwardPonyPos has to be set before this runs.
		getAwardPonyPos = mUIcamera.ScreenToWorldPoint (getAwardPonyPos) + Vector3.up * 0.5f;

		Vector3 frompos = mAwardIcon.transform.position;
		mDrageTips.transform.position = frompos;
		mDrageTips.SetActive (true);
		// Loops the hint from the icon to the target at speed 2 until a drag stops it.
		iTween.MoveTo (mDrageTips, iTween.Hash ("position", getAwardPonyPos,  "speed", 2,  "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));

		while (!mShouldStopDragEffect) {
			yield return new WaitForEndOfFrame ();
		}
		iTween.Stop (mDrageTips);
		mDrageTips.SetActive (false);
	}

	/// <summary>
	/// Selected shows the select marker popping in from triple size plus the percentage; unselected
	/// hides the marker and hides the percentage only at setup (isinit), so after a vote both
	/// shares show.
	/// </summary>
	private void setSelectStatus(GameObject select, bool isSlect, bool isinit = false){
		select.SetActive (true);
		GameObject votebut = select.transform.FindChild ("select").gameObject;
		GameObject vote = select.transform.FindChild ("percentage").gameObject;
		if (isSlect) {
			votebut.SetActive (true);
			iTween.ScaleFrom (votebut, iTween.Hash ("scale", Vector3.one * 3.0f,  "time", 0.5f));
			vote.SetActive(true);
		} else {
			votebut.SetActive (false);

			if (isinit) {
				vote.SetActive (false);
			} else {
				vote.SetActive (true);
			}
		}
	}

	/// <summary>
	/// select 0 is the left choice, any other value the right; both buttons stay disabled until
	/// setButtonAvaiable(true) is called.
	/// </summary>
	public void selectFavorite(int select, int totalselecttime){
		setButtonAvaiable (false);

		if (select == 0) {
			setSelectStatus (mSelectLeft, true, false);
			setSelectStatus (mSelectRight, false, false);
			// Picking the side with the larger or equal share plays one clip, the smaller side
			// another; with left 47 and right 53, choosing left takes the else branch.
			if (leftpercentage >= rightpercentage) {
				if (mMainController.MusicIsOn) {
					PlaySceneAudio (new RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData ("3.13", false));
				}
			} else {
				if (mMainController.MusicIsOn) {
					PlaySceneAudio (new RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData ("3.14", false));
				}
			}
		} else {
			setSelectStatus (mSelectRight, true, false);
			setSelectStatus (mSelectLeft, false, false);
			if (rightpercentage >= leftpercentage) {
				if (mMainController.MusicIsOn) {
					PlaySceneAudio (new RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData ("3.13", false));
				}
			} else {
				if (mMainController.MusicIsOn) {
					PlaySceneAudio (new RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData ("3.14", false));
				}
			}
		}
			
		// totalselecttime is 1-based: the third vote fills heart index 2, and counts beyond the
		// list fill nothing.
		if (mHeartProgressList.Count >= totalselecttime) {
			mHeartProgressList [totalselecttime - 1].spriteName = "heart2";
			GenerEffect (gameObject, mHeartProgressList [totalselecttime - 1].transform.position);
		}

		mSwitchToAwardBut.SetActive (false);
	}

	public void RandomPercentage(){
		// Integer Range excludes its upper bound, so the left share is 40 to 59 and the right 41
		// to 60.
		int leftpercentage = UnityEngine.Random.Range (40, 60);
		setPercentage (leftpercentage);
	}

	private void setPercentage(int leftper){
		leftpercentage = leftper;
		leftLabel.text = string.Format("{0}%", leftpercentage);
		rightLabel.text = string.Format("{0}%", rightpercentage);
	}

	public bool IsEffectFinish{
		get{ return isWordEffectFinish;}
	}

	public void setButtonAvaiable(bool avaiable){
		leftBut.GetComponent<BoxCollider> ().enabled = avaiable;
		rightBut.GetComponent<BoxCollider> ().enabled = avaiable;
	}

	/// <summary>
	/// The screen point becomes a world point at z 0 and is raised 450 local units; only the
	/// player's own tag is recoloured and reskinned, and indices past the list are ignored.
	/// </summary>
	public  void SetScorePos(int index, Vector3 pos, bool ismyPony = false, string name = "Tallenor"){
		if (index >= mScoreList.Count) {
			return;
		}
		mScoreList [index].SetActive (true);
		Vector3 newpos = mUIcamera.ScreenToWorldPoint (new Vector3 (pos.x, pos.y, 0.0f));
		mScoreList [index].transform.position = newpos;
		mScoreList [index].transform.localPosition += Vector3.up * 450;
		mScoreList [index].transform.FindChild ("name").GetComponent<UILabel> ().text = name;
		if (ismyPony) {
			mScoreList [index].transform.FindChild ("name").GetComponent<UILabel> ().color = new Color (161 / 255f, 255 / 255f, 188 / 255f);
			mScoreList [index].GetComponent<UISprite> ().spriteName = "map_heidi_xz";
		}
	}

	public IEnumerator RandomScore(int index){
		// Integer Range gives a maximum of 1000 to 1499. The chosen index counts to it over 5 s,
		// the others to it minus 0 to 499 over 4 s, so none ends above it, though a tie can occur.
		// The final wait lets a caller yielding on this see every count finish.
		int maxScore = UnityEngine.Random.Range (1000, 1500);
		for (int i = 0; i < mScoreList.Count; i++) {
			if (i == index) {
				ScoreAddSelf (i, maxScore, 5);
			} else {
				ScoreAddSelf (i, maxScore - UnityEngine.Random.Range (0, 500), 4);
			}
		}
		yield return new WaitForSeconds (5);
	}

	private void ScoreAddSelf(int index, int score, float time){
		if (index >= mScoreList.Count) {
			return;
		}
		// iTween calls the named method on this object on each update, so index 0 drives
		// setScoreLalbe1, 1 drives setScoreLalbe2 and 2 drives setScoreLalbe3.
		string func = string.Format ("setScoreLalbe{0}", index + 1);
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", score, "time", time, "OnUpdate", func));
	}

	private void setScoreLalbe1(int score){
		mScoreList [0].transform.FindChild ("Score").GetComponent<UILabel> ().text = score.ToString ();
	}

	private void setScoreLalbe2(int score){
		mScoreList [1].transform.FindChild ("Score").GetComponent<UILabel> ().text = score.ToString ();
	}

	private void setScoreLalbe3(int score){
		mScoreList [2].transform.FindChild ("Score").GetComponent<UILabel> ().text = score.ToString ();
	}

	public void AwardDisapperar(){
		mAwardIcon.gameObject.SetActive (false);
	}

	public IEnumerator  showBigHeartAnim(){
		// Pulses the heart toward 1.5 scale and back at speed 2, stopped after 3 s.
		iTween.ScaleTo (mFinalBigHeart, iTween.Hash ("scale", Vector3.one * 1.5f,  "speed", 2,  "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (3f);
		iTween.Stop (mFinalBigHeart);
	}

	public void GenerEffect(GameObject parent, Vector3 pos){
		// Attaches the vote effect under parent via AddChild, moves it to pos and plays its
		// particle system; selectFavorite uses this on each filled heart.
		GameObject effect = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild (parent,mVoteAllEffect);
		effect.transform.position = pos;
		ParticleSystem ps = effect.GetComponent<ParticleSystem> ();
		ps.Play ();
	}

	public Vector3 GetAwardPonyPos{set{getAwardPonyPos = value;}}

	protected void PlaySceneAudio(RenreRia.GlobalCommon.TallenorRoleIdleAnimAudioData pAudioData)
	{
		if (pAudioData == null)
		{
			return;
		}
		GameGlobalDefs.PlayAudioSource (this.gameObject, pAudioData.AudioResourceName, pAudioData.AudioIsLoop);
	}

	public void ShowGetGiftEffect(){
		GameObject g = transform.FindChild ("Anchor(bottom)").gameObject;
		RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild (g, GetAwardEffect);
	}

	public void HideScore(){
		foreach (GameObject go in mScoreList) {
			go.SetActive (false);
		}
	}
}
