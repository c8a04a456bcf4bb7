using UnityEngine;
using System.Collections;

/// <summary>
/// The hint of a hospital or shower tool (where to use it): while the tool is held, its tip objects blink, until StopTipEffect.
/// </summary>
public class GameHospitalTipData : MonoBehaviour
{
	public GameObject[] targetTipObjs;
	public float blinkTime = 0.4f;

	private int mTipEffectId;

	// Run by the tool's own coroutine; a later start or a stop ends it.
	public IEnumerator StartTipEffect()
	{
		int tipEffectId = ++mTipEffectId;
		bool visible = true;
		while (tipEffectId == mTipEffectId)
		{
			SetTipsActive(visible);
			visible = !visible;
			yield return new WaitForSeconds(blinkTime);
		}
	}

	public void StopTipEffect()
	{
		mTipEffectId++;
		SetTipsActive(false);
	}

	private void SetTipsActive(bool pActive)
	{
		if (targetTipObjs == null) return;
		foreach (GameObject tipObj in targetTipObjs)
		{
			if (tipObj != null) tipObj.SetActive(pActive);
		}
	}
}
