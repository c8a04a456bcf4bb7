using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one AI pony. Call InitStoogeTrans, InitShadow (it needs the rotate transform) and
/// InitStoogeUi before SetAiStart.
/// </summary>
public class GameAIPlayerController : MonoBehaviour {
	
	
	private GameRaceSceneManager mRaceController;
	
	private GameSceneContentInteractionJump  mCurInteractionJump;
	
	
	
	/// <summary>
	/// 旋转小马实例transform
	/// </summary>
	private Transform mStoogeRotateTrans;
	/// <summary>
	/// 整体小马transform
	/// </summary>
	private Transform mStoogeRootTrans;
	
	/// <summary>
	/// 小马index
	/// </summary>
	private int mStoogeIndex;
	
	/// <summary>
	/// 小马头像位置transform
	/// </summary>
	private Transform mDistancePointTrans;
	/// <summary>
	/// 小马头像行进速度
	/// </summary>
	private float mPointUiMoveSpeed;
	/// <summary>
	/// 小马头像行进范围
	/// </summary>
	private float mPointUiBgLimitWith;
	
	// AI马速度
	private float mAiMoveSpeed = 0.7f;
	
	/// <summary>
	/// Target speed. mAiMoveSpeed eases toward it at mAiMoveAccelation per second.
	/// </summary>
	private float mAiTempSpeed = 0.7f;
	
	private float mAiMoveAccelation = 5.0f;
	
	private float mTempSpeed = 0f;
	
	private bool mIsCanMove = false;
	/// <summary>
	/// 小马转折点
	/// </summary>
	private GameTrackPoints mTrackDatas;
	/// <summary>
	/// 小马当前点对象
	/// </summary>
	private ObjOnPathData mPathData;
	/// <summary>
	/// 小马到达的转折点
	/// </summary>
	private int mCurTrackIndex;
	/// <summary>
	/// 小马的y轴差(取射线碰撞)；
	/// </summary>
	private float mContactPointY = 0f;
	/// <summary>
	/// 小马动画
	/// </summary>
	private GameAnimPlayerController mStoogeAnimFlowController;
	
	/// <summary>
	/// 小马阴影
	/// </summary>
	private RenreRia.GlobalCommon.TallenorSceneObjectShadow mStoogeShow;
	
	/// <summary>
	/// 跳跃动画曲线为x轴
	/// </summary>
	private bool IsInteractionJumpUp{get;set;}
	/// <summary>
	/// 跳跃
	/// </summary>
	private bool IsJumpUp{get;set;}
	
	/// <summary>
	/// 游戏结束
	/// </summary>
	private bool IsGameOver{get;set;}
	
	/// <summary>
	/// 跳跃机会
	/// </summary>
	private bool IsJumpLimit{get;set;}
	
	/// <summary>
	/// 转弯碰撞
	/// </summary>
	private bool IsCollide{get;set;}
	
	/// <summary>
	/// 小马名次
	/// </summary>
	public int mRankingvalue;
	
	/// <summary>
	/// 动画速度
	/// </summary>
	public float mAnimationSpeed = 1f;
	
	
	void Start () {
		if(GameRaceSceneManager.SharedRaceController != null)
		{	
			mRaceController = GameRaceSceneManager.SharedRaceController;
		}
		// Requires a scene object named Race_Pony_Points carrying GameTrackPoints.
		mTrackDatas = GameObject.Find("Race_Pony_Points").GetComponent<GameTrackPoints>();
	}
    void FixedUpdate()
    {
		if(mIsCanMove)
		{
			
			SetStoogeRootTransform();
			
			
			if(!IsCollide)
			{
				// In FixedUpdate deltaTime is the fixed step: with 0.02 s and acceleration 5, each
				// step closes 10% of the gap. During a collision the speed is held instead.
				mAiMoveSpeed = Mathf.Lerp(mAiMoveSpeed, mAiTempSpeed, Time.deltaTime * mAiMoveAccelation);	
			}	
			
			// The run clip plays 10% faster than the movement speed, e.g. 1.7 gives 1.87.
			float pSpeed = mAiMoveSpeed * 1.1f;
			
			mStoogeAnimFlowController.SetCharacterAnimSpeed (GameCharacterAnimType.Race_Run, pSpeed);	
			
			
		}
    }
	/// <summary>
	/// Sets the ai start.
	/// </summary>
	public void SetAiStart()
	{
		mIsCanMove = true;
		mStoogeAnimFlowController.PlayCharacterAnim (GameCharacterAnimType.Race_Run, WrapMode.Loop, 1f);	
		// All three loops end once mIsCanMove is false or the game is over, so SetAiEnd stops
		// them.
		StartCoroutine(RandomMoveSpeed());
		StartCoroutine(PonyAutoFindWay());
		StartCoroutine(CheckCrossedDistance());
	}
	/// <summary>
	/// Sets the ai end.
	/// </summary>
	public void SetAiEnd()
	{
		mIsCanMove = false;
	}
	
	/// <summary>
	/// Ais the jump progress.
	/// </summary>
	/// <returns>
	/// The jump progress.
	/// </returns>
	private IEnumerator AiJumpProgress()
	{
		// IsJumpUp pauses the ground raycast so the tween owns the height. The shadow shrinks on
		// the way up and returns to (3,5,3) and y -0.7, the values InitShadow sets.
		IsJumpUp = true;
		
		iTween.ScaleTo( mStoogeShow.gameObject, iTween.Hash("scale", new Vector3(1, 2, 1), "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
		
		iTween.MoveTo(this.gameObject, iTween.Hash("y", 1.6f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
		
		yield return new WaitForSeconds(0.3f);
		
		iTween.ScaleTo( mStoogeShow.gameObject, iTween.Hash("scale", new Vector3(3, 5, 3), "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
		
		iTween.MoveTo(this.gameObject, iTween.Hash("y", - 0.7f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
		
		yield return new WaitForSeconds(0.3f);
		
		
		IsJumpUp = false;
		
	}
	
	
	
	/// <summary>
	/// Ais the crouch progress.
	/// </summary>
	/// <returns>
	/// The crouch progress.
	/// </returns>
	private IEnumerator AiCrouchProgress()
	{
		mStoogeAnimFlowController.PlayCharacterAnim (GameCharacterAnimType.Race_Crouch, WrapMode.Once, 1f);	
		yield return new WaitForSeconds( 0.767f );
		mStoogeAnimFlowController.PlayCharacterAnim (GameCharacterAnimType.Race_Run, WrapMode.Loop, 1f);	
	}
	
	
	
	/// <summary>
	/// Randoms the move speed.
	/// </summary>
	/// <returns>
	/// The move speed.
	/// </returns>
	IEnumerator RandomMoveSpeed()
	{
		while(mIsCanMove)
		{	
			// A new target in 1.6–1.82 is picked once per second, only on the ground and before
			// the finish. Otherwise the flags are checked every frame.
			if( !IsInteractionJumpUp && !IsJumpUp && !IsGameOver )
			{	
				mAiTempSpeed = Random.Range(1.6f, 1.82f);
				
				yield return new WaitForSeconds(1f);
				
			}	
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Interactions the jump active.
	/// </summary>
	/// <param name='pJump'>
	/// P jump.
	/// </param>
	public void InteractionJumpActive(GameSceneContentInteractionJump pJump)
	{
		// Current and target speed both jump to the pass speed, and acceleration 25 keeps them
		// there. A limited jump skips the height tween and waits for JumpLimitResum to call
		// InteractionFallProgress.
		mCurInteractionJump = pJump;
		
		mStoogeShow.gameObject.SetActive(false);
		mAiMoveAccelation = 25f;
		mAiTempSpeed 		= mCurInteractionJump.mPassSpeed;
		mAiMoveSpeed 		= mCurInteractionJump.mPassSpeed;
		mStoogeAnimFlowController.SetCharacterAnimSpeed ( GameCharacterAnimType.Race_Jump, 0.3f);	
		mStoogeAnimFlowController.PlayCharacterAnim (GameCharacterAnimType.Race_Jump, WrapMode.Once, 1f);	
		
		if(pJump.mIsLimitUse)	return;
		IsInteractionJumpUp = true;
		
		// Rises from the current ground height to the top, then InteractionJumpUpProgress falls to
		// mJumpFallPosY. iTween finds the callbacks by method name, so renaming them breaks the
		// jump.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", mContactPointY, "to", mCurInteractionJump.mJumpTopPosY, "easetype", iTween.EaseType.easeOutQuad, "speed", 30f, "onupdate", "OnItweenJumpHeihtValue", "oncomplete", "InteractionJumpUpProgress" ) );	
	}
	
	/// <summary>
	/// Interactions the jump up progress.
	/// </summary>
	private void InteractionJumpUpProgress()
	{
		iTween.ValueTo(this.gameObject, iTween.Hash("from", mCurInteractionJump.mJumpTopPosY, "to", mCurInteractionJump.mJumpFallPosY, "easetype", iTween.EaseType.easeInQuad, "speed", 30f, "onupdate", "OnItweenJumpHeihtValue", "oncomplete", "InteractionFallProgress" ) );	
	}
	
	/// <summary>
	/// Interactions the fall progress.
	/// </summary>
	private void InteractionFallProgress()
	{
		
		// Undoes InteractionJumpActive: shows the shadow and restores the jump clip speed from 0.3
		// to 1.
		IsInteractionJumpUp = false;
		
		mStoogeShow.gameObject.SetActive(true);
		IsJumpUp = false;
		mStoogeAnimFlowController.PlayCharacterAnim (GameCharacterAnimType.Race_Run, WrapMode.Loop, 1f);	
		mStoogeAnimFlowController.SetCharacterAnimSpeed ( GameCharacterAnimType.Race_Jump, 1f);	
	}
	
	private void OnItweenJumpHeihtValue(float pValue)
	{
		mContactPointY = pValue;
		// A fall target below 0 stops at 0.
		mContactPointY = Mathf.Clamp( mContactPointY, 0, 100 );
	}
	
	private void GameOverProgress()
	{
		IsGameOver = true;
		
		StartCoroutine( GameOverEffect() );
	}
	
	IEnumerator GameOverEffect()
	{
		// Slow braking toward 0. E.g. from 1.7 at 0.02 s steps, speed drops below 0.6 after about
		// 43 steps, near 0.9 s.
		mAiMoveAccelation = 1.2f;
		mAiTempSpeed 		= 0f;
		
		while( mAiMoveSpeed > 0.6f )
		{	
			yield return new WaitForFixedUpdate();
		}
		
		mIsCanMove = false;
		
		// A ranking of 0 plays the win animation; any other value plays lose.
		if( mRankingvalue == 0)
		{
			mStoogeAnimFlowController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Win, GameCharacterAnimType.Common_Idle, true, AnimListPlayMode.RandomList);    
		}
		else
		{
			mStoogeAnimFlowController.PlayCharacterAnimsQueue(GameCharacterAnimType.Race_Lose, GameCharacterAnimType.Common_Idle, true, AnimListPlayMode.RandomList);      
		}
	}
	
	
	/// <summary>
	/// Gets the obstacle message.
	/// </summary>
	/// <param name='pType'>
	/// P type.
	/// </param>
	public void GetObstacleMessage(GameObstacleType pType)
	{
		switch(pType)
		{
		case GameObstacleType.BottomVine:
			StartCoroutine( AiJumpProgress() );
			break;
		case GameObstacleType.MiddleVine:
			StartCoroutine( AiCrouchProgress ());
			break;
		}
	}
	/// <summary>
	/// Gets the interaction message.
	/// </summary>
	/// <param name='pType'>
	/// P type.
	/// </param>
	public void GetInteractionMessage(GameInteractionType pType)
	{
		switch(pType)
		{
		case GameInteractionType.JumpLimitResum:
			InteractionFallProgress();
			break;
		case GameInteractionType.EndLine:
			GameOverProgress();
			break;
		}
	}
	
	/// <summary>
	/// 初始化小马机位数据
	/// </summary>
	/// <param name='pRotateParentTrans'>
	/// P rotate parent trans.
	/// </param>
	/// <param name='pChanracterRootTrans'>
	/// P chanracter root trans.
	/// </param>
	/// <param name='pIndex'>
	/// P index.
	/// </param>
	/// <param name='pController'>
	/// P controller.
	/// </param>
	public void InitStoogeTrans( Transform pRotateParentTrans, Transform pChanracterRootTrans , GameAnimPlayerController pController, int pIndex  )
	{
		mStoogeRotateTrans = pRotateParentTrans;
		mStoogeRootTrans = pChanracterRootTrans;
		mStoogeAnimFlowController = pController;
		mStoogeAnimFlowController.InitAnimationCompoment( this.transform);
		mStoogeIndex = pIndex;
		mPathData = new ObjOnPathData();
		
		mStoogeAnimFlowController.PlayCharacterAnim (GameCharacterAnimType.Common_Idle, WrapMode.Loop, 1f);
	}
	/// <summary>
	/// 初始化Ui数据
	/// </summary>
	/// <param name='pSpeed'>
	/// P speed.
	/// </param>
	/// <param name='pWith'>
	/// P with.
	/// </param>
	public void InitStoogeUi( float pSpeed ,float pWith )
	{
		// Expects a UI object named Sprite_other_ followed by the pony index.
		string pName = "Sprite_other_"+ mStoogeIndex.ToString();
		
		mDistancePointTrans = GameObject.Find(pName).transform;
		mPointUiMoveSpeed = pSpeed;
		mPointUiBgLimitWith = pWith;
	}
	/// <summary>
	/// 初始化阴影效果
	/// </summary>
	public void InitShadow()
	{
		mStoogeShow = transform.GetComponentInChildren<RenreRia.GlobalCommon.TallenorSceneObjectShadow>();
		// The shadow is moved under the rotate transform so it turns with the pony but is not
		// carried up by the jump height.
		mStoogeShow.transform.parent = mStoogeRotateTrans;
		mStoogeShow.transform.localPosition = new Vector3(0, -0.7f, 0);
		mStoogeShow.transform.localScale = new Vector3(3, 5, 3);
	}
	
	/// <summary>
	/// 设置小马位置
	/// </summary>
	private void SetStoogeRootTransform()
	{
		// mCurrentMidPoint is 2D; its y holds world z.
		mPathData = mTrackDatas.SetNextMidPointandRotationNew( mPathData, mAiMoveSpeed );
		
		
		mStoogeRootTrans.localEulerAngles = new Vector3(0, mPathData.mCurrentAngle, 0);
		
		float x = mPathData.mCurrentMidPoint.x;
		
		float z = mPathData.mCurrentMidPoint.y;
		
		
		// Skipped during any jump so the tweened height is not overwritten by the ground.
		if(!IsInteractionJumpUp && !IsJumpUp){
			RaycastHit tempHit; 
			
			Vector3 mTempStart = new Vector3(mStoogeRootTrans.position.x, 80f, mStoogeRootTrans.position.z);
			
			Vector3 mTempEnd = new Vector3( mStoogeRootTrans.position.x, -80f, mStoogeRootTrans.position.z);
			
			// Only layer 12 between heights 80 and -80 counts as ground. A miss keeps the previous
			// height, and the 0.01 lift keeps the feet just above the surface.
			if(Physics.Linecast(mTempStart, mTempEnd, out tempHit, (1 << 12 )))
			{
				float pSkyPart = 0.01f;
				
				mContactPointY = tempHit.point.y + pSkyPart;
			}
		}
		
		mStoogeRootTrans.position = new Vector3(x, mContactPointY, z);
		
		
	}
	
	/// <summary>
	/// 小马移动根据输入index行进
	/// </summary>
	/// <returns>
	/// The pony auto find way.
	/// </returns>
	private IEnumerator PonyAutoFindWay()
	{
		mCurTrackIndex = 0;
		
		int pIndex = mTrackDatas.mPathPoints.Length;
		
		if(!mIsCanMove)		mIsCanMove = true;
		
		// A path point counts as passed once this pony's z is at or below the next point's z, so
		// progress is measured along decreasing z only.
		while(mCurTrackIndex < pIndex - 1)
		{
			yield return StartCoroutine(CheckRemainingDistance(mCurTrackIndex));
			yield return new WaitForFixedUpdate();
		}
	}
	
	private IEnumerator CheckRemainingDistance(int pPointIndex)
	{
		Vector3 pCurPointPos = mTrackDatas.mPathPoints[pPointIndex+1];
		
		float pDistance = this.transform.position.z - pCurPointPos.z;
		while(pDistance > 0f)
		{
			yield return new WaitForFixedUpdate();
			pDistance = this.transform.position.z - pCurPointPos.z;
		}
		
		mCurTrackIndex += 1;
	}
	/// <summary>
	/// iTween变换小马进度条位置
	/// </summary>
	/// <returns>
	/// The crossed distance.
	/// </returns>
	private IEnumerator CheckCrossedDistance()
	{
		while(!IsGameOver)
		{
			float pFromValue = mDistancePointTrans.localPosition.y;
			
			// The last path index is used as the point count. E.g. index 82 of 165 points with width 400 gives 200; the result
			// is clamped to the width and then offset by 25.
			float pDisPercent = ((mCurTrackIndex/(mTrackDatas.mPathPoints.Length - 1f)) * mPointUiBgLimitWith);
			
			pDisPercent = Mathf.Clamp(pDisPercent, 0, mPointUiBgLimitWith) + 25;
			
			// A new tween starts every 0.2 s from the icon's current y. SetSliderValue is found by
			// name and moves only y, resetting z to 0.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", pFromValue, "to", pDisPercent, "speed", mPointUiMoveSpeed, "onupdate", "SetSliderValue"));
			
			yield return new WaitForSeconds(0.2f);
		
		}	
	}
	
	private void SetSliderValue(float pValue)
	{
		float pNowX = mDistancePointTrans.localPosition.x;
		
		mDistancePointTrans.localPosition = new Vector3(pNowX, pValue, 0);
	}
	
	void OnTriggerEnter( Collider pCollider)
	{
		if( pCollider.tag != "Player" )		return;
		// A larger z means this pony is behind the player, so it slows itself. Otherwise the
		// contact is reported to the race manager as an AiPlayer obstacle.
		if( transform.position.z > pCollider.transform.position.z )
		{
			StartCoroutine( CollideWithPlayer() );
		}
		else
		{
			mRaceController.GetObstacleMessage(GameObstacleType.AiPlayer, null);	
		}
	}	
	
	
	IEnumerator CollideWithPlayer()
	{
		// IsCollide stops the easing in FixedUpdate, so the speed stays at 0.5 for half a second
		// and then eases back toward the target.
		IsCollide = true;
		
		mAiMoveSpeed = 0.5f;
		
		yield return new WaitForSeconds(.5f);
		
		IsCollide = false;
	}
	
	
}
