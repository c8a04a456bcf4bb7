// Stand-in for FingerGestures' DragRecognizer and DragGesture: fingers down and moved beyond MoveTolerance pixels; Started, Updated while moving, Ended on release.
using UnityEngine;

public class DragGesture : ContinuousGesture
{
	public Vector2 DeltaMove { get; internal set; }
	public Vector2 TotalMove { get { return Position - StartPosition; } }
}

public class DragRecognizer : GestureRecognizer<DragGesture>
{
	public float MoveTolerance = 5f;

	Vector2 mLastPosition;

	protected override string DefaultEventMessageName { get { return "OnDrag"; } }

	protected override void ProcessFingers(FingerGestures.FingerList touches)
	{
		var g = mGesture;
		if (g == null)
		{
			if (CanBegin(touches)) mLastPosition = BeginGesture(touches).Position;
			return;
		}
		Vector2 pos = g.Fingers.GetAveragePosition();
		bool holding = g.Fingers.AllDown() && FingerCountMatches(touches.Count);

		if (g.State == GestureRecognitionState.Ready)
		{
			if (!holding) { Finish(touches.Count); return; }
			Vector2 move = pos - g.StartPosition;
			if (move.magnitude <= MoveTolerance || !SameDirection(g, move)) return;
			// Started at the point the fingers went down, carrying the move that started it;
			// that move is then reported as the first Updated.
			g.Position = g.StartPosition;
			g.DeltaMove = move;
			Raise(g, GestureRecognitionState.Started);
			if (mGesture != g) return;
			g.Position = pos;
			mLastPosition = pos;
			Raise(g, GestureRecognitionState.InProgress);
			return;
		}

		g.DeltaMove = pos - mLastPosition;
		g.Position = pos;
		mLastPosition = pos;
		if (!holding)
		{
			Finish(touches.Count);
			Raise(g, GestureRecognitionState.Ended);
		}
		else if (g.DeltaMove != Vector2.zero)
		{
			Raise(g, GestureRecognitionState.InProgress);
		}
	}

	// Several fingers drag only when each one moves the way their average does.
	static bool SameDirection(DragGesture g, Vector2 move)
	{
		if (g.Fingers.Count < 2) return true;
		foreach (var f in g.Fingers)
			if (Vector2.Dot(f.Position - f.StartPosition, move) <= 0f) return false;
		return true;
	}
}
