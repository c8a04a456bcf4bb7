using UnityEngine;
using System.Collections;

/// <summary>
/// A shower foam bubble: it grows in to targetScale, swells open to bigScale, or shrinks away and hides; another kind
/// of animation takes over from a running one, the same kind asked again lets it go on.
/// </summary>
public class BathroomBubbleAnimationPlay : MonoBehaviour
{
	public Vector3 targetScale = new Vector3(0.5f, 0.5f, 1f);
	public Vector3 bigScale = new Vector3(1f, 1f, 1f);
	public float startTime = 0.3f;
	public float toBigTime = 0.3f;

	private const float HiddenScale = 0.01f;
	private int mAnimationId;
	private int mToBigAnimationId = -1;
	private int mToSmallAnimationId = -1;

	public void PlayStartAnimation()
	{
		StartCoroutine(ScaleTo(targetScale, startTime, ++mAnimationId));
	}

	public IEnumerator PlayToBigAnimation()
	{
		// Asked again while already swelling (or swollen), it lets the running animation go on.
		if (mToBigAnimationId == mAnimationId || transform.localScale.x >= bigScale.x) yield break;
		mToBigAnimationId = ++mAnimationId;
		IEnumerator scaling = ScaleTo(bigScale, toBigTime, mToBigAnimationId);
		while (scaling.MoveNext()) yield return scaling.Current;
	}

	public IEnumerator PlayToSmallAnimation(float pTime)
	{
		if (mToSmallAnimationId == mAnimationId) yield break;
		mToSmallAnimationId = ++mAnimationId;
		IEnumerator scaling = ScaleTo(new Vector3(HiddenScale, HiddenScale, transform.localScale.z), pTime, mToSmallAnimationId);
		while (scaling.MoveNext()) yield return scaling.Current;
		if (mToSmallAnimationId == mAnimationId) gameObject.SetActive(false);
	}

	private IEnumerator ScaleTo(Vector3 pScale, float pTime, int pAnimationId)
	{
		Vector3 fromScale = transform.localScale;
		for (float t = 0f; t < 1f; t += Time.deltaTime / Mathf.Max(pTime, 0.0001f))
		{
			if (pAnimationId != mAnimationId) yield break;
			transform.localScale = Vector3.Lerp(fromScale, pScale, t);
			yield return null;
		}
		if (pAnimationId == mAnimationId) transform.localScale = pScale;
	}
}
