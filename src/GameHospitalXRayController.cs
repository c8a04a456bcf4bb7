/*
 * Drives the X-ray tool in the hospital scene: pressing picks it up, dragging moves a machine
 * sprite with it and pans a clipped bone panel, and hovering over the patient's X-ray spot starts
 * the bone-splicing step. OnDragItemUpdate only records a target position; Update applies it each
 * frame and does the hit test. It finds the patient by projecting the UI point to the screen and
 * casting a main-camera ray into the 3D scene. mIsDragEnd, mIsCanMove, mIsToolComplete and
 * mIsNeedResume decide whether a release fully resets the tool. When the scene manager calls
 * XRayMessionCompleteProgress, the tool resets and the mission counts as done.
 */
using UnityEngine;
using System.Collections;

//! 游戏 -> 医院场景 -> XRay X光控制器

public class GameHospitalXRayController : MonoBehaviour {

	private GameHospitalSceneManager mHospitalController;
	private UIDragDirection mUIDragDirection;

	public Vector3 onNormalScale;
	public Vector3 onDragedScale;
	public Vector3 onNormalEular;
	public Vector3 onDragedEular;
	public GameHospitalMessionType selfMessionType;
	
	/// <summary>
	/// Local position captured in Start; every reset puts the tool back here.
	/// </summary>
	private Vector3 recordPos;
	private UIPlayTween selfUIPlayTween;
	private GameHospitalChangeUIDepth selfChangeUIDepth;
	
	private Camera mMainCamera;
	private Camera mUICamera;
	public UISprite targetEffectUISprite;
	public GameObject targetXRayMachineObj;
	public UIPanel targetXRayBonePanel;
	public GameObject targetTipLightObj;

	private float mXRayAudioDuration;
	private bool mIsXRayMachineWork;
	private bool mIsToolComplete;
	private bool mIsNeedResume;
	
	/// <summary>
	/// Gives the drag an offset from the finger.
	/// </summary>
	public float mDragHorAngle	=	60.0f;
	private Vector3 mCurScreenPos;
	private bool mIsDragEnd	=	true;
	
	/// <summary>
	/// Cleared by XRayCompleteProgress, which freezes the tool in Update until the finger lifts.
	/// </summary>
	private bool mIsCanMove					=	true;
	/// <summary>
	/// World position the finger points at, written by OnDragItemUpdate and applied in Update.
	/// </summary>
	private Vector3 mTargetPos				=	Vector3.zero;
	/// <summary>
	/// Offset in the tool's own local space, applied after moving to mTargetPos.
	/// </summary>
	public Vector3 mOffSetPos				=	Vector3.zero;

	void Start () {

		if (GameHospitalSceneManager.SharedHospitalController != null) {
			mHospitalController	=	GameHospitalSceneManager.SharedHospitalController;
		}
		
		selfUIPlayTween				=	transform.GetComponentInChildren<UIPlayTween>();
		selfChangeUIDepth			=	transform.GetComponent<GameHospitalChangeUIDepth>();
		recordPos					=	transform.localPosition;
		
		mSelfStatusIndex			=	0;
		mIsShouldShowTip			=	false;
		mMainCamera					=	Camera.main;
		mUICamera					=	transform.GetComponentInParent<Camera>();

		UIEventListener.Get( gameObject ).onPress	=	OnPressItem;
		UIEventListener.Get( gameObject ).onDrag	=	OnDragItemUpdate;

	}

	private void Update () {

		// While the machine is shown, it and the bone clip follow the tool every frame, even
		// before a drag starts.
		if ( mIsXRayMachineWork ) {
			SetXRayMachine();
		}
		
		if ( ! mIsCanMove ) {
			return;
		}
		
		if ( mIsDragEnd ) {
			return;
		}
		
		switch ( mUIDragDirection ) {

		case UIDragDirection.None:
			
			// No move happens until the pointer has moved at least one pixel from the press point
			// (squared length 1), which keeps a plain tap from moving the tool.
			Vector3 temp_vec	=	Input.mousePosition - mCurScreenPos;
			float temp_vec_mag	=	Vector3.SqrMagnitude( temp_vec );
			
			if ( temp_vec_mag < 1.0f ) {
				return;
			}
			
			mUIDragDirection	=	UIDragDirection.Horizontal;
			
			break;
		
		case UIDragDirection.Horizontal:

			// First jumps to the finger point, then applies mOffSetPos relative to that new
			// position, so the offset turns with the tool's rotation.
			transform.position	=	mTargetPos;
			transform.position	=	transform.TransformPoint( mOffSetPos );
			
			if ( mSelfStatusIndex == 0 ) {
				
				// mIsShouldShowTip doubles as a guard, so the machine is shown and its loop sound
				// started once per press.
				if ( ! mIsShouldShowTip ) {
					
					targetEffectUISprite.alpha	=	0.0f;
					
					targetXRayMachineObj.SetActive( true );
					SetXRayMachine();
					mIsXRayMachineWork		=	true;
					mIsShouldShowTip		=	true;
					
					mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_XRayMachineMoveAudio, true, false, 1.0f );
					
				}
				
				if ( mIsToolComplete ) {
					return;
				}
				
				// The tool lives in UI space, so its position goes to screen pixels through the UI
				// camera and is then cast as a main-camera ray into the 3D scene.
				Vector3 temp_ui_screen_pos			=	GetUIToScreenPos( mUICamera, transform.position );
				GameObject temp_main_screen_obj		=	GetMainCameraScreenRay( temp_ui_screen_pos );
				
				if ( temp_main_screen_obj != null ) {
					
					GameHospitalSickDatas temp_sick_data	=	temp_main_screen_obj.transform.GetComponent<GameHospitalSickDatas>();
					
					if ( temp_sick_data != null && temp_sick_data.mSickType == GameHospitalSickType.XRayCheck ) {
						
						// State 2 stops the hit test running again on later frames.
						mSelfStatusIndex	=	2;
						
						mHospitalController.StopEffectAudio();
						
						StartCoroutine( XRayCompleteProgress() );
						
					}
				
				}
				
			}
			
			break;
		
		}
		
	}

	//! 开始按下Item
	
	private void OnPressItem ( GameObject pObj, bool pIsDown ) {
	
		if ( pIsDown ) {
			
			mHospitalController.SetWoundplastTip( selfMessionType );
			
			mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_TapToolAudio, false, true, 1.0f );
			
			mIsDragEnd		=	false;
		
			// Own collider is off while held; ResumeTargetSpriteName, a reset or the end of a
			// completion routine turns it back on.
			GetComponent<Collider>().enabled	=	false;
		
			if ( ! mIsShouldShowTip && ! mIsToolComplete ) {
				// The mission step is set only on a first pick-up, not while the machine is
				// already shown or once the tool is complete.
				mHospitalController.SetCurMessionStep( selfMessionType );
			}
			
			mCurScreenPos							=	Input.mousePosition;
			// Seeds the target with the current position, so the first Horizontal frame does not
			// jump.
			mTargetPos								=	transform.position;
		
			selfChangeUIDepth.ChangeUIDepth( true );
		
			mHospitalController.SetHospitalShieldActive( true );
			
			mUIDragDirection						=	UIDragDirection.None;
			
			transform.localScale					=	onDragedScale;
			transform.localEulerAngles				=	onDragedEular;
			
		}
		else {
			
			switch ( mSelfStatusIndex ) {
			
			case 0:
				
				transform.localScale				=	onNormalScale;
				transform.localEulerAngles			=	onNormalEular;
				mHospitalController.StopEffectAudio();
				
				StartCoroutine( ResumeTargetSpriteName() );
				
				// The scene manager's coroutine is started by name, so it runs on the manager and
				// not on this object.
				mHospitalController.StartCoroutine( "ShowWoundTip" );
				
				break;
			
			}
			
			mIsDragEnd				=	true;
			
			// After completion, or after ResumeXRayController was called mid-drag, a release
			// always fully resets the tool to state 0.
			if ( mIsToolComplete || mIsNeedResume ) {
				
				mIsShouldShowTip	=	false;
				
				GetComponent<Collider>().enabled		=	true;
				mHospitalController.SetHospitalShieldActive( false );
				mSelfStatusIndex		=	0;
				mIsCanMove				=	true;
				mIsNeedResume			=	false;
				
			}
		
		}
	}

	//! 拖拽Item过程中
	
	private void OnDragItemUpdate ( GameObject pDragPos, Vector2 pPos ) {

		// Uses NGUI's current touch in screen pixels with z 0 and turns it into a UI-camera world
		// point; the delta argument is ignored.
		Vector3 temp_offset_pos			=	new Vector3( UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0.0f );	
		mTargetPos						=	GetScreenToUIWorldPos( temp_offset_pos );
		
	}

	//! 恢复Item sprite数据流程
	
	private IEnumerator ResumeTargetSpriteName () {
		
		if ( mIsShouldShowTip ) {	
			mIsShouldShowTip				=	false;
		}
		
		if ( mIsXRayMachineWork ) {
		
			mIsXRayMachineWork				=	false;
			
			targetXRayMachineObj.SetActive( false );
			
			// Moves the bone clip to (0, 500) as its rest offset.
			targetXRayBonePanel.clipOffset	=	new Vector2( 0.0f, 500.0f );
			
			transform.localPosition		=	recordPos;
			
			targetEffectUISprite.alpha				=	1.0f;
			
			// Pops the effect sprite in from 1% scale over 0.3 s, the same time as the wait below.
			iTween.ScaleFrom( targetEffectUISprite.gameObject, iTween.Hash(
			
				"scale",		Vector3.one * 0.01f,
				
				"time",			0.3f,
				
				"easetype",		iTween.EaseType.easeOutBack
			
			) );
			
			yield return new WaitForSeconds( 0.3f );
		
		}
		
		yield return new WaitForEndOfFrame();
		
		// If a new press began during the waits, mIsDragEnd is false and the held state is left
		// alone.
		if ( mIsDragEnd ) {
			
			GetComponent<Collider>().enabled		=	true;
			
			selfChangeUIDepth.ChangeUIDepth( false );
			
			mHospitalController.SetHospitalShieldActive( false );
			
			mUIDragDirection						=	UIDragDirection.None;
			
		}
	
	}

	//! 设置XRay机器动画位置
	
	private void SetXRayMachine ( bool pIsShow = true ) {
		
		if ( ! pIsShow ) {
			
			// Moving the clip to (1000, 1000) leaves no bone showing.
			targetXRayBonePanel.clipOffset			=	Vector2.one * 1000.0f;
			
			return;
		}

		// Puts the machine at the tool, then uses its local x and y as the panel clip offset, so
		// the bone view follows it. A machine at local (120, -40, 0) gives clipOffset (120, -40).
		targetXRayMachineObj.transform.position		=	transform.position;
		
		Vector2 temp_clip_pos						=	new Vector2( targetXRayMachineObj.transform.localPosition.x, targetXRayMachineObj.transform.localPosition.y );
		
		targetXRayBonePanel.clipOffset				=	temp_clip_pos;
							
	}

	//! 恢复XRay状态
	
	public void ResumeXRayController () {

		mHospitalController.StartSpliceBoneProgress( false );
		
		targetXRayMachineObj.SetActive( false );
		
		targetXRayBonePanel.clipOffset			=	new Vector2( 0.0f, 500.0f );
			
		transform.localPosition					=	recordPos;
		transform.localScale					=	onNormalScale;
		transform.localEulerAngles				=	onNormalEular;
		
		targetEffectUISprite.alpha				=	1.0f;
		
		// The pop animation plays only if the tool was not already in state 0.
		if ( mSelfStatusIndex != 0 ) {
			iTween.ScaleFrom( targetEffectUISprite.gameObject, iTween.Hash(
				"scale",		Vector3.one * 0.01f,
				"time",			0.3f,
				"easetype",		iTween.EaseType.easeOutBack					
			) );
		}

		// If the finger is still down, this flag makes the next release finish the reset in
		// OnPressItem.
		mIsNeedResume							=	true;
		
		if ( mIsDragEnd ) {
			
			GetComponent<Collider>().enabled		=	true;
			selfChangeUIDepth.ChangeUIDepth( false );
			
			// The shield stays on after completion.
			if ( ! mIsToolComplete ) {
				mHospitalController.SetHospitalShieldActive( false );
			}
			
			mUIDragDirection						=	UIDragDirection.None;
			
			mIsShouldShowTip						=	false;
			mSelfStatusIndex						=	0;
		
		}
		
	}

	//! XRay完成流程
	
	private IEnumerator XRayCompleteProgress () {
		
		mIsCanMove					=	false;
		mIsXRayMachineWork			=	false;
		
		yield return new WaitForEndOfFrame();
		
		mHospitalController.PlayCurAnimation( GameCharacterAnimType.Hospital_CureIdle, WrapMode.Loop );
		
		int flashNum		=	0;
		
		// Four flashes, each on and off for 0.1 s, take 0.8 s in all, with the find sound played
		// each time.
		while ( flashNum < 4 ) {
			
			mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_XRayFindAudio, false, true, 1.0f );
		
			targetTipLightObj.SetActive( true );
		
			yield return new WaitForSeconds( 0.1f );
		
			targetTipLightObj.SetActive( false );
		
			yield return new WaitForSeconds( 0.1f );
			
			flashNum ++;
			
		}
		
		yield return new WaitForEndOfFrame();
		
		mHospitalController.StartSpliceBoneProgress( true );
		
		yield return new WaitForEndOfFrame();
		
		targetXRayMachineObj.SetActive( false );
		
		SetXRayMachine( false );
		
		// Holds the tool frozen until the finger lifts, then makes it usable again.
		while ( ! mIsDragEnd ) {
			yield return new WaitForEndOfFrame();
		}
		
		mIsCanMove					=	true;
		
		mIsShouldShowTip			=	false;
		
		GetComponent<Collider>().enabled		=	true;
		mHospitalController.SetHospitalShieldActive( false );
		mSelfStatusIndex		=	0;
		mIsCanMove				=	true;
	}

	//! X光机相关流程完成
	
	public IEnumerator XRayMessionCompleteProgress () {

		mHospitalController.StartSpliceBoneProgress( false );
		
		targetXRayMachineObj.SetActive( false );
		
		targetXRayBonePanel.clipOffset			=	new Vector2( 0.0f, 500.0f );
			
		transform.localPosition					=	recordPos;
		transform.localScale					=	onNormalScale;
		transform.localEulerAngles				=	onNormalEular;
		
		targetEffectUISprite.alpha				=	1.0f;
		
		iTween.ScaleFrom( targetEffectUISprite.gameObject, iTween.Hash(
			"scale",		Vector3.one * 0.01f,
			
			"time",			0.3f,
			
			"easetype",		iTween.EaseType.easeOutBack					
		) );
		
		yield return new WaitForSeconds( 0.3f );
		
		selfChangeUIDepth.ChangeUIDepth( false );
		
		mHospitalController.PlayTaskCompleteParticleEffect( transform.position );
		mHospitalController.mFinishedParitlce.Play();		
		
		mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_MessionCompleteAudio, false, true, 1.0f );
		
		mHospitalController.StartCoroutine( "ShowWoundTip" );
		
		selfUIPlayTween.Play( true );

		if ( mIsDragEnd ) {
			
			GetComponent<Collider>().enabled		=	true;
			
			mSelfStatusIndex						=	0;
			mIsCanMove								=	true;
			mIsShouldShowTip						=	false;
			
		}
		
		// Once set, Update skips the hit test and every release resets the tool.
		mIsToolComplete							=	true;
		mHospitalController.secondPageMessionFinishedNum ++;
		mHospitalController.SetCurMessionStep( GameHospitalMessionType.None );
		mHospitalController.GetMessionCompleteMessage( GameHospitalMessionType.XRayMession );
	}

	//! 自身状态
	
	public int mSelfStatusIndex {
		get;
		set;
	}

	//! 是否需要显示tip箭头提示
	
	private bool mIsShouldShowTip {
		get;
		set;
	}

	//! UI2D坐标转投影坐标
	
	private Vector3 GetUIToScreenPos ( Camera pCamera, Vector3 pPos ) {
		
		Vector3 temp_screen_pos		=	pCamera.WorldToScreenPoint( pPos );
		
		return temp_screen_pos;
		
	}
	
	//! 投影坐标获取相机射线物体信息
	
	private GameObject GetMainCameraScreenRay ( Vector3 pScreenPos ) {
		
		Ray temp_ray			=	mMainCamera.ScreenPointToRay( pScreenPos );
		RaycastHit temp_hit;
		
		if ( Physics.Raycast( temp_ray, out temp_hit, Mathf.Infinity ) ) {
			return temp_hit.transform.gameObject;
		}
		
		return null;
		
	}
	
	//! UI2D转场景3D坐标
	
	private Vector3 GetScreenToUIWorldPos ( Vector3 pPos ) {
		
		return mUICamera.ScreenToWorldPoint( pPos );
		
	}
}
