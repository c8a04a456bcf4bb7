using System.Collections;
using UnityEngine;

/// <summary>
/// A UI effect (the race's gift effect): PlayTargetEffect shows the target and replays its tweens
/// for durationTime, then hides it again.
/// </summary>
public class GameUIEffectController : MonoBehaviour
{
	public GameObject effectTarget;
	public float durationTime = 0.5f;

	public void PlayTargetEffect()
	{
		StopAllCoroutines();
		StartCoroutine(PlayEffect(effectTarget != null ? effectTarget : gameObject));
	}

	IEnumerator PlayEffect(GameObject pTarget)
	{
		pTarget.SetActive(true);
		foreach (UITweener vTweener in pTarget.GetComponentsInChildren<UITweener>())
		{
			vTweener.ResetToBeginning();
			vTweener.PlayForward();
		}

		yield return new WaitForSeconds(durationTime);

		// The controller's own object stays, so it can be found and played again.
		if (pTarget != gameObject)
		{
			pTarget.SetActive(false);
		}
	}
}
