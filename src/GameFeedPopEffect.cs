using UnityEngine;

/// <summary>
/// One strength pop of the feed scenes: it drops from the pony to its drop target, waits to be collected (hovered in a
/// drag, or pushed out by a newer pop), then flies to its bar, reports its value through OnAddStrengthEvent and removes itself.
/// </summary>
public class GameFeedPopEffect : MonoBehaviour
{
	private enum PopStatus { Drop, Wait, Fly, Done }

	public GameFeedPopData popData;
	public FeedPopEffectType popType;
	public int popValue;
	// The bar the value goes to: the feeling slider (tag Feed_FeelingSlider) takes feeling, any other takes power.
	public Transform uiPopTargetTrans;
	public Vector3 dropTargetPos;
	public float dropTime = 0.5f;
	public float flyTime = 0.5f;

	// Power and feeling added, raised when the pop reaches its bar.
	public event System.Action<int, int> OnAddStrengthEvent;

	private PopStatus mStatus = PopStatus.Drop;
	private float mProgress;
	private Vector3 mFromPos;
	private Vector3 mFromScale;

	void Start()
	{
		mFromPos = transform.position;
	}

	void Update()
	{
		switch (mStatus)
		{
			case PopStatus.Drop:
				mProgress = Mathf.Clamp01(mProgress + Time.deltaTime / dropTime);
				// Falls along an arc whose height is a third of the way down.
				float arcHeight = Vector3.Distance(mFromPos, dropTargetPos) * 0.33f * Mathf.Sin(mProgress * Mathf.PI);
				transform.position = Vector3.Lerp(mFromPos, dropTargetPos, mProgress) + Vector3.up * arcHeight;
				if (mProgress >= 1f) mStatus = PopStatus.Wait;
				break;
			case PopStatus.Fly:
				if (uiPopTargetTrans == null)
				{
					Finish();
					break;
				}
				mProgress = Mathf.Clamp01(mProgress + Time.deltaTime / flyTime);
				transform.position = Vector3.Lerp(mFromPos, uiPopTargetTrans.position, mProgress);
				transform.localScale = Vector3.Lerp(mFromScale, mFromScale * 0.3f, mProgress);
				if (mProgress >= 1f) Finish();
				break;
		}
	}

	public void OnHoverItem(bool pIsOver)
	{
		if (pIsOver) Collect();
	}

	public void StartDisappear()
	{
		Collect();
	}

	private void Collect()
	{
		if (mStatus == PopStatus.Fly || mStatus == PopStatus.Done) return;
		mStatus = PopStatus.Fly;
		mProgress = 0f;
		mFromPos = transform.position;
		mFromScale = transform.localScale;
		foreach (Collider collider in GetComponentsInChildren<Collider>())
		{
			collider.enabled = false;
		}
	}

	private void Finish()
	{
		mStatus = PopStatus.Done;
		bool toFeeling = uiPopTargetTrans != null && uiPopTargetTrans.CompareTag("Feed_FeelingSlider");
		if (OnAddStrengthEvent != null)
		{
			OnAddStrengthEvent(toFeeling ? 0 : popValue, toFeeling ? popValue : 0);
		}
		Destroy(gameObject);
	}
}
