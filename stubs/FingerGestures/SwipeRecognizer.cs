// Stand-in for FingerGestures' SwipeRecognizer and SwipeGesture: fingers down, moved at least MinDistance pixels at MinVelocity within MaxDuration, released; Direction from the dominant axis.
using UnityEngine;

public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction { get; internal set; }
	public Vector2 Move { get; internal set; }
	public float Velocity { get; internal set; }
}

public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
	public float MinDistance = 50f;
	public float MinVelocity = 100f;
	public float MaxDuration = 1f;
	public FingerGestures.SwipeDirection ValidDirections = FingerGestures.SwipeDirection.All;

	protected override string DefaultEventMessageName { get { return "OnSwipe"; } }

	protected override void ProcessFingers(FingerGestures.FingerList touches)
	{
		var g = mGesture;
		if (g == null)
		{
			if (CanBegin(touches) && AnyBegan(touches)) BeginGesture(touches);
			return;
		}
		g.Position = g.Fingers.GetAveragePosition();
		if (g.Fingers.AnyDown())
		{
			if (g.ElapsedTime > MaxDuration || (IsExclusive && touches.Count > RequiredFingerCount)) Finish(touches.Count);
			return;
		}
		Finish(touches.Count);
		Vector2 move = g.Position - g.StartPosition;
		float distance = move.magnitude;
		float velocity = distance / Mathf.Max(g.ElapsedTime, Time.deltaTime, 0.0001f);
		if (distance < MinDistance || velocity < MinVelocity) return;
		var direction = Mathf.Abs(move.x) >= Mathf.Abs(move.y)
			? (move.x > 0f ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left)
			: (move.y > 0f ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down);
		if ((ValidDirections & direction) == 0) return;
		g.Move = move;
		g.Velocity = velocity;
		g.Direction = direction;
		Raise(g, GestureRecognitionState.Recognized);
	}
}
