using UnityEngine;

/// <summary>
/// The race track's middle line (its points run toward -z) and the moving of a runner along it, step by step.
/// </summary>
public class GameTrackPoints : MonoBehaviour
{
	public Vector3[] mPathPoints;
	// World units a runner covers in one second at speed 1.
	public float moveScale = 10f;

	// Moves the runner along the line by its speed for one fixed step: the point it is at, the last point
	// passed and its heading. Past the last point it keeps its heading.
	public ObjOnPathData SetNextMidPointandRotationNew(ObjOnPathData pPathData, float pSpeed)
	{
		if (mPathPoints == null || mPathPoints.Length == 0) return pPathData;

		// A new runner starts at the first point.
		if (pPathData.mCurrentPointIndex == 0 && pPathData.mCurrentMidPoint == Vector2.zero)
		{
			pPathData.mCurrentMidPoint = MidPoint(0);
		}

		float distance = pSpeed * moveScale * Time.fixedDeltaTime;
		int lastIndex = mPathPoints.Length - 1;
		while (distance > 0f && pPathData.mCurrentPointIndex < lastIndex)
		{
			Vector2 toNext = MidPoint(pPathData.mCurrentPointIndex + 1) - pPathData.mCurrentMidPoint;
			float remaining = toNext.magnitude;
			if (remaining > 0.0001f)
			{
				pPathData.mCurrentAngle = Mathf.Atan2(toNext.x, toNext.y) * Mathf.Rad2Deg;
			}
			if (distance < remaining)
			{
				pPathData.mCurrentMidPoint += toNext * (distance / remaining);
				distance = 0f;
			}
			else
			{
				pPathData.mCurrentMidPoint = MidPoint(pPathData.mCurrentPointIndex + 1);
				pPathData.mCurrentPointIndex++;
				distance -= remaining;
			}
		}

		if (distance > 0f)
		{
			float radian = pPathData.mCurrentAngle * Mathf.Deg2Rad;
			pPathData.mCurrentMidPoint += new Vector2(Mathf.Sin(radian), Mathf.Cos(radian)) * distance;
		}
		return pPathData;
	}

	// The race is over: the line is let go.
	public void CleanTrackAssets()
	{
		mPathPoints = null;
	}

	// A point of the line seen from above; y holds the world z.
	private Vector2 MidPoint(int pIndex)
	{
		return new Vector2(mPathPoints[pIndex].x, mPathPoints[pIndex].z);
	}
}
