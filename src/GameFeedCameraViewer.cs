using UnityEngine;

/// <summary>
/// Turns the feed scene's camera toward its focus (the pony plus an offset) over the frames, its yaw kept within a range.
/// </summary>
public class GameFeedCameraViewer : MonoBehaviour
{
	public Transform focusTrans;
	public Vector3 offset;
	// How fast the camera turns toward the focus (fraction of the way per second).
	public float followSpeed = 3f;

	private bool mLimitEulerAngleY;
	private float mMinEulerAngleY;
	private float mMaxEulerAngleY;

	public void SetEulerAngleYRange(float pMinAngle, float pMaxAngle)
	{
		mLimitEulerAngleY = true;
		mMinEulerAngleY = pMinAngle;
		mMaxEulerAngleY = pMaxAngle;
	}

	void LateUpdate()
	{
		if (focusTrans == null) return;

		Vector3 direction = focusTrans.position + offset - transform.position;
		if (direction.sqrMagnitude < 0.0001f) return;

		Vector3 euler = Quaternion.LookRotation(direction).eulerAngles;
		if (mLimitEulerAngleY)
		{
			// The yaw is taken nearest the middle of the range before the clamp, so 350 and -10 clamp alike.
			float middle = (mMinEulerAngleY + mMaxEulerAngleY) * 0.5f;
			euler.y = Mathf.Clamp(middle + Mathf.DeltaAngle(middle, euler.y), mMinEulerAngleY, mMaxEulerAngleY);
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(euler), Mathf.Clamp01(followSpeed * Time.deltaTime));
	}
}
