/*
 * Runs a five-round pony voting contest followed by an award ceremony. Init and the Init*
 * overrides build the stage: four AI dolls, the environment prefab, the camera rig and the UI
 * hooks. PlayStart then starts a loop in which ShowPonysEnterStage brings a pair on stage, a tap
 * or button vote runs ButClick and showAnimAndLeveStage, and LevelStage either sends the next pair
 * in or, once selectTotalTime reaches TotalTime, hands over to switchToAward. switchToAward picks
 * a winner among the two current AIs and the player, and the ending comes through addVoteOverTip.
 * The coroutines share the pair lists, selectTotalTime and the mIsCanTap gate, and CleanContent
 * undoes what InitContent set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using UnityEngine;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;

//
// 场景管理器
//
public class GameVoteSceneManager : GameSceneManagerBase {

    /// <summary>
    /// Number of votes before the award stage: showAnimAndLeveStage and LevelStage test
    /// selectTotalTime &gt;= 5, and ShowPonysEnterStage stops re-dressing the off-stage pair once
    /// selectTotalTime reaches 4.
    /// </summary>
    private const int TotalTime = 5;

    private GamePluginManager mPluginManager;
    private GameData mData;
    private TallenorDressController mDressController;

    /// <summary>
    /// Idle player taken from the player character; the scene keeps it disabled while it plays its
    /// own clips and turns it back on in CleanContent.
    /// </summary>
    private TallenorRoleIdleAnimationPlayer mCharacterIdleAnimPlayer;
    private CapsuleCollider mCapsuleCollider;
    /// <summary>
    /// Radius the player's capsule had before InitContent set it to 0.5, put back in CleanContent.
    /// </summary>
    private float mCapsuleColliderRadius;

    //当前使用的地图相关设施
    private GameObject mEnvironment;
    /// <summary>
    /// Resources path loaded in InitBackground and placed at environmentPos.
    /// </summary>
    private string mEnvironmentPrefab = "Vote_Environment";
    private Vector3 environmentPos = new Vector3(0, 0.26f, -0.26f);
    private GameObject mVoteSelect;

    public GameObject mDollPrefab;

    /// <summary>
    /// The pair now on stage: index 0 is the left slot (ButClick 0) and index 1 the right slot,
    /// parallel to mAiRoleGameobjects, which holds their root objects.
    /// </summary>
    private List<GameAnimPlayerController> mAnimControls;
    private List<GameObject> mAiRoleGameobjects;

    /// <summary>
    /// All four AI dolls in creation order; changeGroud takes pairs out of these by index.
    /// </summary>
    private List<GameAnimPlayerController> mAllAnimControls;
    private List<GameObject> mAllAiRoleGameobjects;

    /// <summary>
    /// The pair that was on stage before the last changeGroud; ShowPonysEnterStage re-dresses or
    /// hides it while it is off screen.
    /// </summary>
    private List<GameAnimPlayerController> mNotShowAnimControls;
    private List<GameObject> mNotShowAiRoleGameobjects;

    private VoteUIManager mUIManager;
    /// <summary>
    /// Votes cast so far, starting at 0; it picks the next pair and decides when the award stage
    /// begins. The switch-to-award button sets it straight to TotalTime.
    /// </summary>
    private int selectTotalTime;

    private GameObject mAwardPony;
    private TallenorRoleIdleAnimationPlayer mAwardPonyAnim;

    private GameObject mCameraMoveParentObject;
    private GameObject mCameraMovePathObject;
    private GameObject mCameraMoveFocusObject;

    /// <summary>
    /// When the base sets a main controller, the player's idle player is fetched and disabled so it
    /// does not override the vote animations.
    /// </summary>
    public override ITallenorSceneManagerController MainController {
        set {
            base.MainController = value;
            if (mGameMainController != null) {
                mCharacterIdleAnimPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                if (mCharacterIdleAnimPlayer != null) {
                    mCharacterIdleAnimPlayer.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// The lists made here must exist before InitContent, because CreateAiPlayers and
    /// CharacterRandomDress fill and read them.
    /// </summary>
    protected override void Init() {
        base.Init();

        // Clears the one-shot flag from the flow controller, so it is seen only once per entry
        // into this scene.
        if (GameVoteFlowController.Instacne.haveEnterDressToEnterVote) {
            GameVoteFlowController.Instacne.haveEnterDressToEnterVote = false;
        }

        mPluginManager = GamePluginManager.ShareManager;
        mData = GameData.SharedData;
        mDressController = TallenorDressController.SharedController;
        mAiRoleGameobjects = new List<GameObject>();
        mAnimControls = new List<GameAnimPlayerController>();
        mAllAiRoleGameobjects = new List<GameObject>();
        mAllAnimControls = new List<GameAnimPlayerController>();
        mNotShowAnimControls = new List<GameAnimPlayerController>();
        mNotShowAiRoleGameobjects = new List<GameObject>();
        // Filled in InitContent from the player's current style items and passed by ref to every
        // random dress call.
        rejectitemdata = new Dictionary<string, TallenorDressStyleCategoryItemData>();
    }

    protected override void InitSceneElementTypes() {
        base.InitSceneElementTypes();
        // Adds UI, content and background to the element types the base class treats as owned by
        // this scene.
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
    }

    protected override void InitContent() {
        base.InitContent();

        // The player's position is recorded, then the player is moved 10 units down out of view;
        // CleanContent restores mRolePosRecord, and switchToAward later puts the player at
        // mAwardEnterPos.
        if (mCharacterTrans != null) {
            mCharacterTrans.localEulerAngles = new Vector3(5, 15, 0);
            mRolePosRecord = mCharacterTrans.localPosition;
            mCharacterTrans.localPosition -= (Vector3.up * 10);
        }

        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);

        // The shared dress controller still targets the player here; CharacterRandomDress
        // retargets it to each AI and points it back at the player when it ends.
        mDressController.UpdateStyleItems(true, true, true);
        mDressController.StopCharacterIdleAnimation(false);

        mCharacterIdleAnimPlayer.UpdateAnimationDatas(mData.CharacterVoteAnimPlayerData, true, true);

        mCharacterIdleAnimPlayer.enabled = false;

        if (mCharacterRootTrans != null) {
            mCharacterRootTrans.transform.position = new Vector3(0, 0, 0);
            mCharacterRootTrans.transform.localScale = Vector3.one * 0.35f;
        }

        if (mMainCamera != null) {
            // Camera rotation saved so CleanContent can restore it after the iTween moves and the
            // camera-path following in PlayUpdate.
            mMainCameraRotation = mMainCamera.transform.rotation;
        }

        mCapsuleCollider = mCharacterRootTrans.GetComponent<CapsuleCollider>();

        if(mCapsuleCollider != null){
            mCapsuleColliderRadius = mCapsuleCollider.radius;
            // The original radius is stored first so both restore steps in CleanContent return the
            // collider to its pre-scene size.
            mCapsuleCollider.radius = 0.5f;
        }

        //on Content Inited
        CreateAiPlayers(4);

        // Copies the player's current style items into rejectitemdata entry by entry; Add throws
        // on a duplicate key, so the dictionary must be empty here, as Init leaves it.
        foreach (var key in mDressController.CurrStyleItemDatas.Keys) {
            rejectitemdata.Add(key, mDressController.CurrStyleItemDatas[key]);
        }
    }

    protected override void CleanContent() {
        //on Content Cleaning
        if (mAllAnimControls != null) {
            foreach (var control in mAllAnimControls) {
                if(TallenorDressController.SharedController != null) {
                    TallenorDressController.SharedController.CleanDressCharacter(control.gameObject.transform);
                }
            }
            mAllAnimControls = null;
            mAnimControls = null;
            mNotShowAnimControls = null;
        }

        if (mAllAiRoleGameobjects != null) {
            for(int i = 0; i < mAllAiRoleGameobjects.Count; i++) {
                GameObject.Destroy(mAllAiRoleGameobjects[i]);
            }
            // Clearing and nulling the lists here means Init must run again before content can be
            // rebuilt.
            mAllAiRoleGameobjects.Clear();
            mAllAiRoleGameobjects = null;
            mAiRoleGameobjects.Clear();
            mAiRoleGameobjects = null;
        }

        if(mMainCamera != null ) {
            mMainCamera.transform.rotation = mMainCameraRotation;
        }

        if(mCapsuleCollider != null){
            mCapsuleCollider.radius = mCapsuleColliderRadius;
        }

        if(particleeffect != null) {
            GameObject.Destroy(particleeffect);
        }

        if(mVoteSelect != null) {
            GameObject.Destroy(mVoteSelect);
        }

        if(award != null) {
            GameObject.Destroy(award);
        }

        if (mCharacterIdleAnimPlayer != null) {
            mCharacterIdleAnimPlayer.enabled = true;
        }

        //clean mCurrSceneData
        if (mCharacterTrans != null) {
            // Stops any iTween still moving the player before its position is put back to the
            // recorded value.
            iTween.Stop(mCharacterTrans.gameObject);
            mCharacterTrans.localPosition = mRolePosRecord;
        }

        if (mCharacterRootTrans != null) {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        if(mCapsuleCollider != null){
            mCapsuleCollider.radius = mCapsuleColliderRadius;
        }

        rejectitemdata = null;
        base.CleanContent();
    }

    protected override void InitBackground() {
        base.InitBackground();
        // The camera rig objects are found by name after the environment is instantiated;
        // PlayCameraEffect animates the parent, and PlayUpdate follows the path and target
        // objects.
        mEnvironment = Instantiate(Resources.Load(mEnvironmentPrefab)) as GameObject;
        mEnvironment.transform.position = environmentPos;
        mCameraMoveParentObject = GameObject.Find("vote@camera");
        mCameraMovePathObject = GameObject.Find("Camera001");
        mCameraMoveFocusObject = GameObject.Find("Camera001.Target");
    }

    protected override void CleanBackground() {
        if (mEnvironment != null) {
            Destroy(mEnvironment);
            mEnvironment = null;
        }
        base.CleanBackground();
    }

    protected override void InitUI() {
        base.InitUI();
        // Every sprite button under the UI root is routed to the base click and press handlers,
        // which end up in ProcessButtonClick.
        var childbuttons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var child in childbuttons) {
            child.onWidgetClicked += OnSpriteButtonClicked;
            child.onWidgetPressed += OnSpriteButtonPressed;
        }

        mUIManager = mUiRootTrans.GetComponent<VoteUIManager>();
        // Voting taps are only accepted after the vote UI reports it is shown; ButClick and the
        // switch-to-award button set mIsCanTap back to false.
        mUIManager.ShowVoteUICallback += ()=>{
            mIsCanTap = true;
        };
    }

    protected override void InitSceneGestureTypes() {
        base.InitSceneGestureTypes();
        mValidGestureTypes |= TallenorGestureType.Tap;
    }

    /// <summary>
    /// Left and right buttons vote for slots 0 and 1; any button not handled here falls through to
    /// the base class.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton) {
        var result = true;
        switch (pButton.ButtonId) {
            case GameButtonId.Vote_left: ButClick(0); break;
            case GameButtonId.Vote_right: ButClick(1); break;
            case GameButtonId.Vote_SwitchToAward:
                // Jumping straight to TotalTime makes LevelStage take its award branch instead of
                // bringing in another pair.
                selectTotalTime = TotalTime;
                mIsCanTap = false;
                mUIManager.mSwitchToAwardBut.SetActive(false);
                StartCoroutine(LevelStage());
                break;
            default: result = false; break;
        }

        if (!result) {
            result = base.ProcessButtonClick(pButton);
        }

        return result;
    }

    /// <summary>
    /// Award cup created in showGetAward and destroyed in CleanContent.
    /// </summary>
    private GameObject award;

    /// <summary>
    /// End-of-contest tip; while it exists, ProcessBackEvent passes the back key to it.
    /// </summary>
    private GameObject voteOverTip;

    /// <summary>
    /// The player's local position before InitContent lowered it, restored in CleanContent.
    /// </summary>
    private Vector3 mRolePosRecord;
    private Quaternion mMainCameraRotation;
    /// <summary>
    /// Gate for votes: ButClick and ProcessSceneTapAfterBase ignore input while it is false.
    /// </summary>
    private bool mIsCanTap;

    /// <summary>
    /// Event names sent to the analytics counter in ButClick, switchToAward and addVoteOverTip.
    /// </summary>
    private string Flurry_whenvote = "Contest_Voting";
    private string Flurry_getscore = "Contest_Score";
    private string Flurry_completed = "Contest_completed";

    /// <summary>
    /// Clears the gate first so a second tap cannot vote twice in one round, then counts the vote
    /// and reports it, e.g. the third vote sends Vote=3, before the reaction coroutine starts.
    /// </summary>
    private void ButClick(int index) {
        if (!mIsCanTap) {
            return;
        }

        mIsCanTap = false;

        selectTotalTime++;

        mUIManager.selectFavorite(index,selectTotalTime);

        Dictionary<string, object> flurryParameters = new Dictionary<string, object>();
        flurryParameters.Add("Vote",selectTotalTime);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_whenvote, flurryParameters);

        StartCoroutine(showAnimAndLeveStage(index));
    }


    #region player动画

    /// <summary>
    /// Runs after the scene is built: the four AIs get random dress one at a time, with no smooth
    /// frame waits.
    /// </summary>
    protected override void ProcessWhenSceneInited() {
        base.ProcessWhenSceneInited();
        //每个角色随机装备
        StartCoroutine(CharacterRandomDress(mAllAnimControls));
    }

    /// <summary>
    /// Builds a root, a rotating parent and a doll for each AI. Dolls alternate between
    /// mLevelStagePos[0] and [1] and are named by i % 2, so with four AIs, dolls 0 and 2 are both
    /// AI_Character_0 and dolls 1 and 3 are both AI_Character_1. Tap picking uses these names to
    /// map a doll to its slot.
    /// </summary>
    private void CreateAiPlayers(int pAiNum) {
        for (var i = 0; i < pAiNum; i++) {
            GameObject playerRoot = new GameObject("AI_Pony_Root_" + i);
            mAllAiRoleGameobjects.Add(playerRoot);

            int k = i % 2;
            var tempStagePos = mData.mLevelStagePos[k];
            playerRoot.transform.position = tempStagePos;
            playerRoot.transform.eulerAngles = Vector3.zero;

            GameObject rotateParent = new GameObject("AI_RotateParent_" + i);
            rotateParent.transform.parent = playerRoot.transform;
            rotateParent.transform.localScale = Vector3.one * 0.35f;
            rotateParent.transform.localPosition = new Vector3(0, 0.25f, 0);
            rotateParent.transform.localEulerAngles = Vector3.zero;
            rotateParent.tag = "AIPlayerRoot";
            var rigidbody = rotateParent.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;

            GameObject dollChild = Instantiate(mDollPrefab) as GameObject;

            dollChild.name = "AI_Character_" + (k);
            dollChild.tag = "AIPlayer";
            dollChild.transform.parent = rotateParent.transform;
            dollChild.transform.localScale = Vector3.one;
            dollChild.transform.localPosition = new Vector3(0, -0.7f, 0);
            dollChild.transform.localEulerAngles = Vector3.zero;
            var doll_collider = dollChild.AddComponent<CapsuleCollider>();
            doll_collider.center = new Vector3(0, 0.8f, 0);
            doll_collider.isTrigger = true;
            doll_collider.radius = 0.65f;
            doll_collider.height = 1.6f;
            var doll_rigidbody = dollChild.AddComponent<Rigidbody>();
            doll_rigidbody.useGravity = false;
            mAllAnimControls.Add(dollChild.AddComponent<GameAnimPlayerController>());
            // Indexing mAllAnimControls by i assumes the list was empty before this call, so that
            // index i is the doll just added.
            mAllAnimControls[i].InitAnimationCompoment(dollChild.transform);
            // Only direct children of the doll are checked; any whose name contains "wing" is
            // hidden.
            foreach (Transform child in dollChild.transform) {
                if (child.name.Contains("wing")) {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Chooses which pair is on stage from the vote count: even counts use dolls 0 and 1, odd
    /// counts use 2 and 3. The first call fills the empty lists; later calls first move the
    /// outgoing pair into mNotShowAnimControls. Example: curindex 3 gives k 1, so dolls 2 and 3
    /// come on stage and dolls 0 and 1 become the not-shown pair.
    /// </summary>
    private void changeGroud(int curindex) {
        int k = curindex % 2;
        
        if (mAnimControls.Count < 2) {
            mAnimControls.Add(mAllAnimControls[k * 2]);
            mAnimControls.Add(mAllAnimControls[k * 2 + 1]);

            mAiRoleGameobjects.Add(mAllAiRoleGameobjects[k * 2]);
            mAiRoleGameobjects.Add(mAllAiRoleGameobjects[k * 2 + 1]);
        }
        else {
            if (mNotShowAnimControls.Count < 2) {
                mNotShowAnimControls.Add(mAnimControls[0]);
                mNotShowAnimControls.Add(mAnimControls[1]);
            }
            else {
                mNotShowAnimControls[0] = mAnimControls[0];
                mNotShowAnimControls[1] = mAnimControls[1];
            }
            mAnimControls[0] = mAllAnimControls[k * 2];
            mAnimControls[1] = mAllAnimControls[k * 2 + 1];

            mAiRoleGameobjects[0] = mAllAiRoleGameobjects[k * 2];
            mAiRoleGameobjects[1] = mAllAiRoleGameobjects[k * 2 + 1];
        }
    }

    /// <summary>
    /// For each character, the shared dress controller is pointed at it, random items are prepared
    /// and waited on until ready, and they are applied before the idle clip starts. With smooth
    /// set, extra frame waits spread the work across frames. An empty list does only the final
    /// retarget to the player.
    /// </summary>
    private IEnumerator CharacterRandomDress(List<GameAnimPlayerController> randomCharacter,bool smooth = false) {
        for(int i = 0;i < randomCharacter.Count; i++) {
            mDressController.SetDressCharacter(randomCharacter[i].gameObject.transform, mData.CharacterRootBoneName);
            if(smooth) {
                yield return new WaitForEndOfFrame();
            }

            mDressController.PrepareRandomStyleItems(true, ref rejectitemdata, true);
            if(smooth) {
                yield return new WaitForEndOfFrame();
            }

            // Items may still be loading; applying them before AllWillAddedStyleItemsIsReady is
            // true would skip the pending items.
            while (!mDressController.AllWillAddedStyleItemsIsReady) {
                yield return new WaitForEndOfFrame();
            }
            mDressController.UpdateStyleItems(false, false, true);
            if(smooth) {
                yield return new WaitForEndOfFrame();
            }

            randomCharacter[i].PlayCharacterAnim(GameCharacterAnimType.Common_Idle, WrapMode.Loop, 1.0f);
            yield return new WaitForEndOfFrame();
        }

        // Points the shared controller back at the player, so later dress calls do not keep acting
        // on the last AI dressed.
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
    }

    #endregion


    #region 进场动画
    /// <summary>
    /// The enter coroutine starts before base.PlayStart; contest music is then played looped.
    /// </summary>
    protected override void PlayStart() {
        StartCoroutine(ShowPonysEnterStage());

        base.PlayStart();

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Contest), true);
    }
    
    /// <summary>
    /// Puts the chosen pair at the entry points facing the world origin and waits for the UI
    /// effect. Both walk to mStagePos over 2 seconds, then turn outward (slot 0 toward -x, slot 1
    /// toward +x) with vote idles on, and the camera moves to z 1.46. The pair that just left is
    /// re-dressed off screen, or hidden from the fourth vote on.
    /// </summary>
    private IEnumerator ShowPonysEnterStage() {
        //切换组合ponys
        changeGroud(selectTotalTime);

        mAiRoleGameobjects[0].transform.position = mData.mEnterScectInitPos[0];
        //face to camera
        setObjectLookAtTarget(mAnimControls[0].gameObject, Vector3.zero, true, false);

        mAiRoleGameobjects[1].transform.position = mData.mEnterScectInitPos[1];
        //face to camera
        setObjectLookAtTarget(mAnimControls[1].gameObject, Vector3.zero, true, false);
        // Holds the walk-in until the UI effect is finished.
        while (!mUIManager.IsEffectFinish) {
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < mAiRoleGameobjects.Count; i++) {
            var targetpos = mData.mStagePos[i];

            iTween.MoveTo(mAiRoleGameobjects[i], iTween.Hash("position", targetpos, "time", 2.0f, "easeType", iTween.EaseType.linear));

            mAnimControls[i].PlayCharacterAnim(GameCharacterAnimType.Run_Walk, WrapMode.Loop, 1.1f);
            //face to  pTargetPosition
            setObjectLookAtTarget(mAnimControls[i].gameObject, targetpos, true);
        }

        // Matches the 2-second MoveTo above so the turn happens on arrival.
        yield return new WaitForSeconds(2.0f);

        //face to Bei Xuanzhong De Oppent
        for (int i = 0; i < mAiRoleGameobjects.Count; i++) {

            var temp = mAnimControls[i].gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>();
            mAnimControls[i].gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>().enabled = true;
            temp.UpdateAnimationDatas(mData.CharacterVoteAnimPlayerData, true, true);
            //face to  pTargetPosition
            setObjectLookAtTarget(mAnimControls[i].gameObject, mAnimControls[i].gameObject.transform.position + new Vector3(i == 0 ? -1 : 1, 0, 1));
        }
        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("z", 1.46f, "time", 0.3f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.3f);
        //去掉原有装扮
        if(selectTotalTime < TotalTime - 1) {
            yield return StartCoroutine(CharacterRandomDress(mNotShowAnimControls ,true));
        }
        else {
            foreach (var control in mNotShowAnimControls) {
                control.gameObject.SetActive(false);
            }
        }

        // Tells the UI the pair is in place; the UI is then expected to show the vote panel, which
        // re-enables taps through ShowVoteUICallback.
        mUIManager.OnEnterStageFinish();
    }

    /// <summary>
    /// Turns go toward pTargetPosition, or away from it when Direction is false. pKeepY flattens
    /// the vector, so only yaw changes. Example: go at (1, 0.3, 2) and target (0, 0, 0) give (-1,
    /// 0, -2) before normalizing. Vectors under 0.001 squared length leave the rotation unchanged,
    /// since LookRotation needs a nonzero direction.
    /// </summary>
    protected void setObjectLookAtTarget(GameObject go, Vector3 pTargetPosition, bool Direction = true, bool withAnimation = true, bool pKeepY = true) {
        Vector3 forwardvector = pTargetPosition - go.transform.position;
        if (pKeepY) {
            forwardvector.y = 0;
        }
        if (forwardvector.sqrMagnitude < 0.001) {
            return;
        }

        forwardvector.Normalize();

        if (!Direction) {
            forwardvector = -forwardvector;
        }

        var rotation = Quaternion.LookRotation(forwardvector);

        if (withAnimation) {
            // Animated turns are done by iTween at 90 degrees per second, so the call returns
            // before the turn finishes.
            iTween.RotateTo(go, iTween.Hash("rotation", rotation.eulerAngles, "speed", 90f));
        }
        else {
            go.transform.rotation = rotation;
        }
    }

    #endregion

    #region 差异化展示
    
    /// <summary>
    /// On the last vote the big heart effect and a sound play first. The loser's idle player is
    /// stopped and disabled so its lose clip is not overridden, and the winner's happy clip is
    /// waited on before the pair leaves.
    /// </summary>
    IEnumerator showAnimAndLeveStage(int index) {
        //all ponys heart effect
        if (selectTotalTime >= TotalTime) {
            StartCoroutine(mUIManager.showBigHeartAnim());
            if (mMainController.MusicIsOn) {
                PlaySceneAudio(new TallenorRoleIdleAnimAudioData("1.07", false));
            }
        }

        var selectTemp = mAnimControls[index == 0 ? 0 : 1].gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>();
        var unSelectTemp = mAnimControls[index == 0 ? 1 : 0];

        var unselectIdle = unSelectTemp.gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>();
        unselectIdle.StopAnimation();
        unselectIdle.enabled = false;
        unSelectTemp.PlayCharacterOneAnim(mData.animCharacterVoteLose.AnimName, WrapMode.Once);
        yield return StartCoroutine(PlayInteractionAnimationOnce(selectTemp, mData.animCharacterVoteHappy, 1.0f));

        StartCoroutine(LevelStage());
    }
    #endregion

    #region 离场动画

    /// <summary>
    /// Hides the vote panel, stops the idles and walks both on-stage AIs toward mLevelStagePos over
    /// 4 seconds. After the last vote it waits 2 seconds, stops them part way and starts the award.
    /// Otherwise the next pair is brought in at once, and since changeGroud swaps the lists, the
    /// leaving pair keeps walking off while the new pair comes in.
    /// </summary>
    IEnumerator LevelStage() {
        mUIManager.mVotefavoritePanel.gameObject.SetActive(false);

        //stop idle animation
        for (int i = 0; i < mAiRoleGameobjects.Count; i++) {
            var temp = mAnimControls[i].gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>();
            temp.StopAnimation();
            temp.enabled = false;
        }

        for (int i = 0; i < mAiRoleGameobjects.Count; i++) {
            var targetpos = mData.mLevelStagePos[i];

            iTween.MoveTo(mAiRoleGameobjects[i], iTween.Hash("position", targetpos, "time", 4.0f, "easeType", iTween.EaseType.linear));

            mAnimControls[i].PlayCharacterAnim(GameCharacterAnimType.Run_Walk, WrapMode.Loop, 1.3f);
            //face to  pTargetPosition
            setObjectLookAtTarget(mAnimControls[i].gameObject, targetpos);
        }

        if (selectTotalTime >= TotalTime) {
            yield return new WaitForSeconds(2.0f);

            for(int i = 0; i < mAiRoleGameobjects.Count; i++) {
                iTween.Stop(mAiRoleGameobjects[i]);
            }
            StartCoroutine(switchToAward());
        }
        else {
            StartCoroutine(ShowPonysEnterStage());
            mUIManager.RandomPercentage();
        }
    }

    /// <summary>
    /// Puts the last pair back at the entry points and waits for the UI text. It then re-dresses
    /// them, walks the player to award position 1 and the AIs to the remaining positions, and
    /// chooses a winner. After the score count and reaction clips, a loss shows the lose tip, while
    /// a player win walks the player to the camera and turns on award dragging.
    /// </summary>
    IEnumerator switchToAward() {
        mAiRoleGameobjects[0].transform.position = mData.mEnterScectInitPos[0];
        mAnimControls[0].transform.rotation = Quaternion.identity;

        mAiRoleGameobjects[1].transform.position = mData.mEnterScectInitPos[1];
        mAnimControls[1].transform.rotation = Quaternion.identity;

        yield return mUIManager.StartCoroutine(mUIManager.ShowWordAndWaitToAward());

        yield return StartCoroutine(CharacterRandomDress(mAnimControls));

        //进场
        mCharacterTrans.gameObject.SetActive(true);
        mCharacterTrans.position = mData.mAwardEnterPos;

        //留下2个选择位置
        List<Vector3> postemp = new List<Vector3>(mData.mAwardPos);
        // Fixed at 1: the player takes mAwardPos[1] and the AIs take what is left, so mAwardPos
        // needs at least three entries.
        int randomPosindex = 1;

        // Selection marker parented to the player and scaled by 10 to suit the player's scale.
        mVoteSelect = TallenorGlobalDefs.AddChild(mCharacterTrans.gameObject, Resources.Load("vote_selection") as GameObject);
        mVoteSelect.transform.localScale = new Vector3(10, 10, 10);
        mVoteSelect.transform.localPosition = new Vector3(0, 0.04f, 0);
        mVoteSelect.transform.localEulerAngles = new Vector3(-90, 0, 0);

        iTween.MoveTo(mCharacterTrans.gameObject, iTween.Hash("position", postemp[randomPosindex], "time", 3.0f, "easeType", iTween.EaseType.linear));

        PlayInteractionAnimation(mCharacterIdleAnimPlayer, mData.animCharacterWalk, WrapMode.Loop);

        setObjectLookAtTarget(mCharacterTrans.gameObject, postemp[randomPosindex]);

        yield return new WaitForSeconds(3f);

        mCharacterIdleAnimPlayer.enabled = true;
        setObjectLookAtTarget(mCharacterTrans.gameObject, mMainCamera.transform.position);

        iTween.MoveTo(mMainCamera.gameObject, iTween.Hash("position", new Vector3(0, 0.46f, 1.82f), "time", 3.0f));

        // After removing the player's spot, index 0 and 1 of postemp line up with the two AI
        // roots.
        postemp.RemoveAt(randomPosindex);
        for (int i = 0; i < mAiRoleGameobjects.Count; i++) {
            var targetpos = postemp[i];

            iTween.MoveTo(mAiRoleGameobjects[i], iTween.Hash("position", targetpos, "time", 2.0f, "easeType", iTween.EaseType.linear));

            mAnimControls[i].PlayCharacterAnim(GameCharacterAnimType.Run_Walk, WrapMode.Loop, 1.0f);
            //face to  pTargetPosition
            setObjectLookAtTarget(mAnimControls[i].gameObject, targetpos);
        }

        yield return new WaitForSeconds(2.0f);

        //face to Bei Xuanzhong De Oppent
        for (int i = 0; i < mAiRoleGameobjects.Count; i++) {

            var temp = mAnimControls[i].gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>();
            mAnimControls[i].gameObject.GetComponent<TallenorRoleIdleAnimationPlayer>().enabled = true;
            temp.UpdateAnimationDatas(mData.CharacterVoteAnimPlayerData, true, true);
            setObjectLookAtTarget(mAnimControls[i].gameObject, mMainCamera.transform.position);
        }

        // Two AI roots plus the player make three candidates, with the player last;
        // RandomGetAwardPony relies on that order.
        List<GameObject> allPony = new List<GameObject>(mAiRoleGameobjects);
        allPony.Add(mCharacterTrans.gameObject);

        //将获奖者,位置做个记录,
        int randomIndex = RandomGetAwardPony(allPony);
        foreach (var pony in allPony) {
            Debug.LogWarning(pony.name);
        }
        mAwardPony = allPony[randomIndex];
        // The first idle player found under the winner's root, which is the doll's for an AI and
        // the character's own for the player.
        mAwardPonyAnim = mAwardPony.GetComponentsInChildren<TallenorRoleIdleAnimationPlayer>()[0];
        mUIManager.GetAwardPonyPos = mMainCamera.WorldToScreenPoint(mAwardPony.transform.position);

        // AI names are drawn at random without replacement, so mPonysName needs at least as many
        // names as there are AIs on stage.
        List<string> names = new List<string>(mData.mPonysName);
        //显示得分
        for (int i = 0; i < allPony.Count; i++) {
            var temparray = mMainCamera.WorldToScreenPoint(allPony[i].transform.position);
            if (allPony[i].Equals(mCharacterTrans.gameObject)) {
                mUIManager.SetScorePos(i, temparray, true, mData.getCurRoleName() );
            }
            else {
                int k = UnityEngine.Random.Range(0, names.Count);
                mUIManager.SetScorePos(i, temparray, false, names[k]);
                names.RemoveAt(k);
            }
        }

        if (mMainController.MusicIsOn) {
            GameGlobalDefs.PlayAudioSource(this.gameObject, mData.mAddScoreAudioData.AudioResourceName, mData.mAddScoreAudioData.AudioIsLoop);
        }
        yield return mUIManager.StartCoroutine(mUIManager.RandomScore(randomIndex));
        TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara(Flurry_getscore);
        PlayCameraEffect("camera0",mCharacterTrans.position);
        if (mMainController.MusicIsOn) {
            GameGlobalDefs.StopAudioSource(this.gameObject, mData.mAddScoreAudioData.AudioResourceName);
            yield return new WaitForEndOfFrame();
            GameGlobalDefs.PlayAudioSource(this.gameObject, mData.mAddScoreOverAudioData.AudioResourceName, mData.mAddScoreOverAudioData.AudioIsLoop);
        }
        // Particle effect attached to the winner; CleanContent destroys it.
        particleeffect = TallenorGlobalDefs.AddChild(mAwardPony, Resources.Load("getawardeffect") as GameObject);
        yield return new WaitForEndOfFrame();

        // Every non-winner plays the lose clip once; PlayInteractionAnimation re-enables their
        // idle player when it ends.
        foreach (var pony in allPony) {
            if (!pony.Equals(mAwardPony)) {
                var doIdle = pony.GetComponentsInChildren<TallenorRoleIdleAnimationPlayer>()[0];
                PlayInteractionAnimation(doIdle, mData.animCharacterVoteLose, WrapMode.Once);
            }
        }
        //获得奖杯的播放一次
        yield return StartCoroutine(PlayInteractionAnimationOnce(mAwardPonyAnim, mData.animCharacterVoteHappy, 1.0f, false));

        mUIManager.HideScore();

        //是否是玩家获 奖
        if (!mAwardPony.Equals(mCharacterTrans.gameObject)) {
            yield return new WaitForSeconds(2.0f);
            addVoteOverTip(VoteOverTipController.WordType.lose);
        }
        else {
            if (mMainController.MusicIsOn) {
                GameGlobalDefs.PlayAudioSource(this.gameObject, "3.13", false);
            }
            yield return new WaitForSeconds(1.0f);

            //战胜者走到摄像头面前
            iTween.MoveTo(mAwardPony, iTween.Hash("position", mData.mGetAwardPos, "time", 2.0f, "easeType", iTween.EaseType.linear));

            PlayInteractionAnimation(mAwardPonyAnim, mData.animCharacterWalk, WrapMode.Loop);
            setObjectLookAtTarget(mAwardPony, mData.mGetAwardPos);

            yield return new WaitForSeconds(2.0f);
            iTween.Stop(mAwardPony);
            mAwardPonyAnim.enabled = true;
            setObjectLookAtTarget(mAwardPony, mMainCamera.transform.position);
            PlayCameraEffect("camera1",mAwardPony.transform.position,false);

            mUIManager.OnEnterAwardStage();
            // From here a drag of the award that ends near the winner runs showGetAward.
            mUIManager.onAwardDrag += OnDragAward;

        }
    }

    /// <summary>
    /// The base class handles back first; next an open end tip gets the event; otherwise the scene
    /// leaves for the map. The event is always reported as handled.
    /// </summary>
    public override bool ProcessBackEvent() {
        if (base.ProcessBackEvent()) {
            return true;
        }

        if (voteOverTip != null) {
            voteOverTip.GetComponent<VoteOverTipController>().OnBackEvent();
            return true;
        }

        EnterGameScene(GameSceneId.Map);
        return true;
    }
    #endregion
    #region 播放

    /// <summary>
    /// If the rig has no clip of that name it returns before setting mCanSwtichCamera, so the
    /// camera is not taken over. Otherwise the rig is optionally moved to pos and crossfaded.
    /// Nothing in this class sets the flag back to false.
    /// </summary>
    protected void PlayCameraEffect(string clipname, Vector3 pos, bool setpos = true) {
        var anim = mCameraMoveParentObject.GetComponent<Animation>();
        if(anim.GetClip(clipname) == null) {
            return;
        }
        if(setpos) {
            mCameraMoveParentObject.transform.position = pos;
        }
        anim.CrossFade(clipname);
        mCanSwtichCamera = true;
    }
    /// <summary>
    /// 表现角色动画
    /// </summary>
    protected IEnumerator PlayInteractionAnimationOnce(TallenorRoleIdleAnimationPlayer animtionPlayer, TallenorRoleIdleAnimData pAnimData, float pAnimSpeed = 1.0f, bool pSwitchAnim = true, bool pCheckIdle = false, Action pAction = null) {
        // If the clip is already playing it exits at once, without waiting or calling pAction.
        if (animtionPlayer.gameObject.GetComponent<Animation>().IsPlaying(pAnimData.AnimName)) { yield break; }

        animtionPlayer.StopAnimation();
        // The idle player is disabled for the clip's length so its own switching does not override
        // the clip, then enabled again; pSwitchAnim also asks it to switch animation.
        animtionPlayer.enabled = false;
        if (pAnimData.AnimAudioData != null) {
            GameGlobalDefs.PlayAudioSource(animtionPlayer.gameObject, pAnimData.AnimAudioData.AudioResourceName, pAnimData.AnimAudioData.AudioIsLoop);
        }

        animtionPlayer.gameObject.GetComponent<Animation>()[pAnimData.AnimName].speed = pAnimSpeed;
        animtionPlayer.gameObject.GetComponent<Animation>().Play(pAnimData.AnimName);

        var animDuration = CalcAnimationClipLength(pAnimData, pAnimSpeed);
        yield return new WaitForSeconds(animDuration);

        if (pSwitchAnim) {
            animtionPlayer.enabled = true;
            animtionPlayer.SwitchAnimation(true);
        }
        animtionPlayer.enabled = true;
        if (pAction != null) {
            pAction();
        }
    }

    /// <summary>
    /// Same start-up as PlayInteractionAnimationOnce but without waiting. Only a Once clip
    /// schedules RebackIdleAnim; a looping clip leaves the idle player disabled until other code
    /// enables it.
    /// </summary>
    protected void PlayInteractionAnimation(TallenorRoleIdleAnimationPlayer animtionPlayer, TallenorRoleIdleAnimData pAnimData, WrapMode mode, float pAnimSpeed = 1.0f) {
        if (animtionPlayer.gameObject.GetComponent<Animation>().IsPlaying(pAnimData.AnimName)) { return; }
        animtionPlayer.StopAnimation();
        animtionPlayer.enabled = false;

        if (pAnimData.AnimAudioData != null) {
            GameGlobalDefs.PlayAudioSource(animtionPlayer.gameObject, pAnimData.AnimAudioData.AudioResourceName, pAnimData.AnimAudioData.AudioIsLoop);
        }

        animtionPlayer.gameObject.GetComponent<Animation>()[pAnimData.AnimName].speed = pAnimSpeed;
        animtionPlayer.gameObject.GetComponent<Animation>()[pAnimData.AnimName].wrapMode = mode;
        animtionPlayer.gameObject.GetComponent<Animation>().Play(pAnimData.AnimName);

        if(mode == WrapMode.Once) {
            var duration = CalcAnimationClipLength(pAnimData, pAnimSpeed);
            StartCoroutine(RebackIdleAnim(animtionPlayer, duration));
        }
    }

    /// <summary>
    /// Runs only for Once clips, re-enabling the idle player after the clip's computed length.
    /// </summary>
    private IEnumerator RebackIdleAnim(TallenorRoleIdleAnimationPlayer animtionplayer , float time) {
        yield return new WaitForSeconds(time);
        animtionplayer.enabled = true;
    }

    /// <summary>
    /// 设置是否可以操作camera
    /// </summary>
    bool mCanSwtichCamera;
    /// <summary>
    /// Returns the clip length divided by speed, e.g. a 2-second clip at speed 0.5 gives 4 seconds.
    /// The clip is looked up on the player's Animation whichever character plays it, and a null
    /// data or missing clip gives 0, so the wait ends at once.
    /// </summary>
    protected float CalcAnimationClipLength(TallenorRoleIdleAnimData pAnimData, float pAnimSpeed = 1.0f) {
        if (pAnimData == null) {
            return 0f;
        }

        var animClip = mCharacterTrans.GetComponent<Animation>().GetClip(pAnimData.AnimName);
        if (animClip == null) {
            return 0f;
        }

        return animClip.length / pAnimSpeed;
    }


    /// <summary>
    /// UICamera.currentTouch is the touch driving the drag. On a hit, the cup is given and the drag
    /// is marked broken so the drag does not carry on.
    /// </summary>
    private void OnDragAward(GameUIDragButton but) {
        Vector3 temp = (Vector3)UICamera.currentTouch.pos;

        if (IsDragNearCharacter(temp)) {
            StartCoroutine(showGetAward());
            but.DragIsBreaked = true;
        }
    }

    /// <summary>
    /// A hit needs the touch within a fifth of the screen width and half its height of the winner's
    /// screen point; on a 1080 by 1920 screen that is under 216 pixels across and 960 up or down.
    /// </summary>
    private bool IsDragNearCharacter(Vector3 pos) {
        Vector3 temp = mMainCamera.WorldToScreenPoint(mAwardPony.transform.position);
        return Mathf.Abs(temp.x - pos.x) < Screen.width / 5 && Mathf.Abs(temp.y - pos.y) < Screen.height / 2;
    }

    /// <summary>
    /// Hides the dragged award UI, spawns the cup on the winner and runs camera2. Winner and cup
    /// face each other, then cup1 and cup2 play alongside the winner's two get-cup clips before the
    /// win tip appears.
    /// </summary>
    private IEnumerator showGetAward() {
        mUIManager.AwardDisapperar();
        mUIManager.ShowGetGiftEffect();
        if (mMainController.MusicIsOn) {
            GameGlobalDefs.PlayAudioSource(this.gameObject, "3.13", false);
        }
        award = GenerateInteractionObject(mAwardPony, "vote_award");

        PlayCameraEffect("camera2",mAwardPony.transform.position, false);

        var awardAnimator = award.GetComponentInChildren<Animation>();

        Vector3 targetpos = mAwardPonyAnim.gameObject.transform.position;
        award.transform.position = targetpos;
        // Keeps the cup's local x, sets y from its world height and pushes it to local z 0.82 in
        // front of the winner.
        award.transform.localPosition = new Vector3(award.transform.localPosition.x, award.transform.position.y, 0.82f);

        //获胜时相互对视
        var offsetVect = new Vector3(0.0f, 0.0f, 0.4f);
        setObjectLookAtTarget(mAwardPony, mCharacterTrans.position + offsetVect);
        // Direction false makes the cup face away from the point behind the player, so it faces
        // the same way as the winner.
        setObjectLookAtTarget(award, mCharacterTrans.position - offsetVect, false);


        awardAnimator.CrossFade("cup1");
        yield return StartCoroutine(PlayInteractionAnimationOnce(mAwardPonyAnim, mData.animCharactergGetCup1, 1.0f));
        PlayInteractionAnimation(mAwardPonyAnim, mData.animCharactergGetCup2, WrapMode.Loop);

        awardAnimator.CrossFade("cup2");
        yield return new WaitForSeconds(2f);
        addVoteOverTip(VoteOverTipController.WordType.win);
    }

    /// <summary>
    /// Logs contest completion with duration and session number, then adds the tip under the UI
    /// root and routes its buttons to OverBtnCallBack.
    /// </summary>
    private void addVoteOverTip(VoteOverTipController.WordType type) {
        Dictionary<string, object> flurryParameters = new Dictionary<string, object>();
        flurryParameters.Add("Game_Duration",GameData.SharedData.GameDuration);
        flurryParameters.Add("Session_Number",GameData.SharedData.SessionNumber);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, flurryParameters);

        voteOverTip = TallenorGlobalDefs.AddChild(mUiRootTrans.gameObject, Resources.Load("VoteSceneOverTip") as GameObject);
        voteOverTip.GetComponent<VoteOverTipController>().initText(type);
        voteOverTip.GetComponent<VoteOverTipController>().BtnClickCallback = OverBtnCallBack;
    }

    /// <summary>
    /// Once a camera effect has started, the main camera copies the animated path object's position
    /// each frame and looks at the focus object.
    /// </summary>
    protected override void PlayUpdate() {
        base.PlayUpdate();
        if(mCanSwtichCamera) {
            mMainCamera.transform.position = mCameraMovePathObject.transform.position;
            mMainCamera.transform.LookAt(mCameraMoveFocusObject.transform.position);
        }
    }

    /// <summary>
    /// Only the map and dress-up ids change scene; any other id is ignored.
    /// </summary>
    void OverBtnCallBack(GameSceneId id) {
        switch (id) {
            case GameSceneId.Map:
                EnterGameScene(GameSceneId.Map);
                break;
            case GameSceneId.Dressup:
                EnterGameScene(GameSceneId.Dressup);
                break;
        }
    }

    /// <summary>
    /// 产生交互提示物品
    /// </summary>
    public GameObject GenerateInteractionObject(GameObject pParent, string perfabsname) {
        GameObject award = null;
        if (string.IsNullOrEmpty(perfabsname)) { return null; }

        award = TallenorGlobalDefs.AddChild(pParent, Resources.Load(perfabsname, typeof(GameObject)) as GameObject);
        if (award == null) { return null; }

        if (award.GetComponent<Animation>() != null) {
            award.GetComponent<Animation>().playAutomatically = false;
            award.GetComponent<Animation>().Stop();
        }

        AudioSource pAudioSource = award.GetComponent<AudioSource>();
        if (pAudioSource != null) {
            pAudioSource.enabled = GameMainController.SharedController.MusicIsOn;
        }

        return award;
    }

    /// <summary>
    /// 场景内播放音效
    /// </summary>
    public void PlaySceneAudio(TallenorRoleIdleAnimAudioData pAudioData) {
        if (pAudioData == null) { return; }

        GameGlobalDefs.PlayAudioSource(this.gameObject, pAudioData.AudioResourceName, pAudioData.AudioIsLoop);
    }

    GameObject particleeffect;
    #endregion

    #region 触摸


    /// <summary>
    /// Returns false while votes are locked so the tap is not consumed. Once votes are allowed,
    /// every tap returns true even when nothing votable was hit. Because dolls are named by slot,
    /// any doll named AI_Character_0 votes left and any named AI_Character_1 votes right.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture) {
        if (base.ProcessSceneTapAfterBase(pTapGesture)) {
            return true;
        }

        if (!mIsCanTap) {
            return false;
        }

        var pickObject = TallenorGlobalDefs.PickObject(mMainCamera, pTapGesture.Position, mMainCamera.cullingMask);
        if (pickObject != null) {
            Debug.Log("Tapped Object : " + pickObject.name);
            if (pickObject.name.Equals("AI_Character_0")) {
                ButClick(0);
            }
            else if(pickObject.name.Equals("AI_Character_1")){
                ButClick(1);
            }
        }

        return true;
    }
    #endregion

    #region random
    private string RamdomSkinName() {
        int length = mData.SkinListData.Count;
        int index = UnityEngine.Random.Range(0, length - 1);
        return mData.SkinListData[index];
    }

    /// <summary>
    /// 随机产生获奖者
    /// </summary>
    private int RandomGetAwardPony(List<GameObject> ponys) {
        if (mData.IsFirstEnterVoteScene) {
            return ponys.Count - 1;
        }

        if (mData.IsPonyGertAward) {
            return ponys.Count - 1;
        }

        return UnityEngine.Random.Range(0, ponys.Count - 1);
    }

    /// <summary>
    /// Built from the player's items in InitContent and set to null in CleanContent.
    /// </summary>
    private Dictionary<string, TallenorDressStyleCategoryItemData> rejectitemdata;

    #endregion
}
