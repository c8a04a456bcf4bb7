using UnityEngine;

// Where a runner is on the race track: the path point it last passed, its point on the track's
// middle line (y holds the world z) and its heading.
public class ObjOnPathData
{
	public int mCurrentPointIndex;
	public Vector2 mCurrentMidPoint;
	public float mCurrentAngle;
}
