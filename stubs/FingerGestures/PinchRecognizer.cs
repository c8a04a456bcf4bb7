// Stand-in for FingerGestures' PinchRecognizer and PinchGesture: two fingers whose gap changes by more than MinDistance pixels; Delta is the gap change since the last event.
using UnityEngine;

public class PinchGesture : ContinuousGesture
{
	public float Delta { get; internal set; }
	public float Gap { get; internal set; }
}

public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
	public float MinDistance = 5f;

	float mStartGap, mLastGap;

	public PinchRecognizer() { RequiredFingerCount = 2; }

	protected override string DefaultEventMessageName { get { return "OnPinch"; } }

	protected override void ProcessFingers(FingerGestures.FingerList touches)
	{
		var g = mGesture;
		if (g == null)
		{
			if (RequiredFingerCount >= 2 && CanBegin(touches))
			{
				g = BeginGesture(touches);
				mStartGap = mLastGap = g.Gap = GapOf(g);
			}
			return;
		}
		bool holding = g.Fingers.AllDown() && FingerCountMatches(touches.Count);
		float gap = GapOf(g);
		g.Position = g.Fingers.GetAveragePosition();

		if (g.State == GestureRecognitionState.Ready)
		{
			if (!holding) { Finish(touches.Count); return; }
			if (Mathf.Abs(gap - mStartGap) <= MinDistance) return;
			g.Gap = gap;
			g.Delta = gap - mStartGap;
			mLastGap = gap;
			Raise(g, GestureRecognitionState.Started);
			if (mGesture != g) return;
			Raise(g, GestureRecognitionState.InProgress);
			return;
		}

		if (!holding)
		{
			g.Delta = 0f;
			Finish(touches.Count);
			Raise(g, GestureRecognitionState.Ended);
			return;
		}
		if (gap == mLastGap) return;
		g.Gap = gap;
		g.Delta = gap - mLastGap;
		mLastGap = gap;
		Raise(g, GestureRecognitionState.InProgress);
	}

	static float GapOf(PinchGesture g)
	{
		return Vector2.Distance(g.Fingers[0].Position, g.Fingers[1].Position);
	}
}
