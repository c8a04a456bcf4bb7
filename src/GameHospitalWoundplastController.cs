using UnityEngine;
using System.Collections;

/// <summary>
/// The hospital's bandage plate: a click on its button opens the plate of bandage styles; the style picked is put on the
/// wounds, where each bandage covers its wound until it can be peeled off onto the tray. Each bandage put on the tray
/// reports here, and when all are done the plate closes and the bandage mission is reported complete.
/// </summary>
public class GameHospitalWoundplastController : MonoBehaviour
{
	public GameObject plateObj;
	public int woundplastItemCount = 3;
	public float plateTweenTime = 0.3f;
	public GameObject[] woundplastStyleObjs;
	public GameHospitalWoundplastData[] woundplastDatas;

	public bool mIsShowPlate { get; private set; }

	void Start()
	{
		if (plateObj != null) plateObj.SetActive(false);
		foreach (GameObject styleObj in woundplastStyleObjs) UIEventListener.Get(styleObj).onClick = OnPickWoundplastStyle;
	}

	// A style picked on the plate: the bandages take its picture and start covering their wounds, and the plate closes.
	private void OnPickWoundplastStyle(GameObject pStyleObj)
	{
		string styleSpriteName = pStyleObj.GetComponent<UISprite>().spriteName;
		foreach (GameHospitalWoundplastData data in woundplastDatas)
		{
			data.ChangeTargetSpriteName(styleSpriteName);
			data.StartCoroutine("CoverWoundplastProgress");
		}
		StartCoroutine(HideWoundplastPlate());
	}

	// NGUI's click on the plate's button.
	void OnClick()
	{
		if (!mIsShowPlate) ShowWoundplastPlate();
	}

	private void ShowWoundplastPlate()
	{
		mIsShowPlate = true;
		plateObj.SetActive(true);
		plateObj.transform.localScale = Vector3.one * 0.01f;
		iTween.ScaleTo(plateObj, iTween.Hash("scale", Vector3.one, "time", plateTweenTime, "easetype", iTween.EaseType.easeOutBack));
	}

	// The plate counts as shown until its shrink has ended.
	public IEnumerator HideWoundplastPlate()
	{
		iTween.ScaleTo(plateObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", plateTweenTime, "easetype", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(plateTweenTime);
		plateObj.SetActive(false);
		mIsShowPlate = false;
	}

	public void GetWoundplastItemCompleteMessage()
	{
		GameHospitalSceneManager hospitalController = GameHospitalSceneManager.SharedHospitalController;
		hospitalController.woundplastCompleteNum++;
		if (hospitalController.woundplastCompleteNum != woundplastItemCount) return;

		hospitalController.PlayEffectAudio(GameAudioClipType.Hospital_MessionCompleteAudio);
		hospitalController.firstPageMessionFinishedNum++;
		StartCoroutine(HideWoundplastPlate());
		hospitalController.SetCurMessionStep(GameHospitalMessionType.None);
		hospitalController.GetMessionCompleteMessage(GameHospitalMessionType.WoundplastMession);
	}
}
