/*
 * Lets the player drag a medicine bottle over the patient and plays the medicine sequence when a
 * point near the bottle's lower left is over a collider marked ThermometerCheck. The press, drag
 * and Update flow matches the stethoscope tool: OnPressItem starts or ends a drag,
 * OnDragItemUpdate stores the touch point in UI-world space, and Update moves the bottle and
 * raycasts through the main camera. MedicineCompleteProgress feeds the patient a pill and fades
 * the manager's face material. It reports MedicineMession to the manager only when
 * medicineCompleteNum reaches 1.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 医院治疗药瓶控制器
/// </summary>
public class GameHospitalMedicineController : MonoBehaviour {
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
	/// 记录的位置信息
	/// </summary>
	Vector3 recordPos;
	/// <summary>
	/// 所属医院任务类型
	/// </summary>
	public GameHospitalMessionType selfMessionType;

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
	/// 主相机
	/// </summary>
	Camera mMainCamera;
	/// <summary>
	/// UI的相机
	/// </summary>
	Camera mUICamera;
	/// <summary>
	/// UISprite，播放特效
	/// </summary>
	public UISprite targetEffectUISprite;

	/// <summary>
	/// 药瓶动作是否完成
	/// </summary>
	bool mIsToolComplete;
	/// <summary>
	/// 药瓶点击屏幕位置
	/// </summary>
	Vector3 mCurScreenPos;
	/// <summary>
	/// This local-space offset is applied after each move, so it turns and scales with the bottle.
	/// </summary>
	public Vector3 mOffSetPos = Vector3.zero;
	/// <summary>
	/// 拖动的最大水平角度
	/// </summary>
	public float mDragHorAngle = 60f;
	/// <summary>
	/// 是否拖拽完成
	/// </summary>
	bool mIsDragEnd = true;
	/// <summary>
	/// 是否可以移动
	/// </summary>
	bool mIsCanMove = true;

	Vector3 mTargetPos = Vector3.zero;

	void Start() {
		if (GameHospitalSceneManager.SharedHospitalController != null) {
			// Left null if the shared manager is missing, and OnPressItem uses it without a check.
			mHospitalController = GameHospitalSceneManager.SharedHospitalController;
		}
		selfChangeUIDepth = transform.GetComponent<GameHospitalChangeUIDepth>();
		selfTipData = transform.GetComponent<GameHospitalTipData>();
		selfUIPlayTween = transform.GetComponentInChildren<UIPlayTween>();
		recordPos = transform.localPosition;
		mSelfStatusIndex = 0;
		mIsShouldShowTip = false;
		mMainCamera = Camera.main;
		mUICamera = transform.GetComponentInParent<Camera>();
		UIEventListener.Get(gameObject).onPress = OnPressItem;
		UIEventListener.Get(gameObject).onDrag = OnDragItemUpdate;
	}
	void Update() {
		if (!mIsCanMove) { return; }
		if (mIsDragEnd) { return; }
		switch (mUIDragDirection) {
			//如果没有拖拽方向
			case UIDragDirection.None:
				// Any movement of one pixel or more moves the state to Horizontal; for example,
				// (1, 0) gives a squared distance of exactly 1.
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
				transform.position = mTargetPos;
				transform.position = transform.TransformPoint(mOffSetPos);
				if (mSelfStatusIndex == 0) {
					// Marks that a drag has begun; unlike the stethoscope, no sprite changes here.
					if (!mIsShouldShowTip) {
						mIsShouldShowTip = true;
					}
					// The test point is 25 units left of and below the pivot in the bottle's local
					// space, so it moves with the bottle's rotation and scale.
					Vector3 vHitCollPos = transform.TransformPoint(new Vector3(-25, -25, 0));
					Vector3 vHitMainPos = GetUIToScreenPos(mUICamera, vHitCollPos);
					GameObject vHitCollObj = GetMainCameraScreenRay(vHitMainPos);
					if (vHitCollObj != null) {
						GameHospitalSickDatas vSickDatas = vHitCollObj.transform.GetComponent<GameHospitalSickDatas>();
						if (vSickDatas != null && vSickDatas.mSickType == GameHospitalSickType.ThermometerCheck) {
							// Status 2 stops further tests and keeps the release handler from
							// resetting the bottle.
							mSelfStatusIndex = 2;
							StartCoroutine(MedicineCompleteProgress());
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
			// The collider stays off until ResumeTargetSpriteName turns it back on after a plain
			// release.
			GetComponent<Collider>().enabled = false;
			mHospitalController.SetCurMessionStep(selfMessionType);
			mCurScreenPos = Input.mousePosition;
			mTargetPos = transform.position;
			selfChangeUIDepth.ChangeUIDepth(true);
			mHospitalController.SetHospitalShieldActive(true);
			mUIDragDirection = UIDragDirection.None;
			if (!mIsShouldShowTip) {
				StartCoroutine(selfTipData.StartTipEffect());
			}
			transform.localScale = onDragedScale;
			transform.localEulerAngles = onDragedEular;
		} else {
			switch (mSelfStatusIndex) {
				case 0:
					transform.localScale = onNormalScale;
					transform.localEulerAngles = onNormalEular;
					StartCoroutine(ResumeTargetSpriteName());
					mHospitalController.StartCoroutine("ShowWoundTip");
					break;
			}
			mIsDragEnd = true;
			// After completion a release only lowers the shield; the bottle is not restored.
			if (mIsToolComplete) {
				mHospitalController.SetHospitalShieldActive(false);
			}
		}
	}

	void OnDragItemUpdate(GameObject pDragPos, Vector2 pPos) {
		Vector3 vPos = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0);
		mTargetPos = GetScreenToUIWorldPos(vPos);
	}

	IEnumerator ResumeTargetSpriteName() {
		if (mIsShouldShowTip) {
			selfTipData.StopTipEffect();
			mIsShouldShowTip = false;
		}
		// The bottle tweens back to recordPos over 0.3 s instead of snapping there.
		iTween.MoveTo(gameObject,iTween.Hash("position", recordPos, "islocal", true, "time", 0.3f));
		yield return new WaitForSeconds(0.3f);
		// Skipped if a new press arrived during the tween, so that drag keeps its own settings.
		if (mIsDragEnd) {
			GetComponent<Collider>().enabled = true;
			selfChangeUIDepth.ChangeUIDepth(false);
			mHospitalController.SetHospitalShieldActive(false);
			mUIDragDirection = UIDragDirection.None;
		}
	}

	IEnumerator MedicineCompleteProgress() {
		// mIsCanMove is never set back to true in this class, so after this point the bottle no
		// longer follows drags.
		mIsCanMove = false;
		targetEffectUISprite.alpha = 0;
		mHospitalController.PlayCurAnimationQueue(GameCharacterAnimType.Hospital_Medicine, GameCharacterAnimType.Hospital_CureIdle);
		// The pill parent is looked up by name on each run, so a scene without an object named
		// PillParentTransform makes this line throw.
		mHospitalController.Pillposition = GameObject.Find("PillParentTransform").transform;
		mHospitalController.CreatePill();
		mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_EatMedcinePersonAudio);
		yield return new WaitForSeconds(2.3f);
		// After the 2.3 s wait the bottle is placed at local zero, not at recordPos.
		transform.localPosition = Vector3.zero;
		mHospitalController.medicineCompleteNum++;
		// Fades the face material's alpha from 1 to 0 over 1.5 s through ItweenFaceColorChange,
		// which iTween calls by name.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1.5f, "onupdate", "ItweenFaceColorChange"));
		yield return new WaitForSeconds(1.5f);
		if (mIsDragEnd) {
			mHospitalController.SetHospitalShieldActive(false);
		}
		mIsToolComplete = true;
		// Only the completion that brings the count to exactly 1 plays the effects and reports the
		// mission; any other count only fades the face.
		if (mHospitalController.medicineCompleteNum == 1) {
			//播放大报场景光效
			mHospitalController.PlayTaskCompleteParticleEffect(transform.position,false);
			//质变效果结束
			mHospitalController.mFinishedParitlce.Play();
			mHospitalController.PlayEffectAudio(GameAudioClipType.Hospital_MessionCompleteAudio);
			mHospitalController.StartCoroutine("ShowWoundTip");
			selfUIPlayTween.Play(true);
			mHospitalController.secondPageMessionFinishedNum++;
			mHospitalController.SetCurMessionStep(GameHospitalMessionType.None);
			mHospitalController.GetMessionCompleteMessage(GameHospitalMessionType.MedicineMession);
		}
	}
	void ItweenFaceColorChange(float pValue) {
		// Color is a struct, so it is copied, edited and written back for the alpha change to take
		// effect.
		Color vMatColor = mHospitalController.FaceRedMaterial.color;
		vMatColor.a = pValue;
		mHospitalController.FaceRedMaterial.color = vMatColor;
	}
	/// <summary>
	/// 获取或设置当前移动状态
	/// </summary>
	/// <value>The m self status index.</value>
	public int mSelfStatusIndex {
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
	/// 获取主相机相应定点的射线
	/// </summary>
	GameObject GetMainCameraScreenRay(Vector3 pScreenPos) {
		Ray vRay = mMainCamera.ScreenPointToRay(pScreenPos);
		RaycastHit pRaycastHit;
		if (Physics.Raycast(vRay, out pRaycastHit, Mathf.Infinity)) {
			return pRaycastHit.transform.gameObject;
		}
		return null;
	}
	/// <summary>
	/// 将屏幕位置转换为正常位置
	/// </summary>
	Vector3 GetScreenToUIWorldPos(Vector3 pPos) {
		return mUICamera.ScreenToWorldPoint(pPos);
	}
}
