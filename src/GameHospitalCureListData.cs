/*
 * Drives the small cure-list widget: a progress bar with a percentage label, one finish marker for
 * each cure mission type, and a target list that pops in or out over a gray background. Start
 * resets everything to a hidden, zero-progress state. SetCureProgressValue tweens the bar through
 * TweenSliderValue, ActiveCureStepFinishedObj reveals markers, and ShowOrHideCureList toggles the
 * list. isCheckListShow becomes true as soon as showing starts and turns false only when the hide
 * tween's completion callback runs, so IsCheckListShow still reads true while the list is
 * shrinking away.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 游戏医院缩小版治疗队列相关图标数据
/// </summary>
public class GameHospitalCureListData : MonoBehaviour {
		/// <summary>
	/// 目标进度条
	/// </summary>
	public UISlider targetProgressSlider;

	/// <summary>
	/// 目标进度Label
	/// </summary>
	public UILabel targetProgressLabel;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject clipFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject injectionFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject washFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject xRayFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject medicineFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject woundplastFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject thermometerFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject sprayFinishObj;
	/// <summary>
	/// 创伤处理选项是否已经完成gameobject
	/// </summary>
	public GameObject echometerFinishObj;
	/// <summary>
	/// 灰色背景
	/// </summary>
    public GameObject grayBgObj;
	/// <summary>
	/// 目标列表父节点
	/// </summary>
	public GameObject targetListParentObj;
	/// <summary>
	/// 是否需要显示列表
	/// </summary>
	private bool isCheckListShow;

	// Use this for initialization
	void Start () {
        grayBgObj.SetActive(false);
		targetProgressSlider.value = 0f;
		targetProgressLabel.text = string.Format("{0}{1}", targetProgressSlider.value, "%");
        // The list starts shrunk to 1% and inactive, so the first show scales it up from nearly
        // nothing to full size.
        targetListParentObj.transform.localScale = Vector3.one*0.01f;
        targetListParentObj.SetActive(false);
	}
	public void SetCureProgressValue(float pSliderValue) {
		// The tween starts from the slider's current value rather than the last requested one, so
		// a new call takes over smoothly from wherever a running tween has got to.
		float pTmpValue = targetProgressSlider.value;
		// iTween calls TweenSliderValue by name on this object at each update, so that method must
		// keep its name and its single float parameter.
		iTween.ValueTo(gameObject, iTween.Hash( "from", pTmpValue, "to", pSliderValue, "time", 0.3f,"onupdate","TweenSliderValue"));
	}
	void TweenSliderValue(float pValue) {
		targetProgressSlider.value = pValue;
		// The value is truncated, not rounded: 0.456 becomes (int)45.6 = 45, shown as "45%".
		int pShowValue = (int)(pValue * 100);
		targetProgressLabel.text = string.Format("{0:}{1}", pShowValue, "%");
	}

	/// <summary>
	/// Each mission type activates its own marker and pops it in by scaling from 1% back to its set
	/// scale over 0.3 s. A type with no case here, such as None, changes nothing.
	/// </summary>
	public void ActiveCureStepFinishedObj(GameHospitalMessionType pType) {
		switch (pType) {
			case GameHospitalMessionType.ClipMession:
				clipFinishObj.SetActive(true);
			iTween.ScaleFrom(clipFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.InjectionMession:
				injectionFinishObj.SetActive(true);
			iTween.ScaleFrom(injectionFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.WashMession:
				washFinishObj.SetActive(true);
			iTween.ScaleFrom(washFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.XRayMession:
				xRayFinishObj.SetActive(true);
			iTween.ScaleFrom(xRayFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.MedicineMession:
				medicineFinishObj.SetActive(true);
			iTween.ScaleFrom(medicineFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.WoundplastMession:
				woundplastFinishObj.SetActive(true);
			iTween.ScaleFrom(woundplastFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
				break;
			case GameHospitalMessionType.ThermometerMession:
				thermometerFinishObj.SetActive(true);
			iTween.ScaleFrom(thermometerFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.SprayMession:
				sprayFinishObj.SetActive(true);
			iTween.ScaleFrom(sprayFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
			case GameHospitalMessionType.EchormeterMession:
				echometerFinishObj.SetActive(true);
			iTween.ScaleFrom(echometerFinishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				break;
		}
	}

	/// <summary>
	/// 控制治疗列表显示或隐藏
	/// </summary>
	public void ShowOrHideCureList(bool pIsShow) {
		// Showing sets the flag and activates the list before tweening, so the list is visible for
		// the whole 0.5 s scale-up. The gray background is switched on through the same coroutine
		// with no delay.
		if (pIsShow) {
			isCheckListShow = true;
			targetListParentObj.SetActive(true);
			iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			StartCoroutine(SetActiveGrayBg(pIsShow, 0f));
		}else {
			// Hiding leaves the list active during its 0.5 s shrink, and SetCureLisetActive, named
			// in oncomplete, deactivates it afterwards. The 0.5 s background delay matches that
			// tween, so the list and background vanish together.
			iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one*0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack,"oncomplete", "SetCureLisetActive","oncompletetarget", gameObject));
			StartCoroutine(SetActiveGrayBg(pIsShow,0.5f));
		}
	}
	//设置治疗列表为未激活状态
	void SetCureLisetActive() {
		// This runs only as the hide tween's completion callback. Clearing the flag here rather
		// than in ShowOrHideCureList keeps IsCheckListShow true until the list is actually gone.
		targetListParentObj.SetActive(false);
		isCheckListShow = false;
	}

	public bool IsCheckListShow {
		get{ return isCheckListShow; }
	}

	IEnumerator SetActiveGrayBg(bool pIsShow,float time) {
		// Shared by show and hide, the delay lets the background follow the list animation instead
		// of switching at once.
		yield return new WaitForSeconds(time);
		grayBgObj.SetActive(pIsShow);
	}
}
