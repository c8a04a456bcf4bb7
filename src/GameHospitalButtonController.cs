/*
 * Lets the player drag a medical tool button onto a patient for a hospital mini-game. A press
 * starts the drag and the drag callback stores the pointer position in UI space. Update then moves
 * the button there and, for each mission type, probes for a GameHospitalSickDatas target with a
 * short linecast or a main-camera raycast. Each hit goes to MedicalToolsCollideMessage, which
 * updates sprites, alpha, audio and the manager's counters, and starts CompleteSelfMessionProgress
 * when the mission is done. Releasing the button sends it back through ResumeTargetItem,
 * ResumeClipTool or ResetButtons, guided by the shared flags mSelfStatusIndex, mIsDragEnd,
 * mIsCanMove, mIsShouldShowTip and mIsToolComplete.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// GameHospital按钮控制类
/// </summary>

public class GameHospitalButtonController : MonoBehaviour
{
	/// <summary>
	/// Cached in Start from the shared scene manager, and used for audio, animation, tips, the
	/// shield and mission counters.
	/// </summary>
	private GameHospitalSceneManager mHospitalController;
	
	/// <summary>
	/// Reset to None on each press, and switched to Horizontal in Update once the pointer has
	/// moved. Only Horizontal moves and probes the tool.
	/// </summary>
	private UIDragDirection mUIDragDirection;
	
	//按钮缩放大小
	public Vector3 onNormalScale ;
	/// <summary>
	/// Dragged scale is applied on press; normal scale is restored on release or reset.
	/// </summary>
	public Vector3 onDragedScale ;
	//按钮旋转值
	public Vector3 onNormalEular ;
	/// <summary>
	/// Dragged rotation is applied on press (for the spray, on its first dragged frame); normal
	/// rotation is restored on return.
	/// </summary>
	public Vector3 onDragedEular ;

	//当前自身任务类型
	public GameHospitalMessionType selfMessionType;	
	//切换UI层级
	private GameHospitalChangeUIDepth selfChangeUIDepth;
	//自身的Tip脚本
	private GameHospitalTipData selfTipData;
	//自身的滑块脚本
	private UISlider selfUISlider;
	//自身的动画脚本
	private UIPlayTween selfUIPlayTween;
	//自身的粒子
	private ParticleSystem selfParticel;
	//模仿操作目标
	public UISprite targetChangeUISprite;

	//mainCamera
	Camera mMainCamera;
	/// <summary>
	/// Taken from this object or its parents, and used to convert between screen and UI world
	/// positions.
	/// </summary>
	Camera mUICamera;
	/// <summary>
	/// The thorn the clip is holding. It is shown again by ResumeClipTool or moved onto the tray in
	/// the Tray case.
	/// </summary>
	private GameObject mCurSickObj;
	/// <summary>
	/// Found by object name at Start. It is hidden for 2.1 seconds after a successful injection.
	/// </summary>
	private GameObject point;
	//移动判定修正
	public float mDragHorAngle = 60;
	//拖拽是否松手
	bool mIsDragEnd = true;
	//是否可以移动
	bool mIsCanMove = true;
	
	//目标位置
	Vector3 mTargetPos  = Vector3.zero;
	//DragOffSetPos
	public Vector3 mOffSetPos = Vector3.zero;
	//洗耳朵音效播放持续时间
	float mWashAudioDuration = 0;
	//喷疤痕音效播放持续时间
	float mSprayPersonAudioDuration = 0;
	//疤痕工具工作持续时间
	float mToolWorkDuration = 0;

	// Use this for initialization
	void Start () 
	{
		// If the shared manager is not set yet, mHospitalController stays null.
		if(GameHospitalSceneManager.SharedHospitalController != null)
		{
			mHospitalController = GameHospitalSceneManager.SharedHospitalController;
		}
		
		selfChangeUIDepth = transform.GetComponent<GameHospitalChangeUIDepth>();
		selfTipData = transform.GetComponent<GameHospitalTipData>();
		selfUISlider = transform.GetComponentInChildren<UISlider>();
		selfUIPlayTween = transform.GetComponentInChildren<UIPlayTween>();
		selfParticel = transform.GetComponentInChildren<ParticleSystem>();
		
		
		// A fresh tool is idle: no thorn held and no action finished.
		mSelfStatusIndex =  (int)(ItemStatusIndex.statusNone);
		
		mMainCamera = Camera.main;
		mUICamera = transform.GetComponentInParent<Camera>();
		
		point = GameObject.Find("Sprite_Point");
	    //挂载点击检测事件
		UIEventListener.Get(gameObject).onPress = OnPressItem;
		UIEventListener.Get(gameObject).onDrag = OnDragItemUpdate;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Cleared while CompleteSelfMessionProgress runs, so the tool cannot act during the
		// completion animation.
		if(!mIsCanMove)
			return;
		// Only runs between a press and its release.
		if(mIsDragEnd)
			return;

		// 根据DragDirection设置判定
		if( UIDragDirection.None == mUIDragDirection )
		{
			//判断是否成功切换拖拽模式
			Vector3 checkVec3 = Input.mousePosition - mCurScreenPos;
			// Squared pixel distance from the press point. For example, a move of (1,0) gives 1
			// and starts the drag, while (0.5,0.5) gives 0.5 and waits.
			float targetMag = Vector3.SqrMagnitude(checkVec3);
			if(targetMag < 1)
				return;
			mUIDragDirection = UIDragDirection.Horizontal;
		}
		else if( UIDragDirection.Horizontal == mUIDragDirection )
		{
			// The position is rebuilt from mTargetPos every frame, so applying mOffSetPos through
			// the tool's own transform never adds up over frames.
			transform.position = mTargetPos;
			transform.position = transform.TransformPoint(mOffSetPos);
			switch(selfMessionType)
			{
			// The clip works in two stages: idle it looks for a Thorn, and while holding one
			// (statusEndDrag) it looks for the Tray.
			case GameHospitalMessionType.ClipMession:
				if(mSelfStatusIndex == (int)ItemStatusIndex.statusNone)
				{
					// Marks that a drag really began, so ResumeTargetItem knows it must stop the
					// tip, audio and effects.
					if(!mIsShouldShowTip)
					{
						mIsShouldShowTip = true;
					}
					// A finished tool can still be dragged around, but it no longer probes for
					// targets.
					if(mIsToolComplete)
						return;
					// A short segment along local z at the clip tip (-30,-33), from z -1 to 1,
					// turned into world points so the linecast hits colliders it crosses.
					Vector3 pPosLeftMin = transform.TransformPoint(new Vector3(-30,-33,-1));
					Vector3 pPosRightMax = transform.TransformPoint(new Vector3(-30,-33,1));
					// 做射线碰撞检测
					RaycastHit pSickCollider = new RaycastHit();
					if( Physics.Linecast( pPosLeftMin, pPosRightMax, out pSickCollider))
					{
						GameHospitalSickDatas tempData = pSickCollider.transform.GetComponent<GameHospitalSickDatas>();
						if( tempData != null && tempData.mSickType == GameHospitalSickType.Thorn )
						{
							// Holding a thorn: releasing now runs ResumeClipTool instead of the
							// plain return.
							mSelfStatusIndex = (int)ItemStatusIndex.statusEndDrag;
							mCurSickObj = pSickCollider.transform.gameObject;
							// 刺中素材后的动作
							MedicalToolsCollideMessage( tempData );
						}
					}
				}
				else if(mSelfStatusIndex == (int)ItemStatusIndex.statusEndDrag)
				{
					Vector3 pPosLeftMin = transform.TransformPoint(new Vector3(-30,-33,-1));
					Vector3 pPosRightMax = transform.TransformPoint(new Vector3(-30,-33,1));
					// 做射线碰撞检测
					RaycastHit pTrayCollider = new RaycastHit();
					if( Physics.Linecast( pPosLeftMin, pPosRightMax, out pTrayCollider))
					{
						GameHospitalSickDatas tempData = pTrayCollider.transform.GetComponent<GameHospitalSickDatas>();
						if( tempData != null && tempData.mSickType == GameHospitalSickType.Tray )
						{
							// The Tray case of MedicalToolsCollideMessage then sets the status
							// back to statusNone, so the clip can pick up the next thorn.
							mSelfStatusIndex = (int)ItemStatusIndex.statusEventFinish;
							// 碰撞后的动作
							MedicalToolsCollideMessage( tempData );
						}
					}
				}
				break;
			// Washing has no stage change; it keeps working on every Blot it passes over while the
			// pointer is held.
			case GameHospitalMessionType.WashMession:
				if(mSelfStatusIndex == (int)ItemStatusIndex.statusNone)
				{
					if(!mIsShouldShowTip)
					{
						mIsShouldShowTip = true;
					}
					if(mIsToolComplete)
						return;
					
					Vector3 pPosLeftMin = transform.TransformPoint(Vector3.forward);
					Vector3 pPosRightMax = transform.TransformPoint(Vector3.back);
					// 做射线碰撞检测
					RaycastHit pSickCollider = new RaycastHit();
					if( Physics.Linecast( pPosLeftMin, pPosRightMax, out pSickCollider))
					{
						GameHospitalSickDatas tempData = pSickCollider.transform.GetComponent<GameHospitalSickDatas>();
						if( tempData != null && tempData.mSickType == GameHospitalSickType.Blot )
						{
							// The wash sound restarts only after the previous clip has finished.
							// For example, a 2 second clip played at time 10 cannot play again
							// before time 12.
							if(mWashAudioDuration < Time.time)
							{
								mWashAudioDuration = Time.time + mHospitalController.GetEffectAudioLength(GameAudioClipType.Hospital_WashAudion);
								mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_WashAudion);
							}
							// Throttles washing to one hit every 0.1 seconds; each hit lowers the
							// blot alpha by 0.2.
							if(mToolWorkDuration < Time.time)
							{
								// 接受素材后的动作
								MedicalToolsCollideMessage( tempData );
								mToolWorkDuration = Time.time + 0.1f;
							}
						}
					}
				}
				break;
			// The injection tip is tested against the 3D scene, not the UI. Its UI point is
			// projected to the screen and then cast through the main camera.
			case GameHospitalMessionType.InjectionMession:
				if(mSelfStatusIndex == (int)ItemStatusIndex.statusNone)
				{
					if(!mIsShouldShowTip)
					{
						mIsShouldShowTip = true;
					}
					if(mIsToolComplete)
						return;
					
					Vector3 checkTipPos = transform.TransformPoint(new Vector3(-46,-49,0));
					Vector3 checkTipUIPos = GetUIToScreenPos(mUICamera,checkTipPos);
					
					GameObject pRayHitObj = GetMainCameraScreenRay(checkTipUIPos);
					if(pRayHitObj != null)
					{
						GameHospitalSickDatas tempData = pRayHitObj.transform.GetComponent<GameHospitalSickDatas>();
						if( tempData != null && tempData.mSickType == GameHospitalSickType.Injection )
						{
							mSelfStatusIndex = (int)ItemStatusIndex.statusEventFinish;
							// 碰撞后的动作
							MedicalToolsCollideMessage( tempData );
							// Hides the object found at Start while the injection plays, and
							// WaitSomeTime shows it again after 2.1 seconds.
							point.SetActive(false);
							StartCoroutine(WaitSomeTime(2.1f));
						}		
					}
				}
				break;
			// The thermometer tip is checked the same way as the injection, at a different local
			// offset.
			case GameHospitalMessionType.ThermometerMession:
				if(mSelfStatusIndex == (int)ItemStatusIndex.statusNone)
				{
					if(!mIsShouldShowTip)
					{
						mIsShouldShowTip = true;
						// The slider is zeroed on the first dragged frame; ResumeTargetItem puts
						// it back to 0.4 if the tool returns unfinished.
						if(!mIsToolComplete)
							selfUISlider.value = 0;
					}
					if(mIsToolComplete)
						return;
					
					Vector3 checkTipPos = transform.TransformPoint(new Vector3(35,55,0));
					Vector3 checkTipUIPos = GetUIToScreenPos(mUICamera,checkTipPos);
					
					GameObject pRayHitObj = GetMainCameraScreenRay(checkTipUIPos);
					if(pRayHitObj != null)
					{
						GameHospitalSickDatas tempData = pRayHitObj.transform.GetComponent<GameHospitalSickDatas>();
						if( tempData != null && tempData.mSickType == GameHospitalSickType.ThermometerCheck )
						{
							// Remembered so that ResetButtons can show the deactivated check
							// target again.
							targetSickDataObj = tempData.gameObject;
							mSelfStatusIndex = (int)ItemStatusIndex.statusEventFinish;
							// 碰撞后的动作
							MedicalToolsCollideMessage( tempData );
						}		
					}
				}
				
				break;
			// Spray effects start on the first dragged frame rather than on press, and they stop
			// in ResumeTargetItem or on completion.
			case GameHospitalMessionType.SprayMession:
				if(mSelfStatusIndex == (int)ItemStatusIndex.statusNone)
				{
					if(!mIsShouldShowTip)
					{
						mIsShouldShowTip = true;
						selfParticel.Play();
						transform.localEulerAngles = onDragedEular;
						mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_SprayAudio,true,false);
					}
					
					if(mIsToolComplete)
						return;
					
					Vector3 pPosLeftMin = transform.TransformPoint(new Vector3(-50,40,-10));
					Vector3 pPosRightMax = transform.TransformPoint(new Vector3(-50,40,10));
					// 做射线碰撞检测
					RaycastHit pSickCollider = new RaycastHit();
					if( Physics.Linecast( pPosLeftMin, pPosRightMax, out pSickCollider))
					{
						GameHospitalSickDatas tempData = pSickCollider.transform.GetComponent<GameHospitalSickDatas>();
						if( tempData != null && tempData.mSickType == GameHospitalSickType.Scar )
						{
							if(mSprayPersonAudioDuration < Time.time)
							{
								mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_SprayPersonAudio);
								// The patient reaction sound plays at most once every 1.227
								// seconds.
								mSprayPersonAudioDuration = Time.time + 1.227f;
							}
							
							if(mToolWorkDuration < Time.time)
							{
								// 碰撞后的动作
								MedicalToolsCollideMessage( tempData );
								// Spraying hits at most every 0.3 seconds; each hit lowers the
								// scar alpha by 0.15.
								mToolWorkDuration = Time.time + 0.3f;
							}
						}
					}
				}
				break;
			}	
		}
	}

    /// <summary>
    /// Holds an ItemStatusIndex value stored as an int.
    /// </summary>
    public int mSelfStatusIndex { get; set; }
    /// <summary>
    /// True once a drag has begun. It decides whether the return paths stop the tip effect, and it
    /// keeps the tip from being restarted on press.
    /// </summary>
    bool mIsShouldShowTip { get; set; }
	
	IEnumerator WaitSomeTime(float waittime)
	{
		yield return new WaitForSeconds(waittime);
		point.SetActive(true);
	}
	
	//按钮点击检测
	void OnPressItem(GameObject pObj,bool pIsDown)
	{
		// Press down: claims the current mission step, raises the shield and draw depth, and
		// readies a new drag.
		if(pIsDown)
		{
			mHospitalController.SetWoundplastTip(selfMessionType);
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_TapToolAudio);
			mIsDragEnd = false;
			// Disabled while the tool is held; re-enabled by the return coroutines, by
			// ResetButtons, or on release once the tool is complete.
			GetComponent<Collider>().enabled = false;
			// 将移动状态设置成可名正言顺的移动状态
			mHospitalController.SetCurMessionStep(selfMessionType);
			// Baseline for the movement threshold in Update.
			mCurScreenPos = Input.mousePosition;
			//保存 原始摄像机位置、物体位置、触碰点在摄像机上位置 
			mTargetPos = transform.position;
            selfChangeUIDepth.ChangeUIDepth(true);
			mHospitalController.SetHospitalShieldActive(true);
			mUIDragDirection = UIDragDirection.None;
			// Either way, the tip effect starts only when none is showing and the tool is not yet
			// complete.
			switch(selfMessionType)
			{
			case GameHospitalMessionType.WashMession:
			case GameHospitalMessionType.ClipMession:
			case GameHospitalMessionType.InjectionMession:
			case GameHospitalMessionType.ThermometerMession:
				if(!mIsShouldShowTip && !mIsToolComplete)
				{
					StartCoroutine(selfTipData.StartTipEffect());
				}
				break;
			case GameHospitalMessionType.SprayMession:
				if(!mIsShouldShowTip && !mIsToolComplete)
				{
					StartCoroutine(selfTipData.StartTipEffect());
				}
				break;
			}
			
            transform.localScale = onDragedScale;
			
			//工具其实位置已经正确
			if(selfMessionType != GameHospitalMessionType.SprayMession && !mIsToolComplete)
				transform.localEulerAngles = onDragedEular;
		}
		else
		{
			// The status decides how the tool goes back: idle tools fly home, a clip holding a
			// thorn drops it, and a finished action leaves the return to the completion coroutine.
			switch(mSelfStatusIndex)
			{
			case (int)ItemStatusIndex.statusNone:
                transform.localScale = onNormalScale;
                transform.localEulerAngles = onNormalEular;
				StartCoroutine(ResumeTargetItem());
				//显示头贴伤口
				mHospitalController.StartCoroutine("ShowWoundTip");
				break;
			case (int)ItemStatusIndex.statusEndDrag:
				if(selfMessionType == GameHospitalMessionType.ClipMession)
				{
					StartCoroutine(ResumeClipTool());
				}
				break;
			case (int)ItemStatusIndex.statusEventFinish:
				
				break;
				
			default:
				break;
			}
			
			mIsDragEnd = true;
			
			//如果当前状态已完成动作，则恢复Item状态
			if(mIsToolComplete )
			{       
				mIsShouldShowTip = false;
				GetComponent<Collider>().enabled = true;
				
				mHospitalController.SetHospitalShieldActive(false);
				mSelfStatusIndex = (int)ItemStatusIndex.statusNone;
				mIsCanMove = true;
			}
			
		}
	}
	
	/// <summary>
	/// The event arguments are ignored; the current NGUI touch position is read instead.
	/// </summary>
	void OnDragItemUpdate(GameObject pDragPos,Vector2 pPos)
	{
		//保存移动的目标位置，
		Vector3 checkUIPos = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y,0f);
		mTargetPos = GetScreenToUIWorldPos(checkUIPos);
	}
	
	IEnumerator ResumeTargetItem()
	{
		// Moves the tool back to its local origin over 0.3 seconds, matching the wait below.
		iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.zero,"islocal",true,"time",0.3f));
		if(mIsShouldShowTip)
		{
			selfTipData.StopTipEffect();
			mIsShouldShowTip = false;
			
			if(selfMessionType == GameHospitalMessionType.SprayMession)
			{
				selfParticel.Stop();
			}
			
			if(selfMessionType == GameHospitalMessionType.ThermometerMession && !mIsToolComplete)
			{
				selfUISlider.value = 0.4f;
			}
			
			// 音效释放停止
			mHospitalController.StopEffectAudio();
		}
		// If the tool is pressed again during the wait, mIsDragEnd is false and the press keeps
		// its collider, depth and shield settings.
		yield return new WaitForSeconds(0.3f);
		if(mIsDragEnd)
		{
            GetComponent<Collider>().enabled = true;
            selfChangeUIDepth.ChangeUIDepth(false);
			mHospitalController.SetHospitalShieldActive(false);
			mUIDragDirection = UIDragDirection.None;
		}
	}
	
	/// <summary>
	/// Cancels a held thorn: shows it again where it was, opens the clip sprite and hides the tray.
	/// </summary>
	IEnumerator ResumeClipTool()
	{
		mCurSickObj.SetActive(true);
		targetChangeUISprite.spriteName = "Hospital_Clip_Open";
		
		transform.localScale = onNormalScale;
		transform.localEulerAngles = onNormalEular;
		
		if(mIsShouldShowTip)
		{
			selfTipData.StopTipEffect();
			mIsShouldShowTip = false;
		}
		
		mHospitalController.ShowOrHideTrayObj(false);
		iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.zero,"islocal",true,"time",0.3f));
		yield return new WaitForSeconds(0.3f);
		
		// Set only after the tween, so a release during the move still sees statusEndDrag.
		mSelfStatusIndex = (int)ItemStatusIndex.statusNone;
		
		if(mIsDragEnd)
		{
			GetComponent<Collider>().enabled = true;
			selfChangeUIDepth.ChangeUIDepth(false);
			mHospitalController.SetHospitalShieldActive(false);
			mUIDragDirection = UIDragDirection.None;
		}
	}
	
	/// <summary>
	/// Applies a single hit on a target, by its sick type, and starts the completion coroutine once
	/// the mission's goal is reached.
	/// </summary>
	void MedicalToolsCollideMessage(GameHospitalSickDatas pTempData)
	{
		switch(pTempData.mSickType)
		{
		//夹子碰到刺反应
		case GameHospitalSickType.Thorn:
			mHospitalController.PlayTaskCompleteParticleEffect(pTempData.transform.position,true);
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_ClipCollideAudio);
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_InjectionOrClipPersonAudio);
			// The closed sprite depends on the thorn. For example, mThornIndex 0 selects the "_1"
			// sprite.
			targetChangeUISprite.spriteName = "Hospital_Clip_Close_" + (pTempData.mThornIndex + 1).ToString();
			mHospitalController.PlayCurAnimationQueue(GameCharacterAnimType.Hospital_PainThron,GameCharacterAnimType.Hospital_CureIdle);
			
			// The thorn is hidden but still held in mCurSickObj until it reaches the tray or the
			// clip is released.
			pTempData.gameObject.SetActive(false);
			mHospitalController.ShowOrHideTrayObj(true);
			break;
			//选中托盘反映
		case GameHospitalSickType.Tray:
			//图像转换一下
			targetChangeUISprite.spriteName = "Hospital_Clip_Open";
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_InPlateAudio);
			// Drops the thorn onto the tray and turns off its collider so it cannot be picked up
			// again.
			mCurSickObj.transform.parent = mHospitalController.TrayObj.transform.parent;
			mCurSickObj.transform.position = mHospitalController.TrayObj.transform.position;
			mCurSickObj.GetComponent<Collider>().enabled = false;
			mCurSickObj.SetActive(true);
			mHospitalController.ShowOrHideTrayObj(false,mCurSickObj);
			
			mHospitalController.thornCompleteNum++;
			mSelfStatusIndex = (int)ItemStatusIndex.statusNone;
			
			// The mission finishes on exactly the third thorn; the counter lives on the manager.
			if(mHospitalController.thornCompleteNum == 3)
			{
				// 如果是三个刺都被清理完了，那么现实完成状态
				StartCoroutine(CompleteSelfMessionProgress(GameHospitalMessionType.ClipMession));
			}
			break;
		//水哪怕碰到污渍
		case GameHospitalSickType.Blot:
			mHospitalController.PlayCurAnimationQueue(GameCharacterAnimType.Hospital_Wash,GameCharacterAnimType.Hospital_CureIdle);
			
			// 碰撞物体降低透明度
			float checkBlotAlpha = pTempData.targetEffectSprite.alpha;
			// For example, an alpha of 0.3 becomes 0.1, which is below 0.2, so the blot is
			// removed.
			checkBlotAlpha -= 0.2f;
			checkBlotAlpha = Mathf.Clamp(checkBlotAlpha,0,1f);
			pTempData.targetEffectSprite.alpha = checkBlotAlpha;
			// 低于20%剔除掉此物体
			if(checkBlotAlpha <0.2f)
			{	
				mHospitalController.PlayTaskCompleteParticleEffect(pTempData.transform.position,true);
				
				mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_SingleCompleteAudio);
				pTempData.gameObject.SetActive(false);
				mHospitalController.washCompleteNum ++;
				
				// The third removed blot finishes washing. The status change stops further hits in
				// Update.
				if(mHospitalController.washCompleteNum == 3)
				{
					// 如果是三个都被洗干净了，那么现实完成状态
					mSelfStatusIndex = (int)ItemStatusIndex.statusEventFinish;
					StartCoroutine(CompleteSelfMessionProgress(GameHospitalMessionType.WashMession));
				}
				
			}
			
			break;
		//注射器碰到伤口
		case GameHospitalSickType.Injection:
			//播动画
			mHospitalController.PlayCurAnimationQueue(GameCharacterAnimType.Hospital_PainInjection,GameCharacterAnimType.Hospital_CureIdle);
			
			// Injection and thermometer finish on a single hit, so the target is hidden at once.
			pTempData.gameObject.SetActive(false);
			StartCoroutine(CompleteSelfMessionProgress(GameHospitalMessionType.InjectionMession,pTempData));
			break;
		//体温计碰到身体
		case GameHospitalSickType.ThermometerCheck:
			mHospitalController.PlayCurAnimation(GameCharacterAnimType.Hospital_Thermometer,WrapMode.Once);
			
			pTempData.gameObject.SetActive(false);
			StartCoroutine(CompleteSelfMessionProgress(GameHospitalMessionType.ThermometerMession,pTempData));
			break;
		//喷雾碰到伤疤
		case GameHospitalSickType.Scar:
			mHospitalController.PlayCurAnimationQueue(GameCharacterAnimType.Hospital_PainThron,GameCharacterAnimType.Hospital_CureIdle);
			
			// 碰撞物体降低透明度
			float checkScarAlpha = pTempData.targetEffectSprite.alpha;
			// For example, an alpha of 0.3 becomes 0.15, which is below 0.2, so the scar is
			// removed.
			checkScarAlpha -= 0.15f;
			checkScarAlpha = Mathf.Clamp(checkScarAlpha,0,1f);
			pTempData.targetEffectSprite.alpha = checkScarAlpha;
			// 低于20%剔除掉此物体
			if(checkScarAlpha <0.2f)
			{	
				mHospitalController.PlayTaskCompleteParticleEffect(pTempData.transform.position,true);
				
				mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_SingleCompleteAudio);
				pTempData.gameObject.SetActive(false);
				mHospitalController.sprayCompleteNum ++;
				
				if(mHospitalController.sprayCompleteNum == 3)
				{
					// 如果是三个都被洗干净了，那么现实完成状态
					selfParticel.Stop();
					StartCoroutine(CompleteSelfMessionProgress(GameHospitalMessionType.SprayMession));
				}
				
			}
			break;
		}
	}
	
	// 焦点物体碰到素材的处理性质
	IEnumerator CompleteSelfMessionProgress(GameHospitalMessionType pSelfType,GameHospitalSickDatas pTargetData = null)
	{
		// Freezes dragging in Update until ResetButtons restores it.
		mIsCanMove = false;
		selfTipData.StopTipEffect();
		
		// Spray stops its looping audio in its own case below, and clip sounds are left to finish.
		if(pSelfType != GameHospitalMessionType.SprayMession && pSelfType != GameHospitalMessionType.ClipMession)
			mHospitalController.StopEffectAudio();
		
		switch(pSelfType)
		{
		case GameHospitalMessionType.InjectionMession:
			
			mHospitalController.secondPageMessionFinishedNum++;
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_InjectionOrClipPersonAudio);
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_InjectionWorkAudio);
			
			float pValue = selfUISlider.value;
			// iTween calls ChangeThermometerSliderValue by name every frame, so the method name
			// must stay in step with this string.
			iTween.ValueTo(gameObject,iTween.Hash("from",pValue,"to",0.49f,"time",2f,"onupdate","ChangeThermometerSliderValue"));
			yield return new WaitForSeconds(2f);
			break;
		case GameHospitalMessionType.ThermometerMession:
			//物体吸附状态
			Vector3 pStartPos = transform.position;
			//计算图标在场景中带UI裁剪摄像机下的位置
			transform.position = GetWorldToUIWorldPos(pTargetData.transform.position);
			//在UI中移动物体以防照着体温计摆动
			Vector3 pEndPos = transform.TransformPoint(new Vector3(-40,-50,0));
			transform.position = pStartPos;
			iTween.MoveTo(gameObject,iTween.Hash("position",pEndPos,"time",0.2f));
			yield return new WaitForSeconds(0.2f);
			// Random thermometer reading between 0.6 and 0.95 of the slider.
			float pRandomToValue = Random.Range(0.6f,0.95f);
			iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",pRandomToValue,"time",3.03f,"onupdate","ChangeThermometerSliderValue"));
			yield return new WaitForSeconds(3.03f);
			
			mHospitalController.PlayCurAnimation(GameCharacterAnimType.Hospital_CureIdle,WrapMode.Loop);
			break;
		case GameHospitalMessionType.ClipMession:
			mHospitalController.firstPageMessionFinishedNum++;
			break;
		//喷雾
		case GameHospitalMessionType.SprayMession:
			mHospitalController.firstPageMessionFinishedNum++;
			mHospitalController.StopEffectAudio();
			break;
		//洗耳朵
		case GameHospitalMessionType.WashMession:
			mHospitalController.firstPageMessionFinishedNum++;
			mHospitalController.PlayCurAnimation(GameCharacterAnimType.Hospital_CureIdle,WrapMode.Loop);
			break;
		}
		
		// The mission step is cleared and completion is reported only after the reset animation
		// ends.
		yield return StartCoroutine(ResetButtons());
		
		//当前没有正在执行的任务
		mHospitalController.SetCurMessionStep(GameHospitalMessionType.None);
		mHospitalController.GetMessionCompleteMessage(pSelfType);
	}
	
	/// <summary>
	/// Sends a completed tool home, plays the completion effects and marks it done for good.
	/// </summary>
	IEnumerator ResetButtons()
	{
		transform.localScale = onNormalScale;
		transform.localEulerAngles = onNormalEular;
		
		iTween.MoveTo(gameObject,iTween.Hash("position",Vector3.zero,"islocal",true,"time",0.4f,"easetype",iTween.EaseType.easeOutQuad));
	    yield return new WaitForSeconds(0.4f);
		selfChangeUIDepth.ChangeUIDepth(false);
		mHospitalController.PlayTaskCompleteParticleEffect(transform.position);
		
		ParticleSystem tParticleSystem = mHospitalController.mFinishedParitlce;
		tParticleSystem.Play();
		mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_MessionCompleteAudio);
		//显示头贴伤口
		mHospitalController.StartCoroutine("ShowWoundTip");
		
		selfUIPlayTween.Play(true);
		
		// If the tool is still held, these steps wait for the release branch, which runs them
		// because mIsToolComplete is now true.
		if(mIsDragEnd)
		{			
			mHospitalController.SetHospitalShieldActive(false);
			GetComponent<Collider>().enabled = true;
			mSelfStatusIndex = (int)ItemStatusIndex.statusNone;
			mIsCanMove = true;
			mIsShouldShowTip = false;
		}
		mIsToolComplete = true;
		
		if(selfMessionType == GameHospitalMessionType.ThermometerMession)
		{
			targetSickDataObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Set only by the thermometer branch of Update.
	/// </summary>
	GameObject targetSickDataObj;
	
	/// <summary>
	/// Changes the thermometer slider value.
	/// </summary>
	/// <param name='pValue'>
	/// P value.
	/// </param>
	void ChangeThermometerSliderValue(float pValue)
	{
		// Target of the iTween onupdate callbacks in CompleteSelfMessionProgress.
		selfUISlider.value = pValue;
	}
	
	#region 操作能力
	/// <summary>
	/// Set by ResetButtons and never cleared here, so each tool completes its mission once.
	/// </summary>
	bool mIsToolComplete;
	// 世界坐标转换为UI坐标
	Vector3 GetUIToScreenPos(Camera pCamera,Vector3 pPos)
	{
		// Gives pixel coordinates, with z as the distance from the camera.
		Vector3 pUICheckPos = pCamera.WorldToScreenPoint(pPos);
		return pUICheckPos;
	}
	/// <summary>
	/// Gets the main camera screen ray.
	/// </summary>
	/// <returns>
	/// The main camera screen ray.
	/// </returns>
	/// <param name='pScreenPos'>
	/// P screen position.
	/// </param>
	GameObject GetMainCameraScreenRay(Vector3 pScreenPos)
	{
		// Returns the first collider hit at any distance, or null if nothing is hit.
		Ray pRay = mMainCamera.ScreenPointToRay(pScreenPos);
		RaycastHit pHit;
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity)) 
		{
			return pHit.transform.gameObject;
		}
		return null;
	}
	//场景中带UI的相机
	Vector3 GetWorldToUIWorldPos(Vector3 pPos)
	{
		// 得到物体在场景UI相机中的ScreenPos点位
		Vector3 pCheckPos = mMainCamera.WorldToScreenPoint(pPos);
		// 得到物体在带有UI相机中对物体相对位置
		pCheckPos = mUICamera.ScreenToWorldPoint(pCheckPos);
		// The depth from the main camera is reused as the distance in front of the UI camera.
		return pCheckPos;
	}
	
	/// <summary>
	/// Pointer position at the last press, used for the drag threshold.
	/// </summary>
	Vector3 mCurScreenPos;
	//点击屏幕相机坐标转UI坐标
	Vector3 GetScreenToUIWorldPos(Vector3 pPos)
	{
		// 得到物体在带有UI相机中对物体相对位置
		return mUICamera.ScreenToWorldPoint(pPos);
	}
	
	#endregion
	
}
