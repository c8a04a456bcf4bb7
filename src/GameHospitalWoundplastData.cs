/*
 * Drives one wound plaster on the hospital UI, from the plaster lying on the panel to it landing
 * on the tray. Start caches the components it needs, switches off the drag item, button scale and
 * both alpha tweens, and hooks the three drag callbacks. mSelfStatusIndex gates every drag
 * callback: only state 0 reacts, 1 is the timed wait in CoverWoundplastProgress, and 2 is set once
 * the tray is hit. A drag that misses the tray snaps back and restarts the blinking tip. A drag
 * that reaches the tray parks the item and reports to the plaster controller.
 */
using UnityEngine;
using System.Collections;

//! 游戏 -> 医院场景 -> 创口贴数据类

public class GameHospitalWoundplastData : MonoBehaviour {
	
	/// <summary>
	/// Local scale at rest; onDragScale is used while dragging and onCompleteScale after release or
	/// landing.
	/// </summary>
	public Vector3 onNormalScale;
	public Vector3 onDragScale;
	public Vector3 onCompleteScale;
	/// <summary>
	/// Offset added to the tray's local position when the plaster lands on it.
	/// </summary>
	public Vector3 onCompletePosition;
	
	private GameHospitalSceneManager mHospitalController;
	/// <summary>
	/// Local position the item tweens back to when a drag ends off the tray; it is captured in
	/// CoverWoundplastProgress.
	/// </summary>
	private Vector3 recordPosVec;
	private ExampleDragDropItem mDragDropItem;
	private GameObject targetCloneObj;
	private GameObject targetWoundObj;
	private Camera mUICamera;
	private GameHospitalChangeUIDepth selfChangeUIDepth;
	
	public TweenAlpha targetTweenAlphaEffect;
	public UISprite targetChangeUISprite;
	private GameHospitalWoundplastController targetWoundplastController;
	private UIButtonScale selfButtonScale;
	public Transform[] brotherWoundplastTrans;
	public GameHospitalSickType selfSickType;
	public Transform targetDragParentTrans;
	/// <summary>
	/// Parent captured in Start, so a failed drag can return the item from targetDragParentTrans.
	/// </summary>
	private Transform recordParentTrans;
	public TweenAlpha targetTipTweenAlpha;

	/// <summary>
	/// Seconds CoverWoundplastProgress waits before the plaster becomes draggable again.
	/// </summary>
	private float mCanChangeRemainingTime = 10.0f;

	void Start () {
	
		if (GameHospitalSceneManager.SharedHospitalController != null) {
			mHospitalController	=	GameHospitalSceneManager.SharedHospitalController;
		}
		
		recordParentTrans		=	transform.parent;
		mDragDropItem			=	transform.GetComponent<ExampleDragDropItem>();
		mDragDropItem.enabled	=	false;
		selfChangeUIDepth		=	transform.GetComponent<GameHospitalChangeUIDepth>();
		selfButtonScale			=	transform.GetComponent<UIButtonScale>();
		selfButtonScale.enabled	=	false;
		mUICamera				=	transform.GetComponentInParent<Camera>();
		targetTweenAlphaEffect.enabled	=	false;
		targetTipTweenAlpha.enabled		=	false;
		// The plaster controller is searched under the UI camera, so this object must sit under
		// that camera.
		targetWoundplastController		=	mUICamera.GetComponentInChildren<GameHospitalWoundplastController>();
		
		UIEventListener.Get( gameObject ).onDragStart	=	OnDragItemStart;
		UIEventListener.Get( gameObject ).onDrag		=	OnDragItemUpdate;
		UIEventListener.Get( gameObject ).onDragEnd		=	OnDragItemEnd;
	}

	//! 开始拖拽Item
	
	private void OnDragItemStart ( GameObject pObj ) {
		
		switch ( mSelfStatusIndex ) {
		
		case 0:
			
			selfButtonScale.enabled		=	false;
			
			// Removes the idle TweenScale so it cannot fight the drag scale set below.
			TweenScale temp_tween		=	transform.GetComponent<TweenScale>();
			Destroy( temp_tween );
			
			// Lifts the item 40 local units up before reparenting, so it shows above the finger;
			// the world position is kept across the parent change.
			transform.position			=	transform.TransformPoint( Vector3.up * 40.0f );
			transform.parent			=	targetDragParentTrans;
			transform.localScale		=	onDragScale;
		
			// Own and sibling colliders are switched off so only one plaster can be dragged at a
			// time; ResumeWoundplastData or the completion routine turns them back on.
			GetComponent<Collider>().enabled	=	false;
			
			selfChangeUIDepth.ChangeUIDepth( true );
			mHospitalController.SetCheckListButtonActive( false );
		
			for ( int i = 0; i < brotherWoundplastTrans.Length; i ++ ) {
				brotherWoundplastTrans[i].GetComponent<Collider>().enabled	=	false;
			}
			
			// Setting this true ends any running WoundplastCoverEffect, which waits for it.
			mIsUnCoverWound					=	true;
			mHospitalController.ShowOrHideTrayObj( true );
			
			mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_WoundplastWorkAudio, false, true, 1.0f );
		
			break;
		
		}
	}

	//! Item拖拽中
	
	private void OnDragItemUpdate ( GameObject pObj, Vector2 pDragPos ) {
		
		switch ( mSelfStatusIndex ) {
		
		case 0:
			
			// Builds a segment one local unit behind to one unit in front of the item and
			// linecasts along it, to find what the plaster is held over.
			Vector3 temp_back_vec	=	transform.TransformPoint( Vector3.back );
			Vector3 temp_fore_vec	=	transform.TransformPoint( Vector3.forward );
		
			RaycastHit temp_hit;
		
			if ( Physics.Linecast( temp_back_vec, temp_fore_vec, out temp_hit ) ) {
			
				GameHospitalSickDatas temp_sick_data	=	temp_hit.transform.GetComponent<GameHospitalSickDatas>();
			
				if ( temp_sick_data != null && temp_sick_data.mSickType == GameHospitalSickType.Tray ) {
				
					// Moving to state 2 first makes every later drag callback, including the drag
					// end, a no-op, so the completion routine runs once.
					mSelfStatusIndex	=	2;
				
					StartCoroutine( SelfWoundplastCompleteProgress( temp_sick_data ) );
				}
			}
			
			break;
		
		}
	}

	//! 拖拽Item结束
	
	private void OnDragItemEnd ( GameObject pObj ) {
		
		switch ( mSelfStatusIndex ) {
		
		case 0:
			
			transform.parent			=	recordParentTrans;
			transform.localScale		=	onCompleteScale;
			
			mIsUnCoverWound				=	false;
		
			// Tweens back over 0.3 s in local space; ResumeWoundplastData waits the same 0.3 s
			// before it re-enables input.
			iTween.MoveTo( gameObject, iTween.Hash(
			
				"position",		recordPosVec,
			
				"islocal",		true,
			
				"time",			0.3f
			) );
			
			mHospitalController.SetCheckListButtonActive( true );
			mHospitalController.ShowOrHideTrayObj( false );

			StartCoroutine( ResumeWoundplastData() );
			
			break;
		
		}
	}

	//! 恢复创口贴数据
	
	private IEnumerator ResumeWoundplastData () {
	
		yield return new WaitForSeconds( 0.3f );
	
		selfButtonScale.enabled				=	true;
	
		GetComponent<Collider>().enabled	=	true;
	
		selfChangeUIDepth.ChangeUIDepth( false );
	
		for ( int i = 0; i < brotherWoundplastTrans.Length; i ++ ) {
			brotherWoundplastTrans[i].GetComponent<Collider>().enabled	=	true;
		}
		
		StartCoroutine( WoundplastCoverEffect() );
	}

	//! 创口贴变化流程
	
	private IEnumerator CoverWoundplastProgress () {
	
		// State 1 blocks all drag handling for the whole wait.
		mSelfStatusIndex		=	1;
		
		selfChangeUIDepth.ChangeUIDepth( false );
		
		mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_WoundplastWorkAudio, false, true, 1.0f );

		recordPosVec			=	transform.localPosition;
		
		yield return new WaitForSeconds( mCanChangeRemainingTime );
	
		// After the fixed delay it also waits frame by frame while the plate is shown.
		while ( targetWoundplastController.mIsShowPlate ) {
			yield return new WaitForEndOfFrame();
		}
		
		selfButtonScale.enabled	=	true;
		// The Rigidbody is destroyed here before the item becomes draggable again.
		Destroy( GetComponent<Rigidbody>() );
	
		mSelfStatusIndex		=	0;
		
		mDragDropItem.enabled	=	true;
		
		mHospitalController.PlayTaskCompleteParticleEffect( transform.position, true );
		mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_SingleCompleteAudio, false, true, 1.0f );
		
		StartCoroutine( WoundplastCoverEffect() );
	}

	//! 修改创口贴Sprite数据
	
	public void ChangeTargetSpriteName ( string pTempName ) {
		
		targetChangeUISprite.spriteName		=	pTempName;
		
	}

	//! 创口贴变化效果
	
	private IEnumerator WoundplastCoverEffect () {

		// Moves the tip to the plaster and runs both alpha tweens until the next drag start sets
		// mIsUnCoverWound; then they stop and both alphas are forced to 0 so nothing is left half
		// faded.
		targetTipTweenAlpha.transform.position			=	transform.position;
		
		targetTipTweenAlpha.enabled						=	true;
		targetTweenAlphaEffect.enabled					=	true;
		
		while ( ! mIsUnCoverWound ) {
			yield return new WaitForEndOfFrame();
		}
		
		targetTipTweenAlpha.enabled						=	false;
		targetTipTweenAlpha.GetComponent<UIWidget>().alpha			=	0.0f;
		
		targetTweenAlphaEffect.enabled					=	false;
		targetTweenAlphaEffect.GetComponent<UISprite>().alpha		=	0.0f;
	}

	//! Item完成处理流程
	
	private IEnumerator SelfWoundplastCompleteProgress ( GameHospitalSickDatas pTargetData ) {

		// Ends the drag and destroys the drag item, so this plaster can't be picked up again.
		mDragDropItem.StopDragging( gameObject, true );
		Destroy( mDragDropItem );

		// Reparents to the tray's parent so the tray's local position plus onCompletePosition is
		// in the same space.
		transform.parent			=	pTargetData.transform.parent;
		transform.localPosition		=	pTargetData.transform.localPosition + onCompletePosition;
		transform.localScale		=	onCompleteScale;
		
		mHospitalController.PlayEffectAudio( GameAudioClipType.Hospital_InPlateAudio, false, true, 1.0f );
		
		mHospitalController.ShowOrHideTrayObj( false, gameObject );
		mHospitalController.SetCheckListButtonActive( true );

		yield return new WaitForSeconds( 0.5f );
		
		for ( int i = 0; i < brotherWoundplastTrans.Length; i ++ ) {
			brotherWoundplastTrans[i].GetComponent<Collider>().enabled	=	true;
		}

		// After 0.5 s the plaster is moved 1000 units down, out of view, instead of being
		// destroyed.
		transform.localPosition		=	Vector3.down * 1000.0f;
		
		targetWoundplastController.GetWoundplastItemCompleteMessage();
		
	}

	//! 创口贴是否展开

	private bool mIsUnCoverWound {
		get;
		set;
	}

	//! 是否可以继续变化创口贴状态

	public bool mCanNotChange {
		get;
		set;
	}

	//! 自身的状态下标
	
	private int mSelfStatusIndex {
		get;
		set;
	}
}
