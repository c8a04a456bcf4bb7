/*
 * Runs the world map scene. It builds the map environment and a two-level camera rig, then flies
 * the camera in from the scene the player left. After that the player can pan, zoom and tap
 * buildings to fly into another scene. InitContent and InitUI create the objects; PlayStart starts
 * the SwitchToMap coroutine, which steps through the entry flight, first-time popups, gift,
 * retaus, analytics and invitation before input is enabled. Touch and button handlers check
 * mPlayStatus, so they do nothing until SwitchToMap sets Play, or while a flight or tip coroutine
 * has set it back to None. Drag and pinch handlers only store target values, PlayUpdate eases the
 * rig toward them each frame, and CleanContent detaches the camera before destroying the rig.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using UnityEngine;

[AddComponentMenu("Game/Global/Scene Manager - Map")]
public class GameMapSceneManager : GameSceneManagerBase
{
	/// <summary>
	/// When true, CleanContent resets the main controller's HaveEnteredMainScene flag.
	/// </summary>
	private bool mClearHaveEnterMap { get; set; }

    /// <summary>
    /// Gates all touch and button input: only Play lets taps, drags, pinches and button clicks
    /// through.
    /// </summary>
    private GameMapSceneManager.PlayStatus mPlayStatus;
	public AudioClip startAudio;
	private TallenorUITransitionPlayer mStartButtonTransPlayer;
	private Transform mCameraFlowFocusTrans;
	private Transform mCameraFlowPathTrans;
	public GameObject mEnvironmentPrefab;
	/// <summary>
	/// World pose the camera holds on the map, used when arriving from an unlisted scene and as the
	/// end of the fly-back tween in SwitchToMap.
	/// </summary>
	public Vector3 mMainCameraPos = new Vector3(0.01691675f, 31.69912f, 36.94815f);

	public Vector3 mMainCameraEular = new Vector3(27.23174f, -180f, 0f);
	private GameObject mEnvironmentObj;
	/// <summary>
	/// Outer rig node: the drag's horizontal offset is eased on its local x, and it sits at the
	/// camera's local y and z when the rig is built.
	/// </summary>
	private Transform mCameraMoveXParentTrans;
	/// <summary>
	/// Inner rig node, child of the X node: it carries the drag's vertical offset on local y and
	/// the camera's rotation, and the camera itself is parented under it during play.
	/// </summary>
	private Transform mCametaMoveYParentTrans;
	/// <summary>
	/// Drag targets for the two rig nodes and the pinch target for the camera's local z; PlayUpdate
	/// lerps toward them and they stay 0 until a drag or pinch sets them.
	/// </summary>
	private float mLerpPosX;
	private float mLerpPosY;
	private float mCameraLerpPosZ;
	/// <summary>
	/// Lerp rate for the rig nodes: set to 6 when a drag starts and to 4 when a release snaps the
	/// targets back into the narrow range.
	/// </summary>
	private float mBackSpeed = 8f;
	private float mCameraLerpSpeed = 5f;
	private bool mIsCameraNeedMove;
	public AudioClip mBuildingClickAudio;
	private GameInvitationController mInvitationController;
	private GameObject mInvitationUiObj;
	private bool mIsDragCameraToMove = true;
	/// <summary>
	/// One entry per building scene id, filled in InitContent; looked up by InvitationGoNowProgress
	/// and EnterNextScenePonyPowerLess, where a missing key either throws on the indexer or ends
	/// the flow.
	/// </summary>
	private Dictionary<GameSceneId, GameMainMapBuildingData> mSceneIdBuildingDatas;
	/// <summary>
	/// Base pose for SetCameraTrans: its local position is the fallback for unlisted scenes and its
	/// euler angles are applied for every scene.
	/// </summary>
	private Vector3 mCameraRecordPos;
	private Vector3 mCameraRecordEular;
	public GameObject mDollPrefab;
	private GameAnimPlayerController mCharacterAnimationController;
	private TallenorDressController mDressController;
	private GameData mData;
	private GameMapBuildingNameController[] mBuldingControllers;
	private string MapSceneName;
	private bool mRetausIsProcessing;
	public GameObject uiPrincessAcademyObjectPrefab; 
	/// <summary>
	/// Animations on the "map@camera" and "map@ballute" objects, sampled by hand during the entry
	/// flight from the main scene.
	/// </summary>
	private Animation mMapCameraAni;
	private Animation mMapBalluteAni;

	private enum PlayStatus
	{
		None,
		Play
	}

	public override ITallenorSceneManagerController MainController
	{
		// Only forwards the controller to the base class.
		set
		{
			base.MainController = value;
			if (this.mGameMainController != null)
			{
			}
		}
	}

	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		// Marks UI and Content as owned by this scene, on top of whatever the base marks.
		this.mOwnedSceneElementTypes |= (TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content);
	}

	protected override void Clean()
	{
		// The "Empty" level is loaded before the base cleanup runs.
		Application.LoadLevel("Empty");
		base.Clean();
	}

	protected override void InitContent()
	{
		base.InitContent();
		this.mData = GameData.SharedData;
		this.mDressController = TallenorDressController.SharedController;
		this.MapSceneName = "Map_Scene";
		// The environment instance is created first because the building name controllers are
		// collected from its children just below.
		this.mEnvironmentObj = UnityEngine.Object.Instantiate<GameObject>(this.mEnvironmentPrefab);
		this.mInvitationController = new GameObject("InvitationObj").AddComponent<GameInvitationController>();
		this.mBuldingControllers = this.mEnvironmentObj.GetComponentsInChildren<GameMapBuildingNameController>();
		this.mMapCameraAni = GameObject.Find("map@camera").GetComponent<Animation>();
		this.mMapBalluteAni = GameObject.Find("map@ballute").GetComponent<Animation>();
		// The entrance camera pose is read from child transforms of the animated camera object, so
		// sampling that animation moves these transforms.
		this.tCameraEntrancePosTrans = mMapCameraAni.transform.Find("Camera001");
		this.tCameraEntranceFocusTrans = mMapCameraAni.transform.Find("Camera001.Target");
		this.mSceneIdBuildingDatas = new Dictionary<GameSceneId, GameMainMapBuildingData>();
		GameMainMapBuildingData[] array = UnityEngine.Object.FindObjectsOfType<GameMainMapBuildingData>();

		for (int i = 0; i < array.Length; i++)
		{
			// Dictionary.Add throws on a repeated key, so each building data in the scene needs a
			// distinct targetSceneId.
			this.mSceneIdBuildingDatas.Add(array[i].targetSceneId, array[i]);
		}
		// Sets the camera's first pose to match where the SwitchToMap flight will start. Arriving
		// from Main uses the entrance pose; arriving from a listed building scene uses that
		// building's camera target (the last match wins, and with no match the camera stays put);
		// any other scene uses the fixed map pose.
		switch (this.mGameMainController.PreExitSceneId)
		{
			case GameSceneId.Main:
			{
				this.mMainCamera.transform.position = tCameraEntrancePosTrans.position;
				this.mMainCamera.transform.LookAt(tCameraEntranceFocusTrans);
				break;
			}
			case GameSceneId.FeedOutdoor:
			case GameSceneId.Dressup:
			case GameSceneId.Makeup:
			case GameSceneId.CoverShoot:
			case GameSceneId.Race:
			case GameSceneId.FeedIndoor:
			case GameSceneId.Hospital:
			case GameSceneId.Shower:
			case GameSceneId.Vote:
			{
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].targetSceneId == this.mGameMainController.PreExitSceneId)
					{
						this.mMainCamera.transform.position = array[i].cameraTargetPos;
						this.mMainCamera.transform.eulerAngles = array[i].cameraTargetRotation;
					}
				}
				break;
			}
			default:
			{
				this.mMainCamera.transform.position = this.mMainCameraPos;
				this.mMainCamera.transform.eulerAngles = this.mMainCameraEular;
				break;
			}
		}	
		// Moves the character root 10 units right while the map is shown; CleanContent puts it
		// back at zero.
		mCharacterRootTrans.localPosition = Vector3.right * 10f;
		this.mInvitationController.InitInvitationData();
		// The Y node is parented under the X node, so horizontal and vertical drag offsets stack;
		// SwitchToMap positions both and parents the camera under the Y node.
		this.mCameraMoveXParentTrans = new GameObject("CameraMoveXParent").transform;
		this.mCameraMoveXParentTrans.parent = this.mSceneRootTrans;
		this.mCametaMoveYParentTrans = new GameObject("CameraMoveYParent").transform;
		this.mCametaMoveYParentTrans.parent = this.mCameraMoveXParentTrans;
	}

	protected override void CleanContent()
	{
		if (this.mBackgroundRootTrans != null)
		{
			// Re-enables the background collider before the base cleanup.
			this.mBackgroundRootTrans.GetComponent<Collider>().enabled = true;
		}
		if (mCharacterRootTrans)
		{
			mCharacterRootTrans.localPosition = Vector3.zero;
		}
		// The camera leaves the rig before the rig objects are destroyed below, because Destroy on
		// a GameObject also removes its children and would take the camera with it.
		this.mMainCamera.transform.parent = this.mSceneRootTrans;
		if (this.mClearHaveEnterMap)
		{
			mGameMainController.HaveEnteredMainScene = false;
		}
		// Resets the camera to a fixed local pose under the scene root for the next scene.
		this.mMainCamera.transform.localPosition = new Vector3(0f, 0.3f, 1.25f);
		this.mMainCamera.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		// Destroying the X node already removes the Y node under it; both are destroyed and then
		// set to null below.
		UnityEngine.Object.Destroy(this.mCameraMoveXParentTrans.gameObject);
		UnityEngine.Object.Destroy(this.mCametaMoveYParentTrans.gameObject);
		for (int i = 0; i < this.mBuldingControllers.Length; i++)
		{
			this.mBuldingControllers[i] = null;
		}
		this.mBuldingControllers = null;
		if (this.mEnvironmentObj != null)
		{
			UnityEngine.Object.Destroy(this.mEnvironmentObj);
			this.mEnvironmentObj = null;
			this.mEnvironmentPrefab = null;
		}
		this.mCameraFlowFocusTrans = null;
		this.mCameraFlowPathTrans = null;
		// The dictionary is cleared rather than replaced, so InitContent refills the same instance
		// on the next load.
		this.mSceneIdBuildingDatas.Clear();
		this.mCameraMoveXParentTrans = null;
		this.mCametaMoveYParentTrans = null;
		this.mBuildingClickAudio = null;
		this.mDressController = null;
		base.CleanContent();
	}

	protected override void InitUI()
	{
		base.InitUI();
		// Every sprite button under the UI root is wired to the shared click and press handlers;
		// CleanUI removes the same handlers.
		GameUISpriteIDButton[] componentsInChildren = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton gameUISpriteIDButton in componentsInChildren)
		{
			gameUISpriteIDButton.onWidgetClicked += OnSpriteButtonClicked;
			gameUISpriteIDButton.onWidgetPressed += OnSpriteButtonPressed;
		}
		this.mInvitationUiObj = GameObject.Find("TextureInvitation");
		this.mInvitationUiObj.SetActive(false);
		// Stops the dressed character's idle animation and hides the shared character root while
		// the map is up.
		TallenorDressController.SharedController.StopCharacterIdleAnimation(true);
		GameMainController.SharedController.SceneCharacterRootTrans.gameObject.SetActive(false);
	}
	protected override void CleanUI()
	{
		if (this.mUiRootTrans != null)
		{
			GameUISpriteIDButton[] componentsInChildren = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
			foreach (GameUISpriteIDButton gameUISpriteIDButton in componentsInChildren)
			{
				gameUISpriteIDButton.onWidgetClicked -= OnSpriteButtonClicked;
				gameUISpriteIDButton.onWidgetPressed -= OnSpriteButtonPressed;
			}
		}
		base.CleanUI();
	}
	
	protected override void PlayStart()
	{
		base.PlayStart();
		// Input stays blocked from here until SwitchToMap or a powerless tip flow sets Play.
		this.mPlayStatus = GameMapSceneManager.PlayStatus.None;
		GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceName(GameBgMusicType.Map), true);
		mGameMainController.ShowOrHideAppShelf(true);

		// Started by name, so the entry sequence runs over several frames while the scene manager
		// keeps updating.
		StartCoroutine("SwitchToMap");
	}

	private Transform tCameraEntrancePosTrans;
	private Transform tCameraEntranceFocusTrans;
	
	private IEnumerator SwitchToMap () {
		// Waits for the scene switch transition to finish before any camera motion, checking once
		// per frame.
		while(!mGameMainController.SceneSwitchTransitionFinished) {
            yield return new WaitForEndOfFrame();
        }

        switch (this.mGameMainController.PreExitSceneId) {
			// Plays the entrance by stepping time from 1 to 240, one step per frame, and sampling
			// both clips at time/240*8 seconds. For example, step 120 samples at 4 s and step 240
			// at 8 s. The camera copies the animated entrance transform every frame.
			case GameSceneId.Main: {
				float time = 0;
				while (time < 240) {
					time++;
					mMapCameraAni.clip.SampleAnimation(mMapCameraAni.gameObject, time / 240 * 8);
					mMapBalluteAni.clip.SampleAnimation(mMapBalluteAni.gameObject, time / 240 * 8);
					this.mMainCamera.transform.position = tCameraEntrancePosTrans.position;
					this.mMainCamera.transform.LookAt(tCameraEntranceFocusTrans);
					yield return new WaitForEndOfFrame();
				}
				break;
			}
			case GameSceneId.FeedOutdoor:
			case GameSceneId.Dressup:
			case GameSceneId.Makeup:
			case GameSceneId.CoverShoot:
			case GameSceneId.Race:
			case GameSceneId.FeedIndoor:
			case GameSceneId.Hospital:
			case GameSceneId.Shower:
			case GameSceneId.Vote:
			{
				// Arriving from a building scene, the camera jumps to that building's view and
				// then tweens over 1.5 s in world space to the map pose. The 1.6 s wait lets both
				// tweens end before the rig is built; if several buildings match, each one runs
				// this in turn.
				GameMainMapBuildingData[] array = UnityEngine.Object.FindObjectsOfType<GameMainMapBuildingData>();
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].targetSceneId == this.mGameMainController.PreExitSceneId)
					{
						this.mMainCamera.transform.position = array[i].cameraTargetPos;
						this.mMainCamera.transform.eulerAngles = array[i].cameraTargetRotation;
						iTween.MoveTo(this.mMainCamera.gameObject, iTween.Hash(new object[]
						{
							"position",
							this.mMainCameraPos,
							"islocal",
							false,
							"time",
							1.5f
						}));
						iTween.RotateTo(this.mMainCamera.gameObject, iTween.Hash(new object[]
						{
							"rotation",
							this.mMainCameraEular,
							"islocal",
							false,
							"time",
							1.5f
						}));
						yield return new WaitForSeconds(1.6f);
					}
				}
				break;
			}
			default:
			{
				this.mMainCamera.transform.position = this.mMainCameraPos;
				this.mMainCamera.transform.eulerAngles = this.mMainCameraEular;
				break;
			}
		}
		// Builds the drag rig around the camera's current pose. The X node takes the camera's
		// local y and z, and the Y node takes its rotation. Assigning parent keeps the camera's
		// world pose, so its local coordinates become an offset under the Y node.
		this.mCameraMoveXParentTrans.localPosition = new Vector3(0, this.mMainCamera.transform.localPosition.y,
			this.mMainCamera.transform.localPosition.z);
		this.mCametaMoveYParentTrans.localPosition = Vector3.zero;
		this.mCametaMoveYParentTrans.rotation = this.mMainCamera.transform.rotation;
		this.mMainCamera.transform.parent = this.mCametaMoveYParentTrans;
		ShowBuildingNames();

		// The princess academy popup is shown once per install: the PlayerPrefs key is written
		// first, then the coroutine waits until the popup reports it is done and destroys it.
		// While it is open, princessAcademy is non-null so ProcessBackEvent can forward the back
		// key.
		if (!CheckPrinceAcademyShowed()) {
			CheckPrinceAcademyShowed(true);

			var mPrincessAcademyObject =
				TallenorGlobalDefs.AddChild(mGameMainController.ScreenRootTrans.gameObject, uiPrincessAcademyObjectPrefab);
			princessAcademy = mPrincessAcademyObject.GetComponent<GameMapPrincessAcademy>();
			while (princessAcademy.PrincessAcademyShowing) {
				yield return new WaitForEndOfFrame();
			}

			UnityEngine.Object.Destroy(mPrincessAcademyObject);
			princessAcademy = null;
			mPrincessAcademyObject = null;
		}

		// The gift animation is scheduled one second later and does not hold up the rest of the
		// sequence.
		base.Invoke ("PlayGiftAnimation", 1f);
		if (!this.mInvitationController.CheckShouldAddInvatation)
		{
			this.mInvitationController.ShowInvitationObj();
		}
		// When the controller allows it, the retaus counter is reset and the retaus object is
		// shown. The loop waits until its finish callback clears mRetausIsProcessing; if the
		// resource did not instantiate, the flag was never set and the loop exits at once.
		if (mGameMainController.canShowRetaus()) {
			mGameMainController.ResetRetausSceneCount();
			showRetaus();
		}
		while (mRetausIsProcessing) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		// Sends the first-return-to-map analytics event once, then clears the flag. If the player
		// chose V in the dress-up popup, a fixed value is sent. Otherwise the value is the
		// analytics scene name of the scene just left plus "_unlocked" or "_locked"; FeedOutdoor
		// always counts as unlocked.
		if (this.mData.mFirstTimeBackToMap)
		{
			mData.mFirstTimeBackToMap = false;
			if(this.mData.UserSelectDUPopupV )
			{
				Dictionary<string, object> tFirstBackToMapEvent = new Dictionary<string, object>();
				tFirstBackToMapEvent.Add ("Users_Clicked_V_in_DU_Invite_PopUp", "DressUp_unlocked");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("FirstTimeFlow_Back_To_Map", tFirstBackToMapEvent);
			}else{
				string tFirstTimeBackMapParaValue = GameData.SharedData.getFlurrySceneName(mGameMainController.PreExitSceneId);
				if(mGameMainController.PreExitSceneId == GameSceneId.FeedOutdoor){
					tFirstTimeBackMapParaValue +="_unlocked";
				}else if(mData.IsSceneAllowEnter(mGameMainController.PreExitSceneId)){
					tFirstTimeBackMapParaValue +="_unlocked";
				}else{
					tFirstTimeBackMapParaValue +="_locked";
				}
				Dictionary<string, object> tFirstTimeBackMapPara = new Dictionary<string, object>();
				tFirstTimeBackMapPara.Add ("Users_Clicked_X_in_DU_Invite_PopUp", tFirstTimeBackMapParaValue);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("FirstTimeFlow_Back_To_Map", tFirstTimeBackMapPara);
			}
		}
		if (!this.mData.FristOpenInvite){
			// Turns a pending third-scene entry into the third-select flag, but only once the
			// first invitation has already been opened.
			if(this.mData.ThirdSceneEntry){
				this.mData.ThirdSceneEntry = false;
				this.mData.mThirdSelectScene = true;
			}
		} 
		
		// Until the player has entered the dress scene once, the map shows the powerless tip aimed
		// at Dressup instead of enabling free play. It writes the key only after that flow ends,
		// and returns without the invitation or random tip steps. mFirstTimeBackToMap is raised so
		// the analytics block above runs on the next return.
		if (!CheckHaveEnterdDressScene()) {
			this.mPlayStatus = GameMapSceneManager.PlayStatus.None;

			TallenorAdRewardController.SharedController.ActivitiesNumberCountNotWithPara ("FirstTimeFlow_DU_Invite_Open");
			mData.mFirstTimeBackToMap = true;

			yield return StartCoroutine (EnterNextScenePonyPowerLess (GameSceneId.Dressup));
			CheckHaveEnterdDressScene (true);
			yield break;
		}

		yield return new WaitForEndOfFrame();
		// Input opens here; the invitation, if allowed, is shown after that and the coroutine
		// waits until it has been closed again.
		this.mPlayStatus = GameMapSceneManager.PlayStatus.Play;
		if (mGameMainController.canShowInvitation()) {
			StartCoroutine (StartShowInvitation (true));
			while(isShowInvitationing) {
				yield return new WaitForEndOfFrame();
			}
		}
		// Runs last, so a random tip only appears after any invitation is dismissed.
		RandomPowerlessTip();
	}

	private GameMapPrincessAcademy princessAcademy;
	
	/// <summary>
	/// Every 0.5 s turns the values gathered in PlayUpdate into an average: fps = sum of
	/// timeScale/deltaTime divided by the frame count, then resets both.
	/// </summary>
	private IEnumerator FPS ()
	{
		while (true)
		{
			fps = accum / frames;
			accum = 0f;
			frames = 0;
			yield return new WaitForSeconds (0.5f);
		}
	}
	
	private float fps = 30f;
	private float accum;
	private int frames;
	private bool pIsZoomOut;

	protected override void PlayUpdate()
	{
		base.PlayUpdate();
		// Pressing E on a keyboard flies to every building whose target is Race, like a tap but
		// with no power check.
		if (Input.GetKeyDown(KeyCode.E))
		{
			GameMainMapBuildingData[] array = UnityEngine.Object.FindObjectsOfType<GameMainMapBuildingData>();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].targetSceneId == GameSceneId.Race)
				{
					this.mData.mIsClickOnMap = true;
					StartCoroutine(this.SwitchEnterNextScene(array[i]));
				}
			}
		}
		// Adds this frame's instantaneous rate to the sum that the FPS coroutine averages.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		switch (this.mPlayStatus)
		{
			case GameMapSceneManager.PlayStatus.Play:
			{
				// Eases each rig part a fraction deltaTime*speed of the way to its target each
				// frame. With deltaTime 0.02 and mBackSpeed 6, the nodes cover 12% of the
				// remaining gap per frame. The camera's z uses mCameraLerpSpeed 5, so it covers
				// 10%.
				if (this.mIsDragCameraToMove)
				{
					Vector3 a = new Vector3(this.mLerpPosX, this.mCameraMoveXParentTrans.localPosition.y,
						this.mCameraMoveXParentTrans.localPosition.z);
					this.mCameraMoveXParentTrans.localPosition = Vector3.Lerp(this.mCameraMoveXParentTrans.localPosition,
						a, Time.deltaTime * this.mBackSpeed);
					Vector3 b = new Vector3(this.mCametaMoveYParentTrans.localPosition.x, this.mLerpPosY,
						this.mCametaMoveYParentTrans.localPosition.z);
					this.mCametaMoveYParentTrans.localPosition = Vector3.Lerp(
						this.mCametaMoveYParentTrans.localPosition, b, Time.deltaTime * this.mBackSpeed);
					Vector3 c = new Vector3(this.mMainCamera.transform.localPosition.x,
						this.mMainCamera.transform.localPosition.y, this.mCameraLerpPosZ);
					this.mMainCamera.transform.localPosition = Vector3.Lerp(this.mMainCamera.transform.localPosition, c,
						Time.deltaTime * this.mCameraLerpSpeed);
					return;
				}
				break;
			}
		}
	}
	protected override void PlayEnd()
	{
		this.mPlayStatus = GameMapSceneManager.PlayStatus.None;
		GameMainController.SharedController.CurrentSceneStatus = AppShelfSceneStatus.None;
		mGameMainController.ShowOrHideAppShelf(false);
		this.mMainCamera.transform.parent = this.mSceneRootTrans;
		// Plays the start sound once, only if music is on, a clip is assigned and this object has
		// an AudioSource.
		if (this.mMainController.MusicIsOn && this.startAudio != null && GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().PlayOneShot(this.startAudio);
		}
		
		base.PlayEnd();
	}

	public override bool ProcessBackEvent()
	{
		// Back-key handling goes by priority and stops at the first match: base class, princess
		// academy popup, invitation, powerless tip, retaus. Only when none of them is open does
		// the map switch to the main scene.
		if (base.ProcessBackEvent())
		{
			return true;
		}

		if (princessAcademy != null) {
			princessAcademy.ProcessBackEvent();
			return true;
		}
		
		if (this.isShowInvitationing)
		{
			StartCoroutine(this.StartShowInvitation(false));
			return true;
		}
		GamePowerLessTipController gamePowerLessTipController = UnityEngine.Object.FindObjectOfType<GamePowerLessTipController>();
		if (gamePowerLessTipController != null)
		{
			gamePowerLessTipController.ProgressBackEvent();
			return true;
		}
		GameRetaus gameRetaus = UnityEngine.Object.FindObjectOfType<GameRetaus>();
		if (gameRetaus != null)
		{
			gameRetaus.ProcessBackEvent();
			return true;
		}
		this.mData.mIsClickOnMap = false;
		GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Main);
		this.PlayEnd();
		return true;
	}

	private void OnInvitationUIPressed(GameObject PObj, bool pIsDown)
	{
		if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
		{
			return;
		}
		// Reacts only on release; the press itself is ignored.
		if (pIsDown)
		{
			return;
		}
		StartCoroutine(this.StartShowInvitation(false));
	}

	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		// Returns false while input is blocked, so the click is not treated as handled.
		if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
		{
			return false;
		}
		bool flag = true;
		switch (pButton.ButtonId)
		{
		case GameButtonId.Main_ForParents:
			Dictionary<string,object> tParameters = new Dictionary<string,object>();
			tParameters.Add ("Clicks","For_Parents");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Map",tParameters);
			GamePluginManager.ShareManager.ShowForParents ();
			break;
		case GameButtonId.Race_Continue:
			// Blocks input, logs the first-invitation analytics once, then hides the invitation
			// and flies to FeedOutdoor through InvitationGoNowProgress.
			this.mPlayStatus = GameMapSceneManager.PlayStatus.None;
			if(mData.FristOpenInvite){
				this.mData.FristOpenInvite = false;
				Dictionary<string, object> tFirstTimeInviteMainScenePara =new Dictionary<string, object>();
				if(mData.UserSelectDUPopupV){
					tFirstTimeInviteMainScenePara.Add("User", "Users_Clicked_V_in_DU_Invite_PopUp");
				}else{
					tFirstTimeInviteMainScenePara.Add("User", "Users_Clicked_X_in_DU_Invite_PopUp");
				}
				tFirstTimeInviteMainScenePara.Add("Game_Duration", mData.GameDuration);
				tFirstTimeInviteMainScenePara.Add("Session_Number", mData.SessionNumber);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("FirstTimeFlow_MainScene_Invite_GoToScene_V", tFirstTimeInviteMainScenePara);
			}
			StartCoroutine(InvitationGoNowProgress());
			break;
		case GameButtonId.Race_Back:
			// Closing the first invitation also raises mSecondSelectScene before the invitation is
			// hidden.
			if (this.mData.FristOpenInvite)
			{
				this.mData.FristOpenInvite = false;
				this.mData.mSecondSelectScene = true;

				Dictionary<string, object> tFirstTimeInviteMainScenePara =new Dictionary<string, object>();
				if(mData.UserSelectDUPopupV){
					tFirstTimeInviteMainScenePara.Add("User", "Users_Clicked_V_in_DU_Invite_PopUp");
				}else{
					tFirstTimeInviteMainScenePara.Add("User", "Users_Clicked_X_in_DU_Invite_PopUp");
				}
				tFirstTimeInviteMainScenePara.Add("Game_Duration", mData.GameDuration);
				tFirstTimeInviteMainScenePara.Add("Session_Number", mData.SessionNumber);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("FirstTimeFlow_MainScene_Invite_Closed_X", tFirstTimeInviteMainScenePara);
			}
			StartCoroutine(this.StartShowInvitation(false));
			break;
		case GameButtonId.Map_RoleSelection:
		    this.EnterGameScene(GameSceneId.RoleSelection);
			break;
		case GameButtonId.Common_Store:
		{
			StartCoroutine(UpdateProductInfosAndEnterMainStore());
			break;
		}
		default:
			flag = false;
			break;
		}
		// Buttons not listed above fall through to the base class.
		if (!flag)
		{
			flag = base.ProcessButtonClick(pButton);
		}
		return flag;
	}

	protected override bool AllowUITouch
	{
		get
		{
			if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
			{
				return false;
			}
			// Allowing a UI touch raises IsGameButtonClicked, so the scene tap or drag handler
			// that sees the same touch clears the flag and ignores it.
			mGameMainController.IsGameButtonClicked = true;
			return base.AllowUITouch;
		}
	}

	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		this.mValidGestureTypes |= (TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch);
	}

	protected override bool AllowSceneTouch
	{
		get
		{
			if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
			{
				return false;
			}
			return base.AllowSceneTouch;
		}
	}

	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		if (base.ProcessSceneTapAfterBase(pTapGesture))
		{
			return true;
		}
		if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
		{
			return false;
		}
		// A tap that already went to a UI button is consumed here and does not reach the
		// buildings.
		if (this.mGameMainController.IsGameButtonClicked)
		{
			this.mGameMainController.IsGameButtonClicked = false;
			return false;
		}
		Vector3 position = new Vector3(pTapGesture.Position.x, pTapGesture.Position.y, 0f);
		Ray ray = this.mMainCamera.ScreenPointToRay(position);
		RaycastHit raycastHit;
		// Raycasts from the tap into the scene and only acts when the hit object carries building
		// data. The tap is reported as handled even when nothing is hit.
		if (Physics.Raycast(ray, out raycastHit))
		{
			GameMainMapBuildingData gameMainMapBuildingData = raycastHit.transform.GetComponent<GameMainMapBuildingData>();
			if (gameMainMapBuildingData != null)
			{
				// Race needs a power value of at least 95; below that, the powerless tip flow runs
				// instead of the flight.
				if (gameMainMapBuildingData.targetSceneId == GameSceneId.Race &&
				    GameStrengthController.SharedController.CurrentPowerValue < 95f)
				{
					StartCoroutine(this.EnterNextScenePonyPowerLess(GameSceneId.Race));
				}
				else if (gameMainMapBuildingData.targetSceneId == GameSceneId.Vote && !GameVoteFlowController.Instacne.haveEnterDressToEnterVote)
				{
					GameVoteFlowController.Instacne.haveShowEnterDressTip = true;

					// temp is the same component, not a copy, so this building's targetSceneId
					// stays Dressup after the redirect.
					GameMainMapBuildingData temp = gameMainMapBuildingData;
					temp.targetSceneId = GameSceneId.Dressup;
					this.mData.mIsClickOnMap = false;
					StartCoroutine(this.SwitchEnterNextScene(temp));
				}
				else
				{
					this.mData.mIsClickOnMap = true;
					StartCoroutine(this.SwitchEnterNextScene(gameMainMapBuildingData));
				}
			}
		}
		return true;
	}

	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if (base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}
		if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
		{
			return false;
		}
		if (this.mGameMainController.IsGameButtonClicked)
		{
			this.mGameMainController.IsGameButtonClicked = false;
			return false;
		}
		switch (pDragGesture.Phase)
		{
		// Starting a drag sets the faster ease rate of 6.
		case ContinuousGesturePhase.Started:
			this.mBackSpeed = 6f;
			break;
		case ContinuousGesturePhase.Updated:
		{
			// New targets are the current node position plus the drag delta scaled by deltaTime.
			// For example, x 0 with delta.x 100 at deltaTime 0.02 gives 2, inside [-3.3, 2.3]. The
			// y target subtracts delta.y and is clamped to [-2, 2].
			this.mLerpPosX = this.mCameraMoveXParentTrans.localPosition.x +
			                 pDragGesture.DeltaMove.x * Time.deltaTime * 1f;
			this.mLerpPosX = Mathf.Clamp(this.mLerpPosX, -3.3f, 2.3f);
			this.mLerpPosY = this.mCametaMoveYParentTrans.localPosition.y -
			                 pDragGesture.DeltaMove.y * Time.deltaTime * 1f;
			this.mLerpPosY = Mathf.Clamp(this.mLerpPosY, -2f, 2f);
			break;
		}
		case ContinuousGesturePhase.Finished:
			// On release the wide drag range is narrowed by SetSmoothBackCameraMove.
			this.SetSmoothBackCameraMove();
			break;
		}
		return true;
	}

	protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
	{
		if (base.ProcessScenePinchAfterBase(pPinchGesture))
		{
			return true;
		}
		if (this.mPlayStatus != GameMapSceneManager.PlayStatus.Play)
		{
			return false;
		}
		switch (pPinchGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
		{
			break;
		}
		case ContinuousGesturePhase.Updated:
		{
			// The camera's local z target moves by the pinch delta times deltaTime and is clamped
			// to [-2, 4]; PlayUpdate eases the camera toward it.
			this.mCameraLerpPosZ = this.mMainCamera.transform.localPosition.z +
			                       pPinchGesture.Delta * Time.deltaTime * 1f;
			this.mCameraLerpPosZ = Mathf.Clamp(this.mCameraLerpPosZ, -2f, 4f);
			break;
		}
		case ContinuousGesturePhase.Finished:
		{
			break;
		}
		}
		return true;
	}

	private void SetSmoothBackCameraMove()
	{
		// Pulls released drag targets into a narrow range: x in [-0.2, 0.12] and y in [-0.11,
		// 0.1]. For example, a release at x 2 sets the target to 0.12, and because a limit was hit
		// the ease rate drops to 4 for the slide back.
		bool flag = false;
		if (this.mLerpPosX > 0.12f)
		{
			flag = true;
			this.mLerpPosX = 0.12f;
		}
		else if (this.mLerpPosX < -0.2f)
		{
			flag = true;
			this.mLerpPosX = -0.2f;
		}
		if (this.mLerpPosY > 0.1f)
		{
			flag = true;
			this.mLerpPosY = 0.1f;
		}
		else if (this.mLerpPosY < -0.11f)
		{
			flag = true;
			this.mLerpPosY = -0.11f;
		}
		if (flag)
		{
			this.mBackSpeed = 4f;
		}
	}

	private void DragStartRayProgress(Vector2 pStartPos)
	{
		Vector3 position = new Vector3(pStartPos.x, pStartPos.y, 0f);
		Ray ray = this.mMainCamera.ScreenPointToRay(position);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit))
		{
			GameMainMapBuildingData gameMainMapBuildingData = raycastHit.transform.GetComponent<GameMainMapBuildingData>();
			if (gameMainMapBuildingData != null)
			{
				// Plays a building's press animation under the same rule as SwitchEnterNextScene.
				// FeedOutdoor plays it when invitations remain or the scene can be entered; any
				// other building plays it only when its scene can be entered.
				if (gameMainMapBuildingData.targetSceneId == GameSceneId.FeedOutdoor)
				{
					if (this.mData.InvitationRemainingTimes > 0 || this.mData.IsSceneAllowEnter(gameMainMapBuildingData.targetSceneId))
					{
						gameMainMapBuildingData.PlayTargetAnimation();
					}
				}
				else if (this.mData.IsSceneAllowEnter(gameMainMapBuildingData.targetSceneId))
				{
					gameMainMapBuildingData.PlayTargetAnimation();
				}
			}
		}
	}

	private void showRetaus()
	{
		// The busy flag is raised only when the resource instantiates; OnRetausProcessFinished
		// clears it, which releases the wait loop in SwitchToMap.
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("common_retaus")) as GameObject;
		if (gameObject != null)
		{
			GameRetaus gameRetaus = gameObject.GetComponent<GameRetaus>();
			gameRetaus.onRetausProcessFinished += this.OnRetausProcessFinished;
			this.mRetausIsProcessing = true;
		}
	}

	private void OnRetausProcessFinished()
	{
		this.mRetausIsProcessing = false;
	}

	private void ShowBuildingNames()
	{
		// Starts the colour change on every building name controller found in the environment.
		for (int i = 0; i < this.mBuldingControllers.Length; i++)
		{
			this.mBuldingControllers[i].StartChangeColor();
		}
	}

	private void PlayGiftAnimation()
	{
		// Does nothing if no gift controller is in the scene.
		GameMapGiftController gameMapGiftController = UnityEngine.Object.FindObjectOfType<GameMapGiftController>();
		if (gameMapGiftController != null)
		{
			gameMapGiftController.NeedPlayAnimation = true;
		}
	}

	private bool isShowInvitationing = false;
	private IEnumerator StartShowInvitation(bool pIsShow = true)
	{
		// The pop animation scales the parent of the invitation texture, not the texture itself.
		Transform pTrans = mInvitationUiObj.transform.parent;
		if (pIsShow)
		{
			// isShowInvitationing becomes true on show and false only after a hide completes;
			// SwitchToMap and ProcessBackEvent both read it.
			isShowInvitationing = true;
			this.mData.IsInvitationShowed = true;
			pTrans = this.mInvitationUiObj.transform.parent;
			// Showing starts from 1% scale and bounces up to full size in 0.4 s. The first
			// invitation also sends an analytics event with the player's popup choice, game
			// duration and session number.
			pTrans.localScale = Vector3.one * 0.01f;
			this.mInvitationUiObj.SetActive(true);
			if (this.mData.FristOpenInvite) {
				Dictionary<string, object> pFirstTimeInviteMainScenePara =new Dictionary<string, object>();
				if(mData.UserSelectDUPopupV){
					pFirstTimeInviteMainScenePara.Add("User", "Users_Clicked_V_in_DU_Invite_PopUp");
				}else{
					pFirstTimeInviteMainScenePara.Add("User", "Users_Clicked_X_in_DU_Invite_PopUp");
				}
				pFirstTimeInviteMainScenePara.Add("Game_Duration", mData.GameDuration);
				pFirstTimeInviteMainScenePara.Add("Session_Number", mData.SessionNumber);
				TallenorAdRewardController.SharedController.ActivitiesNumberCount("FirstTimeFlow_MainScene_Invite_Open", pFirstTimeInviteMainScenePara);
			}
			iTween.ScaleTo(pTrans.gameObject, iTween.Hash(new object[]
			{
				"scale",
				Vector3.one,
				"time",
				0.4f,
				"easetype",
				iTween.EaseType.easeOutBounce
			}));

			yield return new WaitForSeconds(0.4f);
		}
		else
		{
			iTween.ScaleTo(pTrans.gameObject, iTween.Hash(new object[]
			{
				"scale",
				Vector3.one * 0.01f,
				"time",
				0.4f,
				"easetype",
				iTween.EaseType.easeInBounce
			}));

			// Waits 0.41 s, just past the 0.4 s tween, so the object is deactivated only after it
			// has shrunk.
			yield return new WaitForSeconds(0.41f);
			this.mInvitationUiObj.SetActive(false);
			isShowInvitationing = false;
		}
	}
	private IEnumerator InvitationGoNowProgress()
	{
		// The invitation is fully hidden before the flight to FeedOutdoor starts.
		yield return StartCoroutine(this.StartShowInvitation(false));
		this.mData.mIsClickOnMap = false;
		StartCoroutine(this.SwitchEnterNextScene(mSceneIdBuildingDatas[GameSceneId.FeedOutdoor]));
	}
	private void RandomPowerlessTip()
	{
		// Only acts after returning from Race.
		if (this.mGameMainController.PreExitSceneId != GameSceneId.Race)
		{
			return;
		}
		// Random.Range with ints excludes the upper bound, so num is 0 or 1 and Shower and
		// Hospital each have half the chance.
		int num = UnityEngine.Random.Range(0, 2);
		if (num == 0)
		{
			StartCoroutine(this.EnterNextScenePonyPowerLess(GameSceneId.Shower));
		}
		else
		{
			StartCoroutine(this.EnterNextScenePonyPowerLess(GameSceneId.Hospital));
		}
	}

	private void SetCameraTrans(GameSceneId pTargetSceneId)
	{
		// Picks a fixed local camera position for each listed target scene; Photo and CoverShoot
		// share one. Any other scene keeps mCameraRecordPos and clears mIsCameraNeedMove. The
		// rotation always comes from mCameraRecordEular.
		this.mIsCameraNeedMove = true;
		Vector3 localPosition = this.mCameraRecordPos;
		switch (pTargetSceneId)
		{
		case GameSceneId.Photo:
			localPosition = new Vector3(-0.34f, 0.21f, 0.34f);
			break;
		case GameSceneId.CoverShoot:
			localPosition = new Vector3(-0.34f, 0.21f, 0.34f);
			break;
		
		case GameSceneId.Dressup:
			localPosition = new Vector3(0.38f, 0.31f, 0.3f);
			break;
		
		case GameSceneId.FeedIndoor:
            localPosition = new Vector3(-0.18f, 0.47f, 0.24f);
			break;
		
		case GameSceneId.FeedOutdoor:
			localPosition = new Vector3(0.02f, 0.29f, 0.49f);
			break;
		
		case GameSceneId.Hospital:
			localPosition = new Vector3(0.25f, 0.47f, 0.2f);
			break;
		
		case GameSceneId.Shower:
			localPosition = new Vector3(0.24f, 0.146f, 0.69f);
			break;
		
		case GameSceneId.Store:
			localPosition = new Vector3(-0.16f, 0.14f, 0.58f);
			break;
		
		case GameSceneId.Race:
			localPosition = new Vector3(-0.45f, 0.38f, 0.18f);
			break;

		default:
			this.mIsCameraNeedMove = false;
			break;
		}
		this.mMainCamera.transform.localPosition = localPosition;
		this.mMainCamera.transform.localEulerAngles = this.mCameraRecordEular;
	}

	private bool CheckHaveEnterdDressScene(bool pIsNeedSetKey = false)
	{
		// Passing true writes the key and returns true. Otherwise the result only tells whether
		// the key exists; the stored value 0 is never read.
		if (pIsNeedSetKey)
		{
			PlayerPrefs.SetInt("HaveEnteredDressScene", 0);
			return true;
		}
		if (PlayerPrefs.HasKey("HaveEnteredDressScene"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same key-presence rule as above, for the princess academy popup shown in SwitchToMap.
	/// </summary>
	private bool CheckPrinceAcademyShowed(bool pShow = false) {
		if (pShow) {
			PlayerPrefs.SetInt("PrinceAcademyShowed", 0);
			return true;
		}
		
		if (PlayerPrefs.HasKey("PrinceAcademyShowed")) {
			return true;
		}
		return false;
	}

	
	private bool CheckHaveEnterdPlayScene(bool pIsNeedSetKey = false)
	{
		if (pIsNeedSetKey)
		{
			// Marking the play scene as entered also grants one extra invitation use through
			// InvitationAddRemainingTimes.
			PlayerPrefs.SetInt("HaveEnteredPlayScene", 0);
			this.mData.InvitationAddRemainingTimes(1);
			return true;
		}
		if (PlayerPrefs.HasKey("HaveEnteredPlayScene"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Input is blocked first, so a second tap cannot start another flight. For the store, the flow
	/// stops here when the limit check refuses, and the status returns to Play.
	/// </summary>
	private IEnumerator SwitchEnterNextScene(GameMainMapBuildingData pData)
	{
		this.mPlayStatus = GameMapSceneManager.PlayStatus.None;
		if (pData.targetSceneId == GameSceneId.Store)
		{
			bool canEntered = false;
			yield return StartCoroutine(GameGlobalDefs.CheckStoreLimit((pResult) => {
				if (pResult) canEntered = true;
			}));

			if (!canEntered)
			{
				this.mPlayStatus = GameMapSceneManager.PlayStatus.Play;
				yield break;
			}
		}
		// From here the flight is committed: the app shelf is hidden and the click sound plays
		// only when music is on.
		mGameMainController.ShowOrHideAppShelf(false);
		if (this.mGameMainController.MusicIsOn)
		{
			NGUITools.PlaySound(this.mBuildingClickAudio);
		}
		if (pData.targetSceneId == GameSceneId.FeedOutdoor)
		{
			if (this.mData.InvitationRemainingTimes > 0 || this.mData.IsSceneAllowEnter(pData.targetSceneId))
			{
				pData.PlayTargetAnimation();
			}
		}
		else if (this.mData.IsSceneAllowEnter(pData.targetSceneId))
		{
			pData.PlayTargetAnimation();
		}
		// The camera leaves the drag rig so the local tweens below move it in the scene root's
		// space, where the building's camera target is given.
		this.mMainCamera.transform.parent = this.mSceneRootTrans;
		iTween.MoveTo(this.mMainCamera.gameObject, iTween.Hash(new object[]
		{
			"position",
			pData.cameraTargetPos,
			"islocal",
			true,
			"time",
			1.5f
		}));
		iTween.RotateTo(this.mMainCamera.gameObject, iTween.Hash(new object[]
		{
			"rotation",
			pData.cameraTargetRotation,
			"islocal",
			true,
			"time",
			1.5f
		}));
		// The 1.6 s wait lets the 1.5 s tweens finish before the scene switch.
		yield return new WaitForSeconds(1.6f);
		// The store is opened through the product update coroutine; every other target asks the
		// main controller to switch scenes and ends play.
		if (pData.targetSceneId == GameSceneId.Store)
		{
			StartCoroutine(UpdateProductInfosAndEnterMainStore());
		}
		else
		{
			this.mGameMainController.WillSwitchNextScene(pData.targetSceneId);
			this.PlayEnd();
		}
		yield break;
	}

	private IEnumerator EnterNextScenePonyPowerLess(GameSceneId pTargetSceneId)
	{

		// The tip shows which scene it is about to send the player to; the coroutine waits until
		// the tip has been hidden.
		this.mGameMainController.PowerLessTipTargetId = pTargetSceneId;
		yield return StartCoroutine(mGameMainController.ShowOrHidePowerLessTip(true, true, null));
		while(mGameMainController.IsPowerLessTipShow)
		{
			yield return new WaitForEndOfFrame();
		}
		// Without building data for the target, the flow logs an error and ends here.
		if (!this.mSceneIdBuildingDatas.ContainsKey(pTargetSceneId))
		{
			Debug.LogError("GameMainScene ->EnterNextScenePonyPowerLess ->not exit the data");
			yield break;
		}

		// When the tip sends the player on, Race leads to the FeedIndoor building, Vote to
		// Dressup, and any other target to its own building. Each path clears mIsClickOnMap first.
		if (mGameMainController.ShouldGoNewScene)
		{
			if (pTargetSceneId == GameSceneId.Race)
			{
				mData.mIsClickOnMap = false;
				StartCoroutine(SwitchEnterNextScene(this.mSceneIdBuildingDatas[GameSceneId.FeedIndoor]));
			}
			else if (pTargetSceneId == GameSceneId.Vote)
			{
				mData.mIsClickOnMap = false;
				StartCoroutine(SwitchEnterNextScene(this.mSceneIdBuildingDatas[GameSceneId.Dressup]));
			}
			else
			{
				mData.mIsClickOnMap = false;
				StartCoroutine(SwitchEnterNextScene(this.mSceneIdBuildingDatas[pTargetSceneId]));
			}
			
			yield break;
		}

		// If the player stays on the map, input is opened again.
		this.mPlayStatus = GameMapSceneManager.PlayStatus.Play;
		yield break;
	}
}
