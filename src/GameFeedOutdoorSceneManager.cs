/*
 * Runs the outdoor feeding scene: it fixes the camera and scene objects, turns taps, drags and
 * pinches into interaction modes, and plays one scripted prop routine per category. A category
 * picked from the drag buttons flows through StartFeedInteraction, CheckAndStartInteraction,
 * StartInteraction and then one Start…Interaction coroutine, while mSwitchingCategory stops a
 * second request from starting until the first finishes. The interaction type set through
 * UpdateInteractionType is the shared state that tap handling, PlayUpdate and the switching logic
 * all read. When the character's feeling turns full while idle, the same path runs the fly
 * routine, which steers the camera from PlayUpdate, shows a gift popup and then leaves for the map
 * scene.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using TallenorStyle.Component.TallenorPanel;
using UnityEngine;
using RenreRia.SceneManagement;
using RenreRia.PreferenceStorage;
using TallenorInterfaces.Function;

/// <summary>
/// Each gesture hook calls its base version first and handles the gesture here only when the base
/// returns false.
/// </summary>
public class GameFeedOutdoorSceneManager : GameFeedSceneManagerBase
{
	private Light mMainCameraLight;
	private BoxCollider mBackgroundCollider;
	/// <summary>
	/// Seconds spent in the Idle interaction type; PlayUpdate wraps it back to 0 once it passes 6
	/// and resets it whenever another type is active.
	/// </summary>
	private float mCharacterIdleTimes;
	
	public GameObject nozzleCharacterParticleSystemPrefab;
	public GameObject kissCharacterParticleSystemPrefab;
	public GameObject heartCharacterAdditionalAnimPrefab;
	public GameObject kissFaceObjectPrefab;
	public GameObject playBallonEffectPrefab;

	/// <summary>
	/// Set when a tap hits an object tagged Feed_Balloon while no special mode is active.
	/// </summary>
	private bool mBalloonIsTaped;
	
	//Fly Animations
	private float mFlyingAnimationMinSpeed = 0.5f;
	/// <summary>
	/// Speed multiplier limits for the flying animation clip: UpdateFlyingAnimationSpeed clamps the
	/// current speed into [0.5, 3], each accepted tap adds 0.3, and the reduce value is not read by
	/// any of the methods here.
	/// </summary>
	private float mFlyingAnimationMaxSpeed = 3;
	private float mFlyingAnimationTapAddSpeed = 0.3f;
	private float mFlyingAnimationReduceSpeed = 0.1f;
	/// <summary>
	/// Found by name in InitContent; during Fly, PlayUpdate copies the path object's position to
	/// the main camera and aims it at the focus object, while the parent holds the animation that
	/// moves both.
	/// </summary>
	private GameObject mCameraMoveParentObject;
	private GameObject mCameraMovePathObject;
	private GameObject mCameraMoveFocusObject;
	private GameObject mCharacterRouteParentObject;
	private GameObject mCharacterRoutePathObject;
	private GameObject mFlyBalloonObject;

	public GameObject flyGiftObjectPrefab;
	public GameObject flyCharacterParticleSystemPrefab;
	/// <summary>
	/// Created when the fly routine starts and removed before the gift popup; PlayUpdate moves them
	/// only while the references are non-null.
	/// </summary>
	private ParticleSystem mFlyCharacterParticleSystem;
	public GameObject flySpeedLinePrefab;
	private Transform mFlySpeedLineObject;
	public GameObject flyGiftPopupManagerPrefab;
	private GameFeedFlyGiftPopupManager mFlyGiftPopupManager;
	public GameObject uiGiftEffectPrefab;

	/// <summary>
	/// OnTappedToAddFlySpeed ignores taps unless this is true.
	/// </summary>
	private bool mCharacterIsWaitingForFly;
	/// <summary>
	/// Current flying animation speed, kept between the min and max speed fields by
	/// UpdateFlyingAnimationSpeed.
	/// </summary>
	private float mFlyingAnimationCurrentSpeed;

	/// <summary>
	/// Makes the full-strength audio play once per full period; OnCharacterFeelingChanged clears it
	/// when the feeling drops below full.
	/// </summary>
	private bool mPlayingFeelingFullAnim;

	/// <summary>
	/// True for the whole run of a CheckAndStartInteraction call and cleared on every exit path
	/// that set it; SceneAllowInteract reports false while it is set.
	/// </summary>
	private bool mSwitchingCategory;

	/// <summary>
	/// World point of the latest button drag, computed at the character's depth; the prop routines
	/// use its y as the starting height for the prop.
	/// </summary>
	private Vector3 mDragPosition;
	private Vector3 mLastTouchPosition;
	
	//Nozzle
	private GameFeedNozzleController mNozzleController;


	//Emitter effect
	private Transform mEffectPos;

	/// <summary>
	/// Parameter dictionary sent with ActivitiesNumberCount; each prop routine overwrites the Tool
	/// entry before it reports, and CleanContent sets the field to null.
	/// </summary>
	private Dictionary<string, object> pEntryScenePara;
	/// <summary>
	/// Allows one button drag at a time: OnDragItemStart clears it and OnDragItemEnd sets it back.
	/// </summary>
	private bool mAllowDragButton = true;

	/// <summary>
	/// Event names passed to ActivitiesNumberCount when a prop is used, when its routine finishes,
	/// and when the fly routine completes.
	/// </summary>
	private string Flurry_useitem = "MainScene_Item_Used";
	private string Flurry_completeitem = "MainScene_Item_Completed";
	private string Flurry_completed = "MainScene_completed";

	private enum PlayNozzleStatus
	{
		WaitingForNozzle,
		PlayingNozzle,
		PlayToWaitNozzle,
	}
	
	//Initialize
	protected override void Init()
	{
		// The Tool key is added here so the prop routines can assign it through the indexer; the
		// dictionary is built before base.Init runs.
		pEntryScenePara = new Dictionary<string, object>();
		pEntryScenePara.Add("Tool",string.Empty);
		base.Init();
	}
	
	//Scene UI Content Functions
	protected override void InitUI()
	{
		base.InitUI();
	}
	
	protected override void InitContent()
	{
		base.InitContent();
		
		// Starts the activities background music and loops it for the rest of the scene.
		GameMainController.SharedController.PlayBgMusic(mData.BgMusicResourceName(GameBgMusicType.Activities),true);
		//Init Camera Position & Rotation
		if (mMainCamera!=null)
		{
			// Fixed starting pose; the 190 degree yaw sits at the top of the range the viewer is
			// given just below.
			mMainCamera.transform.localPosition = new Vector3(0, 1.34f, 4.4f);
			mMainCamera.transform.localEulerAngles = new Vector3(5.5f, 190, 0);
			mMainCamera.transform.localScale = Vector3.one;
		}
		
		//Set Camera Limitation
		if (mFeedCameraViewer!=null)
		{
			// Drag rotation can only turn the camera's yaw between 170 and 190 degrees.
			mFeedCameraViewer.SetEulerAngleYRange(170, 190);
		}

		// The camera's child light and the background box collider are turned off here, and
		// CleanContent turns both back on; each step is null-checked in both places.
		mMainCameraLight = mMainCamera.GetComponentInChildren<Light>();
		if (mMainCameraLight!=null)
		{
			mMainCameraLight.gameObject.SetActive(false);
		}
		
		mBackgroundCollider = mMainController.SceneBackgroundRootTrans.GetComponent<BoxCollider>();
		if (mBackgroundCollider!=null)
		{
			mBackgroundCollider.enabled = false;
		}
		
		// Starts in Idle, which ground taps need before they begin a walk.
		UpdateInteractionType(FeedInteractType.Idle);
		
		// GameObject.Find only returns active objects, so the balloon is looked up before it is
		// hidden; StartFlyInteraction reactivates it through this stored reference.
		mCameraMoveParentObject = GameObject.Find("party@gift_camera");
		mCameraMovePathObject = GameObject.Find("Camera001");
		mCameraMoveFocusObject = GameObject.Find("Camera001.Target");
		mCharacterRouteParentObject = GameObject.Find("play_route_002");
		mCharacterRoutePathObject = GameObject.Find("play_route_001");
		mFlyBalloonObject = GameObject.Find("party@gift");
		// The pelvis transform is the anchor PlayUpdate uses to place the fly particles and speed
		// lines.
		mEffectPos = mCharacterTrans.FindChild("Horse001Pelvis");
		mFlyBalloonObject.SetActive(false);
	}
	
	/// <summary>
	/// Reverses the changes InitContent made, removes nozzle and food interaction objects, then
	/// lets the base class finish cleanup.
	/// </summary>
	protected override void CleanContent()
	{
		if (mMainCameraLight!=null)
		{
			mMainCameraLight.gameObject.SetActive(true);
		}

		if (mBackgroundCollider!=null)
		{
			mBackgroundCollider.enabled = true;
		}

		if (mNozzleController!=null)
		{
			mNozzleController.DestroyCharacterNozzleParticleSystem();
		}

		mFoodController.DestroyAllInteractionObjects();
		mFoodController.ClearWillEatFood();

		// Turns IsCanShowParkTime back on when leaving the scene if it was off.
		if (!mData.IsCanShowParkTime) {
			mData.IsCanShowParkTime = true;
		}

		pEntryScenePara = null;

		base.CleanContent();
	}

	protected override void PlayStart()
	{
		base.PlayStart();
	}
	/// <summary>
	/// Runs every frame and does the per-status work: an idle timer in Play, camera and effect
	/// following in Fly, and nozzle aiming in Nozzle.
	/// </summary>
	protected override void PlayUpdate(){
		base.PlayUpdate();
		
		switch (mPlayStatus) {
			case PlayStatus.Play:
				if (CurrentIsInteractionType(FeedInteractType.Idle))
				{
					mCharacterIdleTimes+=Time.deltaTime;
					// The timer wraps back to 0 once it passes 6 seconds.
					if (mCharacterIdleTimes>(6))
					{
						mCharacterIdleTimes = 0;
					}
				}
				else
				{
					mCharacterIdleTimes = 0;
				}
				break;
			case PlayStatus.Fly:
				// Because the camera copies the path object each frame, the gift_camera animation
				// started in StartFlyInteraction is what moves the view during flight.
				mMainCamera.transform.position = mCameraMovePathObject.transform.position;
				mMainCamera.transform.LookAt(mCameraMoveFocusObject.transform.position);
			
				if (mFlyCharacterParticleSystem!=null)
				{
					// Both effects are placed at fixed offsets from the pelvis each frame, and the
					// speed lines face opposite the pelvis's right axis so they trail the flight.
					mFlyCharacterParticleSystem.gameObject.transform.position = mEffectPos.position + new Vector3(0, 0, 0.6f);
				}
				if (mFlySpeedLineObject!=null)
				{
					mFlySpeedLineObject.position = mEffectPos.position + new Vector3(0, -0.7f, 0.2f);
					mFlySpeedLineObject.forward = -mEffectPos.right;
				}
				break;
			case PlayStatus.Nozzle:
				GameObject nozzle = mFoodController.GetInteractionObject(GameFeedCategory.Nozzle);
				if (nozzle!=null)
				{
					// The aim point takes the character's x and z but the nozzle's own y, so the
					// look direction stays level; with the nozzle at (1, 2, 0) and the character
					// at (0, 0, 0), the point is (0, 2, 0) and the direction is (-1, 0, 0).
					Vector3 farPosition = new Vector3(mCharacterRootTrans.position.x,
					                                  nozzle.transform.position.y,
					                                  mCharacterRootTrans.transform.position.z);
					Vector3 lookAtDirection = farPosition - nozzle.transform.position;
					Quaternion startRotation = Quaternion.LookRotation(lookAtDirection);
					// A fixed (-90, 180, 0) euler offset is added to the level look rotation
					// before it is applied to the nozzle.
					startRotation.eulerAngles += new Vector3(-90,180,0);
					nozzle.transform.rotation = startRotation;
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// False while a category switch is in progress, so new drag interactions are refused.
	/// </summary>
	private bool SceneAllowInteract
	{
		get
		{
			if (mSwitchingCategory)
			{
				return false;
			}
			return true;
		}
	}
	#region Drag Button Click Events
	/// <summary>
	/// Scrolls the category panel to the page holding the chosen category's drag button, plays the
	/// icon tween, then hands the switch to the base class.
	/// </summary>
	protected override void SwitchToCateory(GameFeedCategory pCategpry)
	{
		Transform nDragButtonTrans = GetDragButtonTrans(pCategpry);
		GameDragViewArrowButton nUpButton = null;
		GameDragViewArrowButton nDownButton = null;
		GameDragViewArrowButton [] tButtons = mUiCategoryPanel.GetComponentsInChildren<GameDragViewArrowButton>();
		foreach (GameDragViewArrowButton nButton in tButtons)
		{
			// Names are compared in lowercase, "up" is tested before "down", and when several
			// buttons match, the last one found wins.
			string nName = nButton.name.ToLower();
			if (nName.Contains("up"))
			{
				nUpButton = nButton;
			}
			else if (nName.Contains("down"))
			{
				nDownButton = nButton;
			}
		}
		// A button in the first grid presses the up arrow and one in the second grid presses the
		// down arrow; a button in neither grid scrolls nothing.
		if (NGUITools.IsChild(mPage1Grid.transform,nDragButtonTrans))
		{
			nUpButton.Move();
		}
		else if (NGUITools.IsChild(mPage2Grid.transform,nDragButtonTrans))
		{
			nDownButton.Move();
		}

		// The tween found on the button's icon child is played forward.
		GameObject UiCategroyIcon = nDragButtonTrans.FindChild ("Container/Sprite - Icon").gameObject;
		UIPlayTween itween = UiCategroyIcon.GetComponent<UIPlayTween> ();

		itween.Play (true);

		base.SwitchToCateory (pCategpry);
	}	//Button Drag and Click Events
	
	/// <summary>
	/// A press reaches the base class only when CheckCategory approves the category under the feed
	/// scene limitation, while a release always reaches it, so a release is never lost.
	/// </summary>
	protected override void OnPressItem(GameObject go, bool isPressed)
	{
		GameFeedDragFrameButton nButton = go.GetComponent<GameFeedDragFrameButton>();
		GameFeedDragFrameButtonData nButtonData = (GameFeedDragFrameButtonData)nButton.ItemData;

		if (isPressed && CheckCategory(nButtonData.Category,GameStoreProductId.SceneLimitation_Feed)) {
			base.OnPressItem (go, isPressed);
		}

		if (!isPressed) {
			base.OnPressItem(go,isPressed);
		}
	}
	
#region ButtonDrag
	/// <summary>
	/// Starts the chosen category's interaction as soon as the drag begins; nozzle drags then go to
	/// the nozzle controller and everything else goes to the base handler.
	/// </summary>
	protected override void OnDragItemStart(GameObject go)
	{
		if (!mAllowDragButton)
		{
			return;
		}

		// The lock and the button's AllowDragItem are cleared before the SceneAllowInteract check,
		// so a drag that begins during a category switch stays shut out until OnDragItemEnd frees
		// the lock; update and end do nothing for the button while AllowDragItem is false.
		mAllowDragButton = false;
		GameFeedDragFrameButton nButton = go.GetComponent<GameFeedDragFrameButton>();
		nButton.AllowDragItem = false;
		
		if (!SceneAllowInteract)
		{
			return;
		}

		GameFeedDragFrameButtonData nButtonData = (GameFeedDragFrameButtonData)nButton.ItemData;
		StartFeedInteraction(nButtonData.Category,true);

		// Nozzle drags skip the base handler and feed the started phase and touch position to the
		// nozzle controller.
		if (nButtonData.Category == GameFeedCategory.Nozzle)
		{
			if (mNozzleController!=null)
			{
				mNozzleController.OnProcessUIDragNozzle(ContinuousGesturePhase.Started, UICamera.currentTouch.pos);
			}
			return;
		}
		
		base.OnDragItemStart(go);
	}
	
	/// <summary>
	/// Follows a non-nozzle drag in world space, marks the drag as broken when the item gets near
	/// the character, then passes the update to the base class.
	/// </summary>
	protected override void OnDragItemUpdate(GameObject go, Vector2 delta)
	{
		GameFeedDragFrameButton nButton = go.GetComponent<GameFeedDragFrameButton>();
		if (!nButton.AllowDragItem)
		{
		    return;
		}
		
		GameFeedDragFrameButtonData nButtonData = (GameFeedDragFrameButtonData)nButton.ItemData;

		// Nozzle drags only forward the updated phase, before the IsDragingItem check.
		if (nButtonData.Category == GameFeedCategory.Nozzle)
		{
			if (mNozzleController!=null)
			{
				mNozzleController.OnProcessUIDragNozzle(ContinuousGesturePhase.Updated, UICamera.currentTouch.pos);
			}
			return;
		}

		if (!nButton.IsDragingItem)
		{
		    return;
		}

		Vector3 tTouchPos = UICamera.currentTouch.pos;
		// The screen touch is projected into the world at the character's z, so it can be compared
		// with the character's x.
		mDragPosition = RenreRia.GlobalCommon.TallenorGlobalDefs.GetWorldPos(mMainCamera,tTouchPos,mCharacterRootTrans.position.z);
		mLastTouchPosition = UICamera.currentTouch.pos;

		// This runs on every update while the item stays in range, so the audio can play more than
		// once in one drag; DragIsBreaked is what StartInteraction later reads to let the prop
		// routine run.
		if (ShouldTriggerInteraction(nButton))
		{
			PlaySceneAudio(new TallenorRoleIdleAnimAudioData("1.06",false));
			nButton.DragIsBreaked = true;
		}
		// Clamped only after the range check, so ShouldTriggerInteraction sees the raw x, but
		// later readers get x within [-1, 1].
		mDragPosition.x = Mathf.Clamp(mDragPosition.x, -1, 1);
		base.OnDragItemUpdate (go, delta);
	}
	
	/// <summary>
	/// Frees the single-drag lock before the AllowDragItem check, so the lock is released even for
	/// a drag that was refused.
	/// </summary>
	protected override void OnDragItemEnd(GameObject go)
	{
		mAllowDragButton = true;

		GameFeedDragFrameButton nButton = go.GetComponent<GameFeedDragFrameButton>();
		if (!nButton.AllowDragItem)
		{
			return;
		}
		
		GameFeedDragFrameButtonData nButtonData = (GameFeedDragFrameButtonData)nButton.ItemData;

		if (nButtonData.Category == GameFeedCategory.Nozzle)
		{
			if (mNozzleController!=null)
			{
				mNozzleController.OnProcessUIDragNozzle(ContinuousGesturePhase.Ended, UICamera.currentTouch.pos);
			}
			return;
		}

		base.OnDragItemEnd(go);
	}
	
	/// <summary>
	/// Decides whether a dragged item is close enough to the character to trigger its interaction;
	/// nozzle items never trigger, and every other category uses a 0.3 threshold on x.
	/// </summary>
	private bool ShouldTriggerInteraction(GameFeedDragFrameButton pItem)
	{
		float nValid = 0.3f;
		GameFeedDragFrameButtonData nButtonData = (GameFeedDragFrameButtonData)pItem.ItemData;
		if (nButtonData.Category == GameFeedCategory.Nozzle)
		{
		    return false;
		}
		
		if (nButtonData.Category == GameFeedCategory.Toyball)
		{
			nValid = 0.3f;
		}
		else if (nButtonData.Category == GameFeedCategory.Radio)
		{
			nValid = 0.3f;
		}
		// Example: drag x 0.2 with the character at x 0.4 gives |−0.2| = 0.2 < 0.3, so it
		// triggers; at drag x 0.0 the gap is 0.4 and this test fails.
		if (Mathf.Abs(mDragPosition.x - mCharacterRootTrans.position.x)<nValid)
		{
			return true;
		}
		// Past x = 1, being on the same side is enough, whatever the gap; for example, character
		// 1.5 and drag 3.0 triggers.
		if (mCharacterRootTrans.position.x>1 && mDragPosition.x > 1)
		{
			return true;
		}
		return false;
	}
#endregion
	#endregion

	//Scene Action Functions
	#region Scene Actions
	public override bool ProcessBackEvent()
	{
		// Returns true on every path: when the base class does not handle the back event, the
		// scene goes to the map.
		if (base.ProcessBackEvent())
		{
			return true;
		}
		
		EnterGameScene(GameSceneId.Map);
		return true;
	}
	
	/// <summary>
	/// Only Scene_Fly is handled here and it enters the indoor feed scene; any other button falls
	/// through to the base class.
	/// </summary>
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		bool nResult = true;
		GameButtonId tButtonId = pButton.ButtonId;
		switch (tButtonId)
		{
			case GameButtonId.Scene_Fly:
			this.EnterGameScene(GameSceneId.FeedIndoor);
				break;
			default:
			    nResult = false;
				break;
		}
		if (!nResult)
		{
			nResult = base.ProcessButtonClick(pButton);
		}

		return nResult;
	}

	protected override void InitSceneGestureTypes ()
	{
		base.InitSceneGestureTypes ();
		// Adds tap, drag, pinch, down and up to whatever gesture types the base class enabled.
		mValidGestureTypes |= RenreRia.SceneManagement.TallenorGestureType.Tap | RenreRia.SceneManagement.TallenorGestureType.Drag | 
				TallenorGestureType.Pinch | TallenorGestureType.Down | TallenorGestureType.Up;
	}


	//Gesture Process Functions
	protected override bool AllowSceneTouch
	{
		get { return base.AllowSceneTouch;
		}
	}
	
	/// <summary>
	/// Always returns true once the base class has declined, so taps never pass further; the active
	/// mode decides what a tap means before the normal per-object handling runs.
	/// </summary>
	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		if (base.ProcessSceneTapAfterBase(pTapGesture))
		{
			return true;
		}
		
		RaycastHit tRaycastHit;
		FeedTouchObject tTouchObject = CheckTouchObject(pTapGesture.Position,out tRaycastHit);
		
		Debug.Log("[Feed Scene] Touch Postion : "+tTouchObject);
		
		// In nozzle mode, a tap on anything except the character or the nozzle asks the controller
		// to leave the mode.
		if (CurrentIsInteractionType(FeedInteractType.Nozzle))
		{
			//When Playing Nozzle Mode, on end drag nozzle, trigger update position.
			if (tTouchObject != FeedTouchObject.Character && tTouchObject != FeedTouchObject.Nozzle)
			{
				if (mNozzleController!=null)
				{
					mNozzleController.ShouldStopNozzleMode = true;
				}
			}
			return true;
		}
		
		// In stroke mode, a tap off the character asks the stroke controller to stop.
		if (CurrentIsInteractionType(FeedInteractType.Stroke))
		{
			//When Playing Stroke Mode, stop playing animation on end tap character.
			if (tTouchObject != FeedTouchObject.Character)
			{
				if (mStrokeController!=null)
				{
					mStrokeController.ShouldStopStrokeMode = true;
				}
			}
			return true;
		}
		
		// In fly mode, ground and character taps speed up the flying animation, and every other
		// tap is ignored.
		if (CurrentIsInteractionType(FeedInteractType.Fly))
		{
			//When Playing Fly Mode, on tap character mean tap to add fly speed.
			if (tTouchObject == FeedTouchObject.Ground || tTouchObject == FeedTouchObject.Character)
			{
				OnTappedToAddFlySpeed();
			}
			return true;
		}
		
		//On Normal Mode, base on the part of scene on has been tapped.
		//May Has Different Action.
		switch (tTouchObject)
		{
		// Walking starts only from Idle, and the coroutine is not awaited, so the tap handler
		// returns at once.
		case FeedTouchObject.Ground:
			//When on ground, trigger walking action.
			//A non-block action.
			if (CurrentIsInteractionType(FeedInteractType.Idle))
			{
				StartCoroutine(StartWalkInteraction(tRaycastHit.point));
			}
			break;
		// The hit collider's object is passed on as the trinket that was tapped.
		case FeedTouchObject.GroundTrinket:
			//When on ground trinket, trigger rewarding action.
			//A block action.
			InteractGroundTrinket(tRaycastHit.collider.gameObject);
			break;
		case FeedTouchObject.Balloon:
			//When on balloon,trigger ballon animation.
			//A non-block action. 
			mBalloonIsTaped = true;
			break;
		default:
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// With a nozzle controller present, every scene drag the base does not take goes to it and
	/// counts as handled; without one, the method returns false.
	/// </summary>
	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if (base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}
		
		if (mNozzleController!=null)
		{
			mNozzleController.OnProcessSceneDragNozzle(pDragGesture);
			return true;
		}
		return false;
	}
	
	protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
	{
		if (base.ProcessScenePinchAfterBase(pPinchGesture))
		{
			return true;
		}
		
		// Only the end of a pinch is reported as a used gesture; every phase counts as handled.
		switch (pPinchGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			break;
		case ContinuousGesturePhase.Updated:
			break;
		case ContinuousGesturePhase.Ended:
			mGameMainController.GesturePromptGestureUsed(SceneId,TallenorGestureType.Pinch);
			break;
		}
		return true;
	}
	#endregion
	
	/// <summary>
	/// Maps a feed category to its interaction type; categories with no case here, such as Nozzle,
	/// Toyball and Radio, go on with FeedInteractType.None, which has no routine in
	/// StartInteraction's dispatch.
	/// </summary>
	protected override void StartFeedInteraction(GameFeedCategory pCategory, bool pFromDrag){
		FeedInteractType nType = FeedInteractType.None;
		switch(pCategory)
		{
		case GameFeedCategory.Trumpet:
			nType = FeedInteractType.Trumpet;
			break;
		case GameFeedCategory.Headset:
			nType = FeedInteractType.Headset;
			break;
		case GameFeedCategory.Book:
			nType = FeedInteractType.Book;
			break;
		case GameFeedCategory.Dummy:
			nType = FeedInteractType.Dummy;
			break;
		case GameFeedCategory.Draw:
			nType = FeedInteractType.Draw;
			break;
		case GameFeedCategory.Mirror:
			nType = FeedInteractType.Mirror;
			break;
		case GameFeedCategory.Stroke:
			nType = FeedInteractType.Stroke ;
			break;

		case GameFeedCategory.mCamera:
			nType = FeedInteractType.mCamera;
			break;
		case GameFeedCategory.Kiss:
			nType = FeedInteractType.Kiss;
			break;

		default:
			break;
		}
		StartCoroutine(CheckAndStartInteraction(nType,pCategory, pFromDrag));
	}

	/// <summary>
	/// Guards and prepares a switch to a new interaction: it winds down the current nozzle or
	/// stroke mode, stops walking, checks the category's remaining count, then runs
	/// StartInteraction to completion.
	/// </summary>
	private IEnumerator CheckAndStartInteraction(FeedInteractType pInteractType, GameFeedCategory pCategory, bool pFromDrag)
	{
		// A second request that arrives while a switch is running is dropped, and the flag stays
		// owned by the first request.
		if (mSwitchingCategory)
		{
			yield break;
		}
		
		mSwitchingCategory = true;

		// Asking for the type that is already running does nothing.
		if (CurrentIsInteractionType(pInteractType))
		{
			mSwitchingCategory = false;
			yield break;
		}
		
		// Nozzle mode is asked to stop, and the coroutine waits frame by frame until the type is
		// back to Idle.
		if (CurrentIsInteractionType(FeedInteractType.Nozzle))
		{
			if (mNozzleController!=null)
			{
				mNozzleController.ShouldStopNozzleMode = true;
			}
			while (!CurrentIsInteractionType(FeedInteractType.Idle))
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else if (CurrentIsInteractionType(FeedInteractType.Stroke))
		{
			// Stroke mode waits for Idle only when a stroke controller exists; without one it goes
			// on at once.
			if (mStrokeController!=null)
			{
				mStrokeController.ShouldStopStrokeMode = true;
				while (!CurrentIsInteractionType(FeedInteractType.Idle))
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}
		else
		{
			{
				// Any other non-idle type, such as a running prop routine, refuses the new
				// request.
				if (!CurrentIsInteractionType(FeedInteractType.Idle))
				{
					mSwitchingCategory = false;
					yield break;
				}
			}
		}
		
		//Stop character current actions.
		mWalkController.StopMove(false);
		
		// The prompt hides in its own coroutine and is not awaited.
		if (IsFeedPromptVisible())
		{
			StartCoroutine(HideFeedPrompt());
		}
		
		bool allowInteraction = true;
		// The remaining-count check reports through a callback, so its result is captured in a
		// local before the coroutine reads it.
		yield return StartCoroutine(CheckCategoryRemainingCount(pCategory,GameStoreProductId.SceneLimitation_Feed,(bool pResult)=>{
			allowInteraction = pResult;
		}));
		if (!allowInteraction)
		{
			mSwitchingCategory = false;
			yield break;
		}
		
		// Waits for the whole interaction so the switching flag covers it and is cleared only
		// afterward.
		yield return StartCoroutine(StartInteraction(pInteractType,pCategory,pFromDrag));
		
		mSwitchingCategory = false;
	}
	
	/// <summary>
	/// Sets the interaction type, waits for walking and any button drag to finish, runs the
	/// matching prop routine, charges one use of the category, and always returns to Idle.
	/// </summary>
	private IEnumerator StartInteraction(FeedInteractType pInteractType,GameFeedCategory pCategory, bool pFromDrag)
	{
		// The type is set before any waiting, so tap handling and other requests already see the
		// new mode.
		UpdateInteractionType(pInteractType);

		while (mWalkController.IsWalkingStatus)
		{
			yield return new WaitForEndOfFrame();
		}
		
		HideFeedCategoryPanel();
		
		bool continueInteraction = true;
		// Nozzle has no drag-button wait here because its drag goes to the nozzle controller.
		if (pCategory == GameFeedCategory.Nozzle)
		{
		}
		else
		{
			Transform tDragingButtonTrans = GetDragButtonTrans(pCategory);
			if (tDragingButtonTrans!=null)
			{
				GameFeedDragFrameButton tDragingButton = tDragingButtonTrans.GetComponent<GameFeedDragFrameButton>();
				bool tDragFromButton = false;
				// If the request came from a live button drag, the routine waits for the drag to
				// end; a drag that never came near the character (DragIsBreaked false) cancels the
				// routine and charges no use.
				if (tDragingButton.IsDragingItem)
				{
					tDragFromButton = true;
				}
				while (tDragingButton.IsDragingItem)
				{
					yield return new WaitForEndOfFrame();
				}
				if (tDragFromButton && !tDragingButton.DragIsBreaked)
				{
					continueInteraction = false;
				}
			}
		}

		if (continueInteraction)
		{
			//Choose Which type of interaction.
			switch(pInteractType)
			{
			case FeedInteractType.Stroke:
				yield return StartCoroutine(StartStrokeInteraction());
				break;
			case FeedInteractType.Fly:
				yield return StartCoroutine(StartFlyInteraction());
				break;
			case FeedInteractType.Kiss:
				yield return StartCoroutine(StartKissInteraction());
				break;
			case FeedInteractType.Trumpet:
				yield return StartCoroutine(StartTrumpetInteraction());
				break;
			case FeedInteractType.Headset:
				yield return StartCoroutine(StartHeadsetInteraction());
				break;
			case FeedInteractType.Book:
				yield return StartCoroutine(StartBookInteraction());
				break;
			case FeedInteractType.Dummy:
				yield return StartCoroutine(StartDummyInteraction());
				break;
			case FeedInteractType.Draw:
				yield return StartCoroutine(StartPaintInteraction());
				break;
			case FeedInteractType.Mirror:
				yield return StartCoroutine(StartMirrorInteraction());
				break;
			case FeedInteractType.mCamera:
				yield return StartCoroutine(StartCameraInteraction());
				break;
			}
			
			// One use is charged after the dispatch even when the type matched no case, and the
			// count display is refreshed.
			mData.AddFeedRemainingCount(pCategory,-1);
			UpdateCategroyRemainingCount(pCategory);
		}
		// Reached on every path that finishes, including a cancelled drag.
		UpdateInteractionType(FeedInteractType.Idle);
	}
	
	
	/// <summary>
	/// Walks the character to a random point within 3 units of where it stands and finishes when
	/// the walk controller reports arrival.
	/// </summary>
	private IEnumerator CharacterAutoRandomWalk()
	{
		Vector3 targetPos =RandomPosition(mCharacterRootTrans.position,3);
		yield return StartCoroutine(mWalkController.WaitForMoveToTarget(targetPos));
	}
	
	//Check and process tap object by position.
	private FeedTouchObject CheckTouchObject(Vector3 pScreenPosition, out RaycastHit pRaycastHit){
		//try to touch anything, get FeedTouchObject
		
		Ray ray = mMainCamera.ScreenPointToRay(pScreenPosition);
		RaycastHit rayHit;
		// The ray uses the camera's far clip distance and culling mask; checks run in order: pop
		// effect component, floor names, the three tags, then the character root itself, so a hit
		// on one of the character's child colliders is not reported as Character.
		if (Physics.Raycast(ray, out rayHit, mMainCamera.farClipPlane, mMainCamera.cullingMask)){
			pRaycastHit = rayHit;
			
			GameFeedPopEffect nPopEffect = rayHit.collider.gameObject.GetComponent<GameFeedPopEffect>();
			if (nPopEffect != null)
			{
				return FeedTouchObject.StrengthPop;
			}
			
			if (rayHit.collider.gameObject.name == "feed_floor" || rayHit.collider.gameObject.name == "Cube")
			{
				return FeedTouchObject.Ground;
			}
			else if (rayHit.collider.gameObject.tag == "Feed_Nozzle")
			{
				return FeedTouchObject.Nozzle;
			}
			else if (rayHit.collider.gameObject.tag == "Feed_Balloon")
			{
				return FeedTouchObject.Balloon;
			}
			else if (rayHit.collider.gameObject.tag == "Feed_GroundTrinket")
			{
				return FeedTouchObject.GroundTrinket;
			}
			else if (rayHit.collider.gameObject.transform == mCharacterRootTrans)
			{
				return FeedTouchObject.Character;
			}
		}
		
		// With no hit, the out value is a default RaycastHit and None is returned.
		pRaycastHit = new RaycastHit();
		return FeedTouchObject.None;
	}
	
	/// <summary>
	/// Returns the point on the start-to-end segment that stops pOffsetWithCharacter short of the
	/// end; with a distance of 2 and an offset of 0.6, the factor is 1.4 and the Lerp t is 0.7.
	/// When the distance is below the offset, t is negative, and Vector3.Lerp clamps it to the
	/// start.
	/// </summary>
	private Vector3 GetInteractObjectTargetPosition(Vector3 pStartPostion, Vector3 pEndPosition, float pOffsetWithCharacter=0.6f)
	{
		float pVectDistance = Vector3.Distance(pStartPostion, pEndPosition);
		
		float factor = pVectDistance-pOffsetWithCharacter;
		
		Vector3 targetPosition = Vector3.Lerp(pStartPostion,
		                                      pEndPosition,
		                                      factor/pVectDistance);
		
		return targetPosition;
	}
	
	/// <summary>
	/// Plays the kiss particles on the character at a fixed local offset and removes them once the
	/// last particle can have died.
	/// </summary>
	private IEnumerator ShowKissCharacterParticleSystemEffect()
	{
		if (kissCharacterParticleSystemPrefab == null)
		{
			yield break;
		}
		
		Transform kissParticleSystemTrans = AddDynamicChildObject<Transform>(mCharacterRootTrans.gameObject, kissCharacterParticleSystemPrefab);
		kissParticleSystemTrans.localPosition = new Vector3(0, 0.81f, 0.23f);
		
		ParticleSystem characterKissParticleSystem = kissParticleSystemTrans.GetComponent<ParticleSystem>();
		characterKissParticleSystem.Play();

		// Waiting for duration plus start lifetime lets the last emitted particles finish; for
		// example, 2 s plus 1.5 s gives 3.5 s.
		float duration = characterKissParticleSystem.duration+characterKissParticleSystem.startLifetime;
		yield return new WaitForSeconds(duration);
		
		RemoveDynamicChildObject(kissParticleSystemTrans.gameObject);
	}
	
	/// <summary>
	/// Plays every Animation under the heart prefab and removes the object after the longest clip;
	/// with no Animation children the wait is zero.
	/// </summary>
	private IEnumerator ShowHeartCharacterAdditionalAnimEffect()
	{
		if (heartCharacterAdditionalAnimPrefab == null)
		{
			yield break;
		}
		
		Transform heartAdditionalAnimTrans = AddDynamicChildObject<Transform>(mCharacterRootTrans.gameObject, heartCharacterAdditionalAnimPrefab);
		Animation[] heartAdditionalAnimations = heartAdditionalAnimTrans.GetComponentsInChildren<Animation>();
		
		float duration = 0;
		foreach(Animation anim in heartAdditionalAnimations)
		{
			anim.Play();
			duration = Mathf.Max(anim.clip.length,duration);
		}
		yield return new WaitForSeconds(duration);
		
		RemoveDynamicChildObject(heartAdditionalAnimTrans.gameObject);
	}
	
	/// <summary>
	/// Samples a point in a circle of pRadius around pCenter on the xz plane, using the character's
	/// y and then adding the center; with center (1, 0, 2), radius 3 and sample (0.4, −0.2), the
	/// result is (2.2, y, 1.4).
	/// </summary>
	public Vector3 RandomPosition(Vector3 pCenter ,float pRadius)
	{
		Vector2 pv = UnityEngine.Random.insideUnitCircle*pRadius;
		Vector3 target = new Vector3(pv.x,mCharacterRootTrans.position.y,pv.y);
		target+=pCenter;
		return target;
	}
	
	/// <summary>
	/// Executive actions are allowed only in Idle, whatever type is asked for.
	/// </summary>
	protected override bool AllowExecutiveAction (FeedInteractType pType)
	{
		if (!CurrentIsInteractionType(FeedInteractType.Idle))
		{
			return false;
		}
		return true;
	}
	

	//Play Props Interaction Methods
	private IEnumerator StartPlayPropInteraction(GameFeedCategory type)
	{
		yield return null;
	}
	
	/// <summary>
	/// Kiss routine: reports use, moves the camera close over 1 s, shows and animates the kiss
	/// object, plays the character animation, returns the camera, runs the strength window, reports
	/// completion, and then destroys the queued effects.
	/// </summary>
	private IEnumerator StartKissInteraction()
	{
		pEntryScenePara["Tool"] = "kiss";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);

		mFeedCameraViewer.enabled = false;
		
		Vector3 camerapos = mMainCamera.transform.position;
		// The camera target is a fixed offset from the character; the rotation tween below turns
		// it to (7, −180, 0) at the same time.
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3( -0.39f,1.63f,4.28f);
		// The object is generated at the character but hidden until the camera move ends, then
		// turned to look back along the fixed offset.
		GameObject kiss = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Kiss);	
		Vector3 TargetPosition = mCharacterTrans.position ;
		kiss.SetActive(false);
		kiss.transform.position =TargetPosition;
		
		Vector3 offsetVect = new Vector3(1,0,10);
		setObjectLookAtTarget(kiss, mCharacterTrans.position - offsetVect,false,true);
		
		CharacterLookAtTarget(TargetPosition+offsetVect);	
		
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
		// Matches the 1 s camera tweens.
		yield return new WaitForSeconds(1f);
		kiss.SetActive(true);
		kiss.GetComponent<Animation>().Play("party_kiss");
		
		// The particle effect is added 4 s later by a coroutine that runs alongside and lands in
		// mNeedCleanGameobject for the cleanup at the end.
		StartCoroutine(generKissEffect( 4));
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionmKiss,1.0f,true));
		mFoodController.DestroyInteractionObject(GameFeedCategory.Kiss);
		
		// Only the camera position is tweened back; the viewer is re-enabled with the rotation
		// left as the close-up set it.
		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		CharacterLookAtTarget(camerapos);	
		// The add-strength flags stay set for mGerStrengthTime seconds after AddCategoryStrength
		// starts.
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;		
		AddCategoryStrength (GameFeedCategory.Kiss,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);
		mInteractingAddStrength = false;
		mBeginInteractAddStrength = false;
	
	

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
		// A second later, everything queued in mNeedCleanGameobject is destroyed and the list is
		// emptied.
		yield return new WaitForSeconds(1);
		foreach(GameObject go in mNeedCleanGameobject){
				Destroy(go)	;	
		}
		mNeedCleanGameobject.Clear();
	}
	/// <summary>
	/// Waits the given delay, then parents the kiss particle prefab loaded from Resources to the
	/// character and queues it for cleanup.
	/// </summary>
	private IEnumerator generKissEffect(float delytime ){
		yield return new WaitForSeconds(delytime);
		GameObject kisseffect = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(mCharacterTrans.gameObject,Resources.Load("Particle_kiss") as GameObject);	
		kisseffect.transform.localPosition = new Vector3(-0.1f, 1.3f, 0.29f);
		kisseffect.transform.localEulerAngles = new Vector3(-90,0,0);
		mNeedCleanGameobject.Add(kisseffect);
	}
	/// <summary>
	/// Trumpet routine: the prop slides in from the drag height, the camera closes in, the radio
	/// dance audio replaces the background music during the animation, and then the camera returns
	/// and the strength window runs.
	/// </summary>
	private IEnumerator StartTrumpetInteraction()
	{
		pEntryScenePara["Tool"] = "trumpt";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_useitem, pEntryScenePara);
		mFeedCameraViewer.enabled = false;
		Vector3 camerapos = mMainCamera.transform.position;
		CharacterLookAtTarget(camerapos);	
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3(0f,1.4f,4.06f);
		GameObject trumpet = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Trumpet);
			
		Vector3 TargetPosition = mCharacterTrans.position ;
		// The start point keeps the character's x and z but uses the height of the last drag, so
		// the prop drops or rises into place over 0.2 s.
		Vector3 StartPosition = new Vector3(TargetPosition.x,mDragPosition.y,TargetPosition.z);

		trumpet.transform.position = StartPosition;

		Vector3 offsetVect = new Vector3(0,0,1);
		setObjectLookAtTarget(trumpet,mCharacterTrans.position - offsetVect,false,true);
		CharacterLookAtTarget(TargetPosition + offsetVect);	

		iTween.MoveTo(trumpet,iTween.Hash("position",TargetPosition,"time",0.2f));	
		yield return new WaitForSeconds(0.2f);
		
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
		yield return new WaitForSeconds(1f);
		// Background music is stopped only when dance audio data exists, and it is resumed only
		// under the same check after the animation.
		if (mData.animRadioDanceAudioData!=null)
		{
			mGameMainController.StopBgMusic();
			GameGlobalDefs.PlayAudioSource(mCharacterTrans.gameObject,mData.animRadioDanceAudioData.AudioResourceName,mData.animRadioDanceAudioData.AudioIsLoop);
		}
		
		trumpet.GetComponent<Animation>().Play();
			
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionTrumpet,1.0f,true));
		
		if (mData.animRadioDanceAudioData!=null)
		{
			GameGlobalDefs.StopAudioSource(mCharacterTrans.gameObject,mData.animRadioDanceAudioData.AudioResourceName);
			mGameMainController.ResumeBgMusic();
		}
		mFoodController.DestroyInteractionObject(GameFeedCategory.Trumpet);
		
		
		
		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		// The flags are cleared after the strength wait and cleared again after the extra second.
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;		
		AddCategoryStrength (GameFeedCategory.Trumpet,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);
		mInteractingAddStrength = false;
		mBeginInteractAddStrength = false;

		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;
		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}
	
	/// <summary>
	/// Headset routine: the headset is placed at the character hidden, a music particle is parented
	/// to it, and it appears and animates once the camera tween ends.
	/// </summary>
	private IEnumerator StartHeadsetInteraction()
	{
		mFeedCameraViewer.enabled = false;
		pEntryScenePara["Tool"] = "headset";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);
		Vector3 camerapos = mMainCamera.transform.position;
		CharacterLookAtTarget(camerapos);	
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3(0f,1.46f,4.39f);
		GameObject headset = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Headset);
			
		Vector3 TargetPosition = mCharacterTrans.position ;
		Vector3 StartPosition = new Vector3(TargetPosition.x,mDragPosition.y,TargetPosition.z);
		
		headset.transform.position =TargetPosition;
		// Kept hidden until the 1 s camera move has finished.
		headset.SetActive(false);

		Vector3 offsetVect = new Vector3(0.2f,0,1);
				
		setObjectLookAtTarget(headset,mCharacterTrans.position - offsetVect,false,true);
		
		CharacterLookAtTarget(TargetPosition+offsetVect);	

		// Parented to the headset, so the particle moves with it.
		GameObject musiceffect = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(headset,Resources.Load("Particle_music") as GameObject);	
		musiceffect.transform.localPosition = new Vector3(0.4f, 1.3f, 0.27f);
		musiceffect.transform.localEulerAngles = new Vector3(-90,0,0);

		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
		yield return new WaitForSeconds(1f);
		
		headset.SetActive(true);
		headset.GetComponent<Animation>().Play();

		// Here the add-strength flags are set before the animation and stay set until one second
		// after the strength wait.
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;		
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionHeadset,1.0f,true));

		mFoodController.DestroyInteractionObject(GameFeedCategory.Headset);
		
		

		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		AddCategoryStrength (GameFeedCategory.Headset,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);

		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}
	
	/// <summary>
	/// Book routine: slides the book in from the drag height, moves the camera close, plays the
	/// animations with the add-strength flags set, then returns the camera and runs the strength
	/// window.
	/// </summary>
	private IEnumerator StartBookInteraction()
	{
		pEntryScenePara["Tool"] = "book";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);
		mFeedCameraViewer.enabled = false;
		
		Vector3 camerapos = mMainCamera.transform.position;
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3( 0f,1.62f,5.08f);
		GameObject book = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Book);
			
		Vector3 TargetPosition = mCharacterTrans.position ;
		Vector3 StartPosition = new Vector3(TargetPosition.x,mDragPosition.y,TargetPosition.z);

		book.transform.position = StartPosition;
		
		Vector3 offsetVect = new Vector3(1,0,1.5f);
		setObjectLookAtTarget(book,mCharacterTrans.position - offsetVect,false,true);
		CharacterLookAtTarget(TargetPosition + offsetVect);	

		iTween.MoveTo(book,iTween.Hash("position",TargetPosition,"time",0.2f));
		
		yield return new WaitForSeconds(0.2f);
		
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
				
		yield return new WaitForSeconds(1f);
		
		book.GetComponent<Animation>().Play();
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;		
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionBook,1.0f,true));
		
		mFoodController.DestroyInteractionObject(GameFeedCategory.Book);
		
		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		CharacterLookAtTarget(camerapos);	

		AddCategoryStrength (GameFeedCategory.Book,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);

		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}	
	
	/// <summary>
	/// Dummy routine: same sequence as the book, with its own camera offset and facing offset.
	/// </summary>
	private IEnumerator StartDummyInteraction()
	{
		pEntryScenePara["Tool"] = "Dummy";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);
		mFeedCameraViewer.enabled = false;
		
		Vector3 camerapos = mMainCamera.transform.position;
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3( 0.10f,1.71f,5.65f);
		GameObject dummy = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Dummy);
			
		Vector3 TargetPosition = mCharacterTrans.position ;
		Vector3 StartPosition = new Vector3(TargetPosition.x,mDragPosition.y,TargetPosition.z);

		dummy.transform.position = StartPosition;
		
		Vector3 offsetVect = new Vector3(1,0,0.4f);
		setObjectLookAtTarget(dummy,mCharacterTrans.position - offsetVect,false,true);
		CharacterLookAtTarget(TargetPosition + offsetVect);	

		iTween.MoveTo(dummy,iTween.Hash("position",TargetPosition,"time",0.2f));
		
		yield return new WaitForSeconds(0.2f);
		
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
				
		yield return new WaitForSeconds(1f);
		
		dummy.GetComponent<Animation>().Play();
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;		
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionDummy,1.0f,true));
		
		mFoodController.DestroyInteractionObject(GameFeedCategory.Dummy);
		
		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		CharacterLookAtTarget(camerapos);	
		AddCategoryStrength (GameFeedCategory.Dummy,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);
		
		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}
	
	/// <summary>
	/// Paint routine: puts a randomly chosen picture on the easel page, shows a helper figure
	/// alongside the drawing prop, and floats the prop away after the animation.
	/// </summary>
	private IEnumerator StartPaintInteraction()
	{
		mFeedCameraViewer.enabled = false;
		pEntryScenePara["Tool"] = "paint";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);
		Vector3 camerapos = mMainCamera.transform.position;
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3( 0.27f,1.52f,5.05f);

		GameObject draw = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Draw);
		
		// Random.Range with int bounds excludes the upper bound, so the suffix is 1, 2 or 3.
		string paintpageName = "party_item_04_"+UnityEngine.Random.Range(1,4);
		// The page mesh is always the same child, and only its texture changes.
		Transform paintPage = draw.transform.FindChild("Bone095/party_item_04_2");
		
		// Reading .material gives this renderer its own material instance, so the texture change
		// affects only this page.
		Material paintMeterial = paintPage.GetComponent<MeshRenderer>().material;
		Texture curDrawPic = Resources.Load(paintpageName,typeof(Texture)) as Texture;
		paintMeterial.SetTexture("_MainTex",curDrawPic);

		// The figure loaded from Resources starts inactive with its animation stopped, so it does
		// not play before the camera arrives.
		GameObject girl = 	RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(mFeedSceneRootTrans.gameObject,Resources.Load("girl_bone") as GameObject);
		girl.SetActive(false);
		Animation  girlanim = girl.GetComponent<Animation>();
		if(girlanim!=null){
			girlanim.playAutomatically = false;
			girlanim.Stop();	
		}
		// Waits briefly before placing and turning the objects.
		yield return new WaitForSeconds(0.1f);
		
		Vector3 TargetPosition = mCharacterTrans.position ;
		draw.SetActive(false);
		draw.transform.position = TargetPosition;

		girl.transform.position = TargetPosition;
		
		Vector3 offsetVect = new Vector3(1,0,1.4f);
		setObjectLookAtTarget(draw,mCharacterTrans.position - offsetVect,false,true);
		setObjectLookAtTarget(girl,mCharacterTrans.position - offsetVect,false,true);
		
		CharacterLookAtTarget(TargetPosition + offsetVect);	
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
				
		yield return new WaitForSeconds(1f);
		girl.SetActive(true);
		draw.GetComponent<Animation>().Play();
		// The figure's party_draw clip starts together with the prop's animation.
		girlanim.Play("party_draw");
		draw.SetActive(true);

		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionDraw,1.0f,true));
		
		Vector3 dissappearPos = draw.transform.position + Vector3.up*10;
		yield return new WaitForSeconds(1);
		// The prop rises 10 units over 1 s before it is destroyed, then the figure is removed.
		iTween.MoveTo(draw,dissappearPos,1f);
		yield return new WaitForSeconds(1);
		mFoodController.DestroyInteractionObject(GameFeedCategory.Draw);
		Destroy(girl);
		yield return new WaitForEndOfFrame();
		
		mFeedCameraViewer.enabled = true;
		
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		CharacterLookAtTarget(camerapos);	
		AddCategoryStrength (GameFeedCategory.Draw,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);
		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}
	
	/// <summary>
	/// Mirror routine: places the mirror at the character hidden, closes in with the camera, shows
	/// and animates it, then returns the camera and runs the strength window.
	/// </summary>
	private IEnumerator StartMirrorInteraction()
	{
		pEntryScenePara["Tool"] = "mirror";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);
		mFeedCameraViewer.enabled = false;
		
		Vector3 camerapos = mMainCamera.transform.position;
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3( 0.45f,1.48f,5.04f);
		GameObject mirror = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.Mirror);
			
		Vector3 TargetPosition = mCharacterTrans.position ;
		Vector3 StartPosition = new Vector3(TargetPosition.x,mDragPosition.y,TargetPosition.z);

		mirror.transform.position = TargetPosition;
		
		Vector3 offsetVect = new Vector3(1,0,0.1f);
		setObjectLookAtTarget(mirror,mCharacterTrans.position - offsetVect,false,true);
		CharacterLookAtTarget(TargetPosition + offsetVect);	
		mirror.SetActive(false);
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
				
		yield return new WaitForSeconds(1f);
		
		mirror.GetComponent<Animation>().Play();
		mirror.SetActive(true);
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionMirror,1.0f,true));
		
		mFoodController.DestroyInteractionObject(GameFeedCategory.Mirror);

		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		CharacterLookAtTarget(camerapos);	
		AddCategoryStrength (GameFeedCategory.Mirror,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);
	
		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}	
	
	/// <summary>
	/// Camera routine: the prop flies in to a point 2 units from the character, flashes twice with
	/// sounds, the character plays two animations with dizzy and blink effects between them, and
	/// then the prop rises away.
	/// </summary>
	private IEnumerator StartCameraInteraction()
	{
		pEntryScenePara["Tool"] = "camera";
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_useitem, pEntryScenePara);
		mFeedCameraViewer.enabled = false;
		
		Vector3 camerapos = mMainCamera.transform.position;
		Vector3 cameratargetPos = mCharacterTrans.position+new Vector3(0.28f ,1.30f,4.8f);
		GameObject mcamera = mFoodController.GenerateInteractionObject(mFeedSceneRootTrans.gameObject,GameFeedCategory.mCamera);
			
		// The normalized (1, 0, 2) is about (0.447, 0, 0.894), so the prop ends near (0.894, 0,
		// 1.789) from the character.
		Vector3 offsetVect = new Vector3(1,0,2).normalized;
		Vector3 TargetPosition = mCharacterTrans.position + offsetVect * 2;
		Vector3 StartPosition = new Vector3(TargetPosition.x,mDragPosition.y,TargetPosition.z);
		
		// The prop stays hidden during the 1 s camera move and then appears at the drag-height
		// start point.
		mcamera.SetActive(false);
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",cameratargetPos,"time",1f));
		iTween.RotateTo(mMainCamera.gameObject,iTween.Hash("rotation",new Vector3(7,-180,0),"time",1f));
		yield return new WaitForSeconds(1f);
		mcamera.SetActive(true);		
		mcamera.transform.position = StartPosition;
		ParticleSystem camerBlink = mcamera.transform.FindChild("party_camera/camera_blink").GetComponent<ParticleSystem>();
		
		// The flash child is disabled until the character faces the prop, then enabled and played.
		camerBlink.gameObject.SetActive(false);
		setObjectLookAtTarget(mcamera,mCharacterTrans.position - offsetVect,false,true);
		iTween.MoveTo(mcamera,iTween.Hash("position",TargetPosition,"time",0.2f));	
		
		yield return new WaitForSeconds(0.2f);
		CharacterLookAtTarget(TargetPosition);	

		
		yield return new WaitForSeconds(1f);
		mBeginInteractAddStrength = true;
		mInteractingAddStrength = true;
		camerBlink.gameObject.SetActive(true);
		camerBlink.Play();
		if (mMainController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource(this.gameObject,"1.04",false);
		}
		// A copy of the flash is added under the same parent 2 s later, with the same sound.
		StartCoroutine(AddnewCamerBlink(2,camerBlink.gameObject,camerBlink.transform.parent.gameObject ));
		//1st motion
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionmCamera_01,1.0f));
		GameObject temp = GameObject.Find("Bone012");
		GameObject dizzy = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(temp.gameObject,Resources.Load("party_dizzy") as GameObject);
		dizzy.transform.localPosition = new Vector3(0.3f,0.233f,0);
		dizzy.transform.localEulerAngles = new Vector3(0,0,-31);
		mNeedCleanGameobject.Add(dizzy);

		
		//2nd moition
		GameObject blink = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(mMainCamera.gameObject,Resources.Load("blink") as GameObject);
		// The blink particles are parented to the main camera so they stay in view.
		blink.transform.localPosition = new Vector3(-0.03f,0f,0.2f);
		blink.GetComponent<ParticleSystem>().Play();
		if (mMainController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource(this.gameObject,"1.04",false);
		}
		mNeedCleanGameobject.Add(blink);
		yield return StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionmCamera_02,1.0f,true));
		
		// The prop rises 3 units over 0.6 s before the effects and the prop are destroyed.
		Vector3 disappearPos = TargetPosition + Vector3.up*3;
		iTween.MoveTo(mcamera,iTween.Hash("position",disappearPos,"time",0.6f));	
		yield return new WaitForSeconds(0.6f);

		Destroy(dizzy);
		Destroy(blink);

		mNeedCleanGameobject.Clear();
		
		mFoodController.DestroyInteractionObject(GameFeedCategory.mCamera);
		
		CharacterLookAtTarget(camerapos);	
		mFeedCameraViewer.enabled = true;
		iTween.MoveTo(mMainCamera.gameObject,iTween.Hash("position",camerapos,"time",1f));
		AddCategoryStrength (GameFeedCategory.mCamera,mGerStrengthTime);
		yield return new WaitForSeconds(mGerStrengthTime);
		yield return new WaitForSeconds(1);
		mBeginInteractAddStrength = false;
		mInteractingAddStrength = false;

		TallenorAdRewardController.SharedController.ActivitiesNumberCount (Flurry_completeitem, pEntryScenePara);
	}

	/// <summary>
	/// After the delay, clones the given flash object under the parent at the original's world
	/// position and plays the shutter sound when music is on.
	/// </summary>
	private IEnumerator AddnewCamerBlink(float time , GameObject prefbas,GameObject parent){
		yield return new WaitForSeconds (time);
		GameObject newcameraBlink = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild (parent, prefbas);
		newcameraBlink.transform.position = prefbas.transform.position;
		if (mMainController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource(this.gameObject,"1.04",false);
		}
	}
	/// <summary>
	/// Fly routine: hands the camera to the animated path, lifts the character with the balloon,
	/// shows the gift popup, updates the gift and strength counters, restores the camera, and
	/// leaves for the map.
	/// </summary>
	private IEnumerator StartFlyInteraction()
	{
				// The Fly status makes PlayUpdate move the camera along the path object each
				// frame.
				mPlayStatus = PlayStatus.Fly;
		
				//Destroy all pop effects
				GameFeedPopEffect[] feedPops = GameObject.FindObjectsOfType<GameFeedPopEffect>();
				// Every pop effect in the scene is destroyed before the flight starts.
				foreach(GameFeedPopEffect pop in feedPops)
				{
					Destroy(pop.gameObject);
				}
				
				// The camera's position and rotation are saved here and restored just before the
				// scene change.
				Vector3 cameraSavedPosition = mMainCamera.transform.position;
				Quaternion cameraSavedRotation = mMainCamera.transform.rotation;
				iTween.Stop(mMainCamera.gameObject);
				mFeedCameraViewer.enabled = false;
				
				iTween.Stop(mCharacterRootTrans.gameObject);
				// The character root is moved to the origin with no rotation, and any tween on it
				// is stopped first.
				mCharacterRootTrans.position = Vector3.zero;
				mCharacterRootTrans.localEulerAngles = Vector3.zero;
				
				mFlyTipsObject.SetActive(true);
				
				
				// The balloon is placed at the character before it becomes visible.
				mFlyBalloonObject.transform.position = mCharacterTrans.position;
				mFlyBalloonObject.SetActive(true);
		
				 mFlyTipsObject.SetActive(false);
		
				// Particles are attached to the character root and speed lines to the character's
				// parent; PlayUpdate keeps placing both at the pelvis.
				PlayCharacterAudio(new TallenorRoleIdleAnimAudioData("5.30",false));
				mFlyCharacterParticleSystem = AddDynamicChildObject<ParticleSystem>(mCharacterRootTrans.gameObject,flyCharacterParticleSystemPrefab);
				mFlySpeedLineObject = AddDynamicChildObject<Transform>(mCharacterTrans.parent.gameObject,flySpeedLinePrefab);
		
				yield return new WaitForEndOfFrame();
		
		
				// The camera path animation and the balloon animation start together after one
				// frame, and the gift sound is scheduled 10.2 s later.
				mCameraMoveParentObject.GetComponent<Animation>().Play("gift_camera");
				mFlyBalloonObject.GetComponent<Animation>().Play();
		StartCoroutine ( playGiftSound(10.20f,mFlyBalloonObject));
				// The fly animation is not awaited; its computed length sets the wait instead.
				StartCoroutine(PlayInteractionAnimationOnce(mData.animCharacterInteractionFlyToSky,1f,true));
				PlaySceneAudio(new TallenorRoleIdleAnimAudioData("2.21",false));
				float animFlyToSkyDuration = CalcAnimationClipLength(mData.animCharacterInteractionFlyToSky,1f);
				// Ends the flight effects 0.6 s before the clip ends; an 8 s clip gives a 7.4 s
				// wait.
				yield return new WaitForSeconds(animFlyToSkyDuration-0.6f);
				mFlyCharacterParticleSystem.Stop();
				GameRaceSpeedLineController speedLineController = mFlySpeedLineObject.GetComponentInChildren<GameRaceSpeedLineController>();
				speedLineController.StartOrStopUvChange(false);
				RemoveDynamicChildObject(mFlySpeedLineObject.gameObject);
				RemoveDynamicChildObject(mFlyCharacterParticleSystem.gameObject);
				StartCoroutine(DestroyFullStrengthParticleSystemObject());
				// The routine waits until the gift popup has hidden before it updates the
				// counters.
				yield return StartCoroutine(ShowFlyGiftPopup());
				//RewardFinish.
				if (GameMainController.SharedController.GameGetPonyPartyGiftNum<3) {
					// The gift counter only rises while it is below 3, so it stops at 3.
					GameMainController.SharedController.GameGetPonyPartyGiftNum+=1;
				}
		
				// Calls AddStrengthValue with 0 and −100 once the gift has been granted.
				mStrengthController.AddStrengthValue(0,-100);
		// A separate local dictionary with game duration and session number is reported here; it
		// hides the field of the same name.
		System.Collections.Generic.Dictionary<string,object> pEntryScenePara = new System.Collections.Generic.Dictionary<string, object>();
		pEntryScenePara.Add("Game_Duration",GameData.SharedData.GameDuration);
		pEntryScenePara.Add("Session_Number",GameData.SharedData.SessionNumber);
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, pEntryScenePara);
				mFlyBalloonObject.SetActive(false);
				UpdateInteractionType(FeedInteractType.Idle);
				mPlayStatus = PlayStatus.Play;
		
				mMainCamera.transform.position = cameraSavedPosition;
				mMainCamera.transform.rotation = cameraSavedRotation;
				mFeedCameraViewer.enabled = true;

				// The camera is back at its saved pose before the map scene is entered.
				EnterGameScene (GameSceneId.Map);
	}
	/// <summary>
	/// Plays the gift sound on the target after the delay, and only when music is on.
	/// </summary>
	private IEnumerator playGiftSound(float delytime , GameObject target){
		yield return new WaitForSeconds(delytime);
		if (mMainController.MusicIsOn) {
			GameGlobalDefs.PlayAudioSource(target,"4.01",false);
		}
	}
	
	#region For Strength Full
	/// <summary>
	/// Reacts to feeling changes: when full during play and unlocked, it lights the slider, and if
	/// the character is idle it adds the full-strength effect, plays the full audio once, and
	/// starts the fly interaction.
	/// </summary>
	protected override void OnCharacterFeelingChanged()
	{
		base.OnCharacterFeelingChanged();
		if (mStrengthController.IsCharacterFeelingFull)
		{
			if (mSceneStatus == TallenorSceneManagerBase.SceneStatus.ScenePlay &&
				!SceneIsLocking)
			{
				ActiveStrengthSliderLightEffect(mFeelingSliderLightEffect, true);
				// From Idle, the fly interaction is started through CheckAndStartInteraction with
				// GameFeedCategory.Non, so the usual switching guard and remaining-count check
				// still apply.
				if (CurrentIsInteractionType(FeedInteractType.Idle))
				{	
					// The full-strength effect object is created only when none exists.
					if (mfullStrengthEffectTrans == null)
					{
						mfullStrengthEffectTrans = AddDynamicChildObject <Transform>(mCharacterRootTrans.gameObject,fullStrengthEffectPrefab);
					}
					if (!mPlayingFeelingFullAnim)
					{
						PlaySceneAudio(mData.animFullStrengthAudioData);
						mPlayingFeelingFullAnim=true;
					}
				
					//Trigger ShowGift at mNormalMode
					StartCoroutine(CheckAndStartInteraction(FeedInteractType.Fly, GameFeedCategory.Non,false));
				}
			}
		}
		else
		{
			// Dropping below full turns off the slider light and re-arms the full audio.
			ActiveStrengthSliderLightEffect(mFeelingSliderLightEffect, false);
			mPlayingFeelingFullAnim = false;
		}
	}
	
	protected override void OnSceneLockMaskProcessFinished(GameButtonId pButtonId)
	{
		base.OnSceneLockMaskProcessFinished(pButtonId);
		
		// After a successful store purchase, every category's remaining count is refreshed.
		if (pButtonId == GameButtonId.Store_Mini_BuySucceed)
		{
			UpdateAllCategorysRemainingCount();
		}
	}
	
	protected override void UpdateCategroyRemainingCount(GameFeedCategory pCategory)
	{
		// The stroke category never refreshes its remaining-count display here.
		if (pCategory == GameFeedCategory.Stroke)
		{
			return;
		}
		
		base.UpdateCategroyRemainingCount(pCategory);
	}
	#endregion
	
#region For Fly
	/// <summary>
	/// Adds 0.3 to the flying animation speed while waiting to fly; the current speed is compared
	/// before the add and clamped after it, so 2.9 becomes 3.2 and then 3, and a speed already at 3
	/// stays at 3.
	/// </summary>
	private void OnTappedToAddFlySpeed()
	{
		if (!mCharacterIsWaitingForFly)
		{
			return;
		}
		
		if (mFlyingAnimationCurrentSpeed > mFlyingAnimationMaxSpeed)
		{
			return ;
		}
		
		mFlyingAnimationCurrentSpeed += mFlyingAnimationTapAddSpeed;
		
		UpdateFlyingAnimationSpeed();
	}
	
	private void UpdateFlyingAnimationSpeed()
	{
		// The clamp keeps the speed within [0.5, 3] before it is written to the flying clip's
		// AnimationState.
		mFlyingAnimationCurrentSpeed = Mathf.Clamp(mFlyingAnimationCurrentSpeed, mFlyingAnimationMinSpeed, mFlyingAnimationMaxSpeed);
		
		mCharacterTrans.GetComponent<Animation>()[mData.animCharacterInteractionFlying.AnimName].speed = mFlyingAnimationCurrentSpeed;
	}
	
	/// <summary>
	/// Shows the gift effect at the prompt panel's center, aimed at the map button, adds one gift,
	/// and waits until the effect reports it is hidden.
	/// </summary>
	private IEnumerator ShowFlyGiftPopup()
	{
		GameObject giftEffectObj = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(mUiPromptPanel, null, uiGiftEffectPrefab);
		giftEffectObj.transform.localPosition = Vector3.zero;
		
		GameFeedGiftEffect giftEffect = giftEffectObj.GetComponent<GameFeedGiftEffect>();
		giftEffect.autoDisappear = true;
		giftEffect.UiCategoryButtonTrans = mMapButtonTransform;
		giftEffect.GiftCategory = GameFeedCategory.Gift;

		mData.AddFeedGiftCount(1);
		// The status goes back to Play here, so PlayUpdate stops moving the camera while the popup
		// is on screen.
		mPlayStatus = PlayStatus.Play;
		
		// Polls once per frame until the effect hides itself, since autoDisappear is set above.
		while(!giftEffect.IsGiftEffectHide){
			yield return new WaitForEndOfFrame();
		}
	}
#endregion
}
