/*
 * Lets the player press and drag a stethoscope tool across the UI, and completes the stethoscope
 * check when the tool is over a patient collider marked EchometerCheck. OnPressItem starts or ends
 * a drag, OnDragItemUpdate turns each touch into a UI-world target point, and Update moves the
 * tool there and raycasts through the main camera to detect a hit. A hit switches mSelfStatusIndex
 * from 0 to 2 and runs EchometerCompleteProgress, which plays three heartbeats, restores the tool
 * and reports the mission to GameHospitalSceneManager. mIsDragEnd, mIsCanMove and mIsToolComplete
 * are shared between the press handler and the coroutines to decide which side restores the tool
 * when a drag ends during a check.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 医院听诊器工具控制器
/// </summary>
public class GameHospitalEchometerController : MonoBehaviour {

	/// <summary>
	/// 当前拖拽方向
	/// </summary>
	UIDragDirection mUIDragDirection;
	/// <summary>
	/// 医院控制中心
	/// </summary>
	GameHospitalSceneManager mHospitalController;
	/// <summary>
	/// 滑动到工具区正常缩放
	/// </summary>
	public Vector3 onNormalScale;
	/// <summary>
	/// 滑动到工具区拉大时候缩放
	/// </summary>
	public Vector3 onDragedScale;
	/// <summary>
	/// 滑动到工具正常旋转值
	/// </summary>
	public Vector3 onNormalEular;
	/// <summary>
	/// 滑动到工具区拉动时候旋转值
	/// </summary>
	public Vector3 onDragedEular;
	/// <summary>
	/// 所属医院任务类型
	/// </summary>
	public GameHospitalMessionType selfMessionType;
	/// <summary>
	/// 记录的位置信息
	/// </summary>
	Vector3 recordPos;
	/// <summary>
	/// 记录的需要变化的Sprite
	/// </summary>
	string recordSpriteName;
	/// <summary>
	/// 层级变化脚本
	/// </summary>
	GameHospitalChangeUIDepth selfChangeUIDepth;
	/// <summary>
	/// 提示语句脚本
	/// </summary>
	GameHospitalTipData selfTipData;
	/// <summary>
	/// 播放动作脚本
	/// </summary>
	UIPlayTween selfUIPlayTween;
	/// <summary>
	/// 改变资源需要的Sprite
	/// </summary>
	public UISprite targetChangeUISprite;
	/// <summary>
	/// 主相机
	/// </summary>
	Camera mMainCamera;
	/// <summary>
	/// UI的相机
	/// </summary>
	Camera mUICamera;
	/// <summary>
	/// 特效父节点
	/// </summary>
	public GameObject targetEffectParentObj;
	/// <summary>
	/// 特效播放脚本
	/// </summary>
	public UIPlayTween targetEffectPlayTween;
	/// <summary>
	/// UISprite，播放特效
	/// </summary>
	public UISprite targetEffectUISprite;
	/// <summary>
	/// 导入线步骤线索
	/// </summary>
	public GameObject targetLineObj;
	/// <summary>
	/// 听诊器动作是否完成
	/// </summary>
	bool mIsToolComplete;
	/// <summary>
	/// 听诊器点击屏幕位置
	/// </summary>
	Vector3 mCurScreenPos;

	/// <summary>
	/// This offset is in the tool's own local space and is applied after each move in Update, so it
	/// is scaled and rotated with the tool. A zero offset keeps the pivot on the touch point.
	/// </summary>
	public Vector3 mOffSetPos = Vector3.zero;
	/// <summary>
	/// 拖动的最大水平角度
	/// </summary>
	public float mDragHorAngle = 60f;
	/// <summary>
	/// 拖动是否结束了
	/// </summary>
	bool mIsDragEnd = true;
	/// <summary>
	/// 是否可以移动
	/// </summary>
	bool mIsCanMove = true;

	/// <summary>
	/// The UI-world point the tool should sit on. It is set to the current position on press and to
	/// the touch point on each drag event.
	/// </summary>
	Vector3 mTargetPos = Vector3.zero;


	void Start() {
		// mHospitalController is only filled if the shared manager already exists. OnPressItem
		// uses it without a check, so the manager must be present before the first press.
		if (GameHospitalSceneManager.SharedHospitalController != null) {
			mHospitalController = GameHospitalSceneManager.SharedHospitalController;
		}
		selfChangeUIDepth = transform.GetComponent<GameHospitalChangeUIDepth>();
		selfTipData = transform.GetComponent<GameHospitalTipData>();
		selfUIPlayTween = transform.GetComponentInChildren<UIPlayTween>();
		// recordPos and recordSpriteName are captured here as the rest state that
		// ResumeTargetSpriteName and EchometerCompleteProgress restore.
		recordPos = transform.localPosition;
		mSelfStatusIndex = 0;
		mIsShouldShowTip = false;
		recordSpriteName = targetChangeUISprite.spriteName;
		mMainCamera = Camera.main;
		// The nearest Camera on this object or its parents is used as the UI camera for every
		// screen/UI conversion.
		mUICamera = transform.GetComponentInParent<Camera>();
		UIEventListener.Get(gameObject).onPress = OnPressItem;
		UIEventListener.Get(gameObject).onDrag = OnDragItemUpdate;
	}


	void Update() {
		// Nothing moves once a check has started (mIsCanMove false) or while no finger is down.
		if (!mIsCanMove) { return; }
		if (mIsDragEnd) { return; }
		switch (mUIDragDirection) {
			//如果没有拖拽方向
			case UIDragDirection.None:
				// The first frame with at least one pixel of movement, in any direction, switches
				// to Horizontal. For example, a move of (0.6, 0.6) gives a squared distance of
				// 0.72 and keeps waiting.
				Vector3 vFingerDir = Input.mousePosition - mCurScreenPos;
				float vMoveDistSqr = Vector3.SqrMagnitude(vFingerDir);
				//计算当前移动的幅度，如果没有产生移动，不计算
				if (vMoveDistSqr < 1) {
					return;
				}
				//产生移动，计算当前移动方向
				mUIDragDirection = UIDragDirection.Horizontal;
				return;

			//当前为水平方向
			case UIDragDirection.Horizontal:
				// The tool follows the last drag point only in this state, so a press without
				// movement leaves it in place.
				transform.position = mTargetPos;
				transform.position = transform.TransformPoint(mOffSetPos);
				if (mSelfStatusIndex == 0) {
					// Swaps to the drag sprite and shows the guide line once per drag, with
					// mIsShouldShowTip preventing a repeat on every frame.
					if (!mIsShouldShowTip) {
						mIsShouldShowTip = true;
						targetChangeUISprite.spriteName = "Hospital-echometer_drag";
						targetChangeUISprite.MakePixelPerfect();
						targetChangeUISprite.transform.localPosition = Vector3.zero;
						targetChangeUISprite.transform.localScale = Vector3.one*0.8f;
						targetLineObj.SetActive(true);
					}
					// After completion the tool can still be dragged, but it never starts a second
					// check.
					if (mIsToolComplete) { return; }
					// The tool's UI-world position is projected to screen pixels and cast from the
					// main camera, so the hit test is against 3D colliders under the tool on
					// screen.
					Vector3 vHitCollPos = GetUIToScreenPos(mUICamera, transform.position);
					GameObject vHitCollObj = GetMainCameraScreenRay(vHitCollPos);
					if (vHitCollObj != null) {
						GameHospitalSickDatas vSickDatas = vHitCollObj.transform.GetComponent<GameHospitalSickDatas>();
						if (vSickDatas != null && vSickDatas.mSickType == GameHospitalSickType.EchometerCheck) {
							// Status 2 stops this block from running again and tells the release
							// handler not to restore the tool while the coroutine works.
							mSelfStatusIndex = 2;
							StartCoroutine(EchometerCompleteProgress());
						}
					}
				}
				return;

		}
	}

	void OnPressItem(GameObject pObj, bool pIsDown) {
		if (pIsDown) {
			mHospitalController.SetWoundplastTip(selfMessionType);
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_TapToolAudio);
			mIsDragEnd = false;
			// The collider stays off until ResumeTargetSpriteName or the completion path turns it
			// back on, so this object takes no new press until then.
			GetComponent<Collider>().enabled = false;
			mHospitalController.SetCurMessionStep(selfMessionType);
			mCurScreenPos = Input.mousePosition;
			mTargetPos = transform.position;
			selfChangeUIDepth.ChangeUIDepth(true);
			mHospitalController.SetHospitalShieldActive(true);
			mUIDragDirection = UIDragDirection.None;
			// The hint effect only plays when the drag sprite is not already showing and the check
			// is not done.
			if (!mIsShouldShowTip&&!mIsToolComplete) {
				StartCoroutine(selfTipData.StartTipEffect());
			}
			transform.localScale = onDragedScale;
			transform.localEulerAngles = onDragedEular;
		} else {
			// Only status 0 restores the tool on release; with status 2, EchometerCompleteProgress
			// does the restoring itself.
			switch (mSelfStatusIndex) {
				case 0:
					transform.localScale = onNormalScale;
					transform.localEulerAngles = onNormalEular;
					StartCoroutine(ResumeTargetSpriteName());
					mHospitalController.StartCoroutine("ShowWoundTip");
					break;
			}
			mIsDragEnd = true;
			// If the check finished while the finger was still down, the completion coroutine
			// skipped its reset, so the reset is done here on release.
			if (mIsToolComplete) {
				mIsShouldShowTip = false;
				GetComponent<Collider>().enabled = true;
				mHospitalController.SetHospitalShieldActive(false);
				mSelfStatusIndex = 0;
				mIsCanMove = true;
			}
		}
	}

	void OnDragItemUpdate(GameObject pDragPos, Vector2 pPos) {
		Vector3 vPos = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0);
		// Only stores the target; Update applies it on its next frame.
		mTargetPos = GetScreenToUIWorldPos(vPos);
	}
	IEnumerator ResumeTargetSpriteName() {
		// Snaps back to the recorded rest position and sprite at once. The 0.3 s pop and hiding of
		// the guide line only happen if the drag sprite was shown.
		transform.localPosition = recordPos;
		targetChangeUISprite.spriteName = recordSpriteName;
		targetChangeUISprite.MakePixelPerfect();
		targetChangeUISprite.transform.localPosition = Vector3.zero;
		targetChangeUISprite.transform.localScale = Vector3.one;
		if (mIsShouldShowTip) {
			selfTipData.StopTipEffect();
			mIsShouldShowTip = false;
			iTween.ScaleFrom(targetChangeUISprite.gameObject, iTween.Hash("scale", Vector3.one*0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			targetLineObj.SetActive(false);
		}
		yield return new WaitForSeconds(0.3f);
		// A new press within the 0.3 s wait sets mIsDragEnd false, so the collider, depth and
		// shield are left as that new drag set them.
		if (mIsDragEnd) {
			GetComponent<Collider>().enabled = true;
			selfChangeUIDepth.ChangeUIDepth(false);
			mHospitalController.SetHospitalShieldActive(false);
			mUIDragDirection = UIDragDirection.None;
		}
	}
	/// <summary>
	/// 检查听诊器动作是否完成
	/// </summary>
	IEnumerator EchometerCompleteProgress() {
		// Blocks Update for the whole sequence, so the tool cannot be moved or trigger again
		// during it.
		mIsCanMove = false;
		selfTipData.StopTipEffect();
		// Slides the effect panel to local y -210 in 0.4 s and waits for that before the
		// heartbeats start.
		iTween.MoveTo(targetEffectParentObj, iTween.Hash("position", Vector3.down*210f, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(0.4f);
		mHospitalController.PlayCurAnimation(GameCharacterAnimType.Hospital_CureIdle, WrapMode.Loop);
		TweenScale pTargetTweenScale = targetEffectPlayTween.tweenTarget.GetComponentInChildren<TweenScale>();
		// One random duration between 0.6 and 1.1 s is reused for all three beats. Each beat fills
		// the effect sprite from 0 to 1 and waits that duration plus 0.03 s, so with 0.8 s the
		// loop takes 3 × 0.83 = 2.49 s.
		float pRandomDuration = Random.Range(0.6f,1.1f);
		int pHeartBeatingNum = 0;
		while (pHeartBeatingNum <3) {
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_HeartWorkAudio);
			targetEffectPlayTween.Play(true);
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1f, "time", pRandomDuration, "onupdate", "ChangeTargetFillAmountValue"));
			yield return new WaitForSeconds(pRandomDuration + 0.03f);
			pHeartBeatingNum ++;
		}
		yield return new WaitForEndOfFrame();
		// Slides the effect panel back up and restores the tool's rest position, scale, rotation
		// and sprite, the same state a normal release returns to.
		iTween.MoveTo(targetEffectParentObj, iTween.Hash("position", Vector3.up*210f, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
		transform.localPosition = recordPos;
		transform.localScale = onNormalScale;
		transform.localEulerAngles = onNormalEular;
		targetLineObj.SetActive(false);
		targetChangeUISprite.spriteName = recordSpriteName;
		targetChangeUISprite.MakePixelPerfect();
		targetChangeUISprite.transform.localPosition = Vector3.zero;
		targetChangeUISprite.transform.localScale = Vector3.one;
		iTween.ScaleFrom(targetChangeUISprite.gameObject, iTween.Hash("scale", Vector3.one*0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(0.3f);
		selfChangeUIDepth.ChangeUIDepth(false);
		//播放大报场景光效
		mHospitalController.PlayTaskCompleteParticleEffect(transform.position,false);
		//质变效果结束
		mHospitalController.mFinishedParitlce.Play();
		mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_MessionCompleteAudio);
		mHospitalController.StartCoroutine("ShowWoundTip");
		selfUIPlayTween.Play(true);
		// Input state is reset here only if the finger is already up. Otherwise the release branch
		// in OnPressItem does it, because mIsToolComplete is true by then.
		if (mIsDragEnd) {
			mHospitalController.SetHospitalShieldActive(false);
			GetComponent<Collider>().enabled = true;
			mSelfStatusIndex = 0;
			mIsCanMove = true;
			mIsShouldShowTip = false;
		}
		mIsToolComplete = true;
		// Counts toward the second page's finished missions before the manager is told which
		// mission completed.
		mHospitalController.secondPageMessionFinishedNum++;
		mHospitalController.SetCurMessionStep(GameHospitalMessionType.None);
		mHospitalController.GetMessionCompleteMessage(GameHospitalMessionType.EchormeterMession);
	}
	/// <summary>
	/// 改变目标值
	/// </summary>
	void ChangeTargetFillAmountValue(float pValue) {
		// Driven by name through iTween's onupdate in the heartbeat loop.
		targetEffectUISprite.fillAmount = pValue;
	}
	/// <summary>
	/// 获取或设置当前移动状态
	/// </summary>
	/// <value>The m self status index.</value>
	public int mSelfStatusIndex {
		// 0 while the tool is idle or being dragged, 2 once a check has started. It is public, so
		// it can also be read or set from outside.
		get;
		set;
	}
	/// <summary>
	/// 获取设置是否需要显示提示语
	/// </summary>
	/// <value><c>true</c> if m is should show tip; otherwise, <c>false</c>.</value>
	bool mIsShouldShowTip {
		get;
		set;
	}
	/// <summary>
	/// 将UI位置转换成屏幕位置
	/// </summary>
	Vector3 GetUIToScreenPos(Camera pCamera, Vector3 pPos) {
		Vector3 vPos = pCamera.WorldToScreenPoint(pPos);
		return vPos;
	}

	/// <summary>
	/// 将屏幕位置转换为正常位置
	/// </summary>
	Vector3 GetScreenToUIWorldPos(Vector3 pPos) {
		return mUICamera.ScreenToWorldPoint(pPos);
	}
	/// <summary>
	/// 获取主相机相应定点的射线
	/// </summary>
	GameObject GetMainCameraScreenRay(Vector3 pScreenPos) {
		Ray vRay = mMainCamera.ScreenPointToRay(pScreenPos);
		RaycastHit pRaycastHit;
		// An infinite-distance raycast on the default layers. The closest hit's transform object
		// is returned, or null when nothing is hit.
		if (Physics.Raycast(vRay, out pRaycastHit, Mathf.Infinity)) {
			return pRaycastHit.transform.gameObject;
		}
		return null;
	}
}
