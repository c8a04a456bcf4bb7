/*
 * Walks or runs the scene character to a target point through a CharacterController, using a small
 * state machine in Update. MoveToTarget clamps the target, turns the character toward it and sets
 * StartMove. The next Update picks walk or run, sets the direction and starts the looping
 * animation. Moving then steps the controller each frame until the distance is used up or a
 * collision stops it. MoveEnd and MoveBreak hand control back to the idle animation player and
 * return to Idle, which IsWalkingStatus and WaitForMoveToTarget watch. Start must fetch the
 * character transforms from GameMainController before any move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameWalkController : MonoBehaviour
{
    #region Define

    /// <summary>
    /// Every state except Idle and Moving lasts exactly one Update before moving on.
    /// </summary>
    private enum MoveStatus
    {
        Idle,

        StartMove,

        Moving,

        MoveEnd,

        MoveBreak
    }

    public GameCharacterWalkAnimData animData;

    /// <summary>
    /// Speeds are in world units per second; a move switches to runSpeed when walking would take
    /// more than 6 seconds.
    /// </summary>
    public float walkSpeed = 0.95f;
    public float runSpeed = 2f;
    #endregion

    #region Private variables

    // 角色root Trans
    private Transform mCharacterRootTrans;

    // 角色Trans
    private Transform mCharacterTrans;

    // 角色动画控制脚本
    private RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    // 走到站立的持续时间
    private float mAnimWalkToIdleDuration;
    // 跑到站立的持续时间
    private float mAnimRunToIdleDuration;

    // 角色移动目标位置
    private Vector3 mTargetPosition = Vector3.zero;

    // 是否在移动状态
    private bool mIsMoving;

    // 总共需要移动的时间
    private float mMoveTotalTime;

    // 已经经过的时间
    private float mPassedTime;

    // 移动方向
    private Vector3 mMoveDirection;

    // 移动动画
    private RenreRia.GlobalCommon.TallenorRoleIdleAnimData mAnimMove;

    private float mMoveSpeed;

    // 当前需要移动的距离
    private float mCurMoveTotalLength;

    // 当前剩余的移动距离
    private float mCurMoveRemainLength;

    // 角色controller
    private CharacterController mCharacterController;

    // 是否遇到阻挡
    private bool mColliderHit;

    // 包围碰撞盒物体
    private GameObject mBoundColliderObject;

    // 移动状态
    private MoveStatus mMoveStatus;

    #endregion

    #region monobehaviour functions

    /// <summary>
    /// Only fills references that are not already set; the CharacterController comes from the root
    /// transform, which is the transform every move shifts.
    /// </summary>
    void Start()
    {
        if (mCharacterRootTrans == null)
        {
            mCharacterRootTrans = GameMainController.SharedController.SceneCharacterRootTrans;
        }

        if (mCharacterTrans == null)
        {
            mCharacterTrans = GameMainController.SharedController.SceneCharacterTrans;
        }

        if (mCharacterAnimationPlayer == null)
        {
            mCharacterAnimationPlayer = mCharacterTrans.GetComponent<RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer>();
        }

        mCharacterController = mCharacterRootTrans.GetComponent<CharacterController>();

        // 得到碰撞物体
        mBoundColliderObject = GameObject.FindWithTag("Feed_Bound");
    }

	void Update()
	{
        switch (mMoveStatus)
        {
            case MoveStatus.Idle:
                break;

            case MoveStatus.StartMove:
                mAnimMove = animData.animCharacterWalk;
                mMoveSpeed = walkSpeed;

                // Because MoveToTarget sets the target's height to the root's, this is a
                // horizontal distance; targets closer than 0.05 units end the move at once without
                // any animation.
                float needMoveLength = Vector3.Distance(mCharacterRootTrans.position, mTargetPosition);
                if (needMoveLength < 0.05f)
                {
                    mMoveStatus = MoveStatus.Idle;
                    break;
                }

                mMoveTotalTime = needMoveLength / walkSpeed;

                // For example, 6 units at walk speed 0.95 would take about 6.3 seconds, which is
                // over the limit, so the character runs at 2 units per second and takes 3 seconds.
                if (mMoveTotalTime > 6) //跑步
                {
                    mAnimMove = animData.animCharacterRun;
                    mMoveSpeed = runSpeed;
                    mMoveTotalTime = needMoveLength / runSpeed;
                }

                // 设置方向
                mMoveDirection = mTargetPosition - mCharacterRootTrans.position;
                // Flattening y keeps each step horizontal even if the root's height has changed
                // since the target was set.
                mMoveDirection.y = 0;
                mMoveDirection.Normalize();

                // 播放走路动画
                GameGlobalDefs.PlayCharacterAnimationLoop(mAnimMove, 1f);

                mCurMoveTotalLength = needMoveLength;
                mCurMoveRemainLength = needMoveLength;
                mColliderHit = false;

                mMoveStatus = MoveStatus.Moving;

                break;

            case MoveStatus.Moving:

                // Each frame moves speed times deltaTime along the fixed direction; when that step
                // would reach or pass the remaining distance, the character is placed exactly on
                // the target instead.
                Vector3 moveOffset = mMoveDirection * Time.deltaTime * mMoveSpeed;

                float len = mCurMoveRemainLength - moveOffset.magnitude;
                if (len > 0)
                {
                    mCharacterController.Move(moveOffset);
                    mCurMoveRemainLength = len;

                }
                else
                {
                    mCharacterRootTrans.transform.position = mTargetPosition;

                    mMoveStatus = MoveStatus.MoveEnd;
                }

                // A hit reported during this frame's Move ends the walk on the next Update, at the
                // position where the collision callback left the target.
                if (mColliderHit)
                {
                    mMoveStatus = MoveStatus.MoveEnd;
                }

                break;

            case MoveStatus.MoveEnd:
                // After a collision the character stays where it stopped instead of jumping to the
                // target.
                if (!mColliderHit)
                {
                    mCharacterRootTrans.position = mTargetPosition;
                }

                mCurMoveRemainLength = 0;
                mCurMoveTotalLength = 0;
                // Re-enables the idle animation player and switches it back on so it takes over
                // from the walk or run loop.
                mCharacterAnimationPlayer.enabled = true;
                mCharacterAnimationPlayer.SwitchAnimation(true);
                mColliderHit = false;

                mMoveStatus = MoveStatus.Idle;

                break;

            // Skips the position snap, leaving the character wherever the walk was interrupted.
            case MoveStatus.MoveBreak:
                mCharacterAnimationPlayer.enabled = true;
                mCharacterAnimationPlayer.SwitchAnimation(true);
                mColliderHit = false;

                mMoveStatus = MoveStatus.Idle;

                break;
        }
	}

    #endregion

    #region Public functions

    /// <summary>
    /// 角色移动到目标位置.
    /// </summary>
    /// <param name="pTarget">P target.</param>
    public void MoveToTarget(Vector3 pTarget)
    {
        mTargetPosition = pTarget;
        // Keeping the root's height makes every move purely horizontal.
        mTargetPosition.y = mCharacterRootTrans.position.y;

        try
        {
            // Caps z so the character stays at least its controller radius short of the bound
            // object; for example, a bound at z 5 with radius 0.5 turns a target z of 7 into 4.5.
            // If no bound object was found, the exception is swallowed and z stays as given.
            mTargetPosition.z = Mathf.Min(mTargetPosition.z, mBoundColliderObject.transform.position.z - mCharacterController.radius);
        }
        catch
        {
        }

        CharacterLookAtTarget(mTargetPosition, true);

        mMoveStatus = MoveStatus.StartMove;
    }

    /// <summary>
    /// 等待角色移动结束.
    /// </summary>
    /// <returns>The for move to target.</returns>
    /// <param name="pTarget">P target.</param>
    public IEnumerator WaitForMoveToTarget(Vector3 pTarget)
    {
        MoveToTarget(pTarget);

        // Checks once per frame until the state machine is back in Idle, which includes a move
        // ended early by StopMove.
        while (IsWalkingStatus)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 停止移动.
    /// </summary>
    public void StopMove(bool pStopUpdates = false)
    {
        if (!IsWalkingStatus)
        {
            return;
        }

        // With pStopUpdates the state goes straight to Idle, skipping the MoveBreak step that
        // re-enables the idle animation player.
        if (pStopUpdates)
        {
            mMoveStatus = MoveStatus.Idle;
        }
        else
        {
            mMoveStatus = MoveStatus.MoveBreak;
        }
    }

    /// <summary>
    /// 移动和是否结束标识.
    /// </summary>
    /// <value><c>true</c> if is walking status; otherwise, <c>false</c>.</value>
    public bool IsWalkingStatus
    {
        get
        {
            return !(mMoveStatus == MoveStatus.Idle);
        }
    }

    #endregion

    #region private functions

    /// <summary>
    /// 角色看向移动方向.
    /// </summary>
    /// <param name="pTarget">P target.</param>
    /// <param name="pKeepY">If set to <c>true</c> p keep y.</param>
    private void CharacterLookAtTarget(Vector3 pTarget, bool pKeepY = true)
    {
        Vector3 faceTarget = pTarget - mCharacterTrans.position;
        if (pKeepY)
        {
            faceTarget.y = 0;
        }

        // Skips turning when the target is almost at the character's position, because
        // LookRotation needs a non-zero direction.
        if (faceTarget.sqrMagnitude < 0.001f)
        {
            return;
        }

        faceTarget.Normalize();
        Quaternion newRotation = Quaternion.LookRotation(faceTarget);

        // The direction is measured from the character transform, but the rotation is tweened on
        // the root at speed 120.
        iTween.RotateTo(mCharacterRootTrans.gameObject, iTween.Hash("rotation", newRotation.eulerAngles,
                                                                    "speed", 120f));
    }

    #endregion

    #region callback funciton

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Any contact except the object named feed_floor or objects tagged FeedIndoor_Food stops
        // the walk; resetting the target to the current position means any later snap to the
        // target lands where the character already is.
        if (hit.collider.name != "feed_floor" && hit.collider.tag != "FeedIndoor_Food")
        {
            mColliderHit = true;
            mTargetPosition = mCharacterRootTrans.position;
        }
    }

    #endregion
}
