// Stand-in for FingerGestures' TapRecognizer and TapGesture: fingers down and up again within MaxDuration, moving less than MoveTolerance pixels.
using UnityEngine;

public class TapGesture : Gesture
{
}

public class TapRecognizer : GestureRecognizer<TapGesture>
{
	public float MaxDuration = 0.5f;
	public float MoveTolerance = 10f;

	protected override string DefaultEventMessageName { get { return "OnTap"; } }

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
		if (moved || g.ElapsedTime > MaxDuration || (IsExclusive && touches.Count > RequiredFingerCount))
		{
			Finish(touches.Count);
			return;
		}
		if (!g.Fingers.AnyDown())
		{
			g.Position = g.Fingers.GetAveragePosition();
			Finish(touches.Count);
			Raise(g, GestureRecognitionState.Recognized);
		}
	}
}
