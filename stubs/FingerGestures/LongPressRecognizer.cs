// Stand-in for FingerGestures' LongPressRecognizer and LongPressGesture: fingers held within MoveTolerance pixels for Duration seconds.
using UnityEngine;

public class LongPressGesture : Gesture
{
}

public class LongPressRecognizer : GestureRecognizer<LongPressGesture>
{
	public float Duration = 1f;
	public float MoveTolerance = 10f;

	protected override string DefaultEventMessageName { get { return "OnLongPress"; } }

	protected override void ProcessFingers(FingerGestures.FingerList touches)
	{
		var g = mGesture;
		if (g == null)
		{
			if (CanBegin(touches) && AnyBegan(touches)) BeginGesture(touches);
			return;
		}
		bool moved = false;
		foreach (var f in g.Fingers) if (f.DistanceFromStart > MoveTolerance) moved = true;
		if (moved || !g.Fingers.AllDown() || !FingerCountMatches(touches.Count))
		{
			Finish(touches.Count);
			return;
		}
		if (g.ElapsedTime < Duration) return;
		g.Position = g.Fingers.GetAveragePosition();
		Finish(touches.Count);
		Raise(g, GestureRecognitionState.Recognized);
	}
}
