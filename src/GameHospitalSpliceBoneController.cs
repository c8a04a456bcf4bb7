// The splice-bone view the X-ray opens (the prefabs GameHospitalSceneManager.spliceBoneResName): each tap on a fracture
// sets that piece (particle, sound, GameHospitalSceneManager.spliceBoneCompleteNum); the last one reports the X-ray mission
// through GameHospitalXRayController.XRayMessionCompleteProgress.
using UnityEngine;

public class GameHospitalSpliceBoneController : MonoBehaviour
{
	public GameObject[] fractureObjs;

	private int mSplicedNum;

	void Start()
	{
		foreach (GameObject fracture in fractureObjs)
		{
			UIEventListener.Get(fracture).onClick = OnFractureClick;
		}
	}

	private void OnFractureClick(GameObject pFracture)
	{
		GameHospitalSceneManager hospitalController = GameHospitalSceneManager.SharedHospitalController;
		pFracture.SetActive(false);
		hospitalController.PlaySpliceBoneCompleteParticle(pFracture.transform.position);
		hospitalController.PlayEffectAudio(GameAudioClipType.Hospital_SpliceBoneAudio);
		hospitalController.spliceBoneCompleteNum++;
		mSplicedNum++;
		if (mSplicedNum != fractureObjs.Length) return;
		GameHospitalXRayController xRayController = FindObjectOfType<GameHospitalXRayController>();
		xRayController.StartCoroutine(xRayController.XRayMessionCompleteProgress());
	}
}
