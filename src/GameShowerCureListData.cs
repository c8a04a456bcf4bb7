/*
 * Drives the shower check list view. Start resets it: the gray background is off, the bar and
 * label are at zero, and the list is hidden at a near-zero scale so the show tween can grow it.
 * SetCureProgressValue tweens the bar through TweenSliderValue, and ActiveCureStepFinishedObj pops
 * in a tool's tick. ShowOrHideCureList scales the list in or out with the gray background
 * following, and IsCheckListShow stays true until the hide tween completes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The shower's check list: the progress bar with its percent, a tick for each finished tool, and the list popping in
/// and out over a gray background.
/// </summary>
public class GameShowerCureListData : MonoBehaviour
{
	public UISlider targetProgressSlider;
	public UILabel targetProgressLabel;
	public GameObject combFinishObj;
	public GameObject shampooFinishObj;
	public GameObject nozzleFinishObj;
	public GameObject towelFinishObj;
	public GameObject blowerFinishObj;
	public GameObject brushFinishObj;
	public GameObject flourFinishObj;
	public GameObject perfumeFinishObj;
	public GameObject grayBgObj;
	public GameObject targetListParentObj;

	private bool isCheckListShow;

	void Start()
	{
		grayBgObj.SetActive(false);
		targetProgressSlider.value = 0f;
		targetProgressLabel.text = "0%";
		targetListParentObj.transform.localScale = Vector3.one * 0.01f;
		targetListParentObj.SetActive(false);
	}

	public bool IsCheckListShow
	{
		get { return isCheckListShow; }
	}

	// pSliderValue is the finished fraction (0..1); the bar tweens there from where it is.
	public void SetCureProgressValue(float pSliderValue)
	{
		// iTween calls TweenSliderValue by name on this object each update with the current value,
		// so the method name must stay as written.
		iTween.ValueTo(gameObject, iTween.Hash("from", targetProgressSlider.value, "to", pSliderValue, "time", 0.3f, "onupdate", "TweenSliderValue"));
	}

	void TweenSliderValue(float pValue)
	{
		targetProgressSlider.value = pValue;
		// The percent truncates, so 0.456 shows 45%.
		targetProgressLabel.text = string.Format("{0}%", (int)(pValue * 100));
	}

	public void ActiveCureStepFinishedObj(ShowerToolType pType)
	{
		GameObject finishObj = null;
		switch (pType)
		{
			case ShowerToolType.Shower_MessionComb: finishObj = combFinishObj; break;
			case ShowerToolType.Shower_MessionShampoo: finishObj = shampooFinishObj; break;
			case ShowerToolType.Shower_MessionNozzle: finishObj = nozzleFinishObj; break;
			case ShowerToolType.Shower_MessionTowel: finishObj = towelFinishObj; break;
			case ShowerToolType.Shower_MessionBlower: finishObj = blowerFinishObj; break;
			case ShowerToolType.Shower_MessionBrush: finishObj = brushFinishObj; break;
			case ShowerToolType.Shower_MessionFlour: finishObj = flourFinishObj; break;
			case ShowerToolType.Shower_MessionPerfume: finishObj = perfumeFinishObj; break;
		}
		// Tool types without a tick, or ticks left unassigned, are ignored.
		if (finishObj == null) return;
		finishObj.SetActive(true);
		// ScaleFrom starts the tick at 1% scale and grows it back to its current scale.
		iTween.ScaleFrom(finishObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	public void ShowOrHideCureList(bool pIsShow)
	{
		if (pIsShow)
		{
			isCheckListShow = true;
			targetListParentObj.SetActive(true);
			iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			StartCoroutine(SetActiveGrayBg(true, 0f));
		}
		else
		{
			// The list stays "shown" until its shrink has ended.
			iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "SetCureListInactive", "oncompletetarget", gameObject));
			// Turns the gray background off after 0.5 s, the same length as the shrink.
			StartCoroutine(SetActiveGrayBg(false, 0.5f));
		}
	}

	void SetCureListInactive()
	{
		targetListParentObj.SetActive(false);
		isCheckListShow = false;
	}

	IEnumerator SetActiveGrayBg(bool pIsShow, float pDelay)
	{
		// Runs on this component, so deactivating or destroying this object stops a pending
		// change.
		yield return new WaitForSeconds(pDelay);
		grayBgObj.SetActive(pIsShow);
	}
}
