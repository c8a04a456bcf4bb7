// Stand-in for FingerGestures' Gesture and ContinuousGesture base classes, ContinuousGesturePhase and GestureRecognitionState.
using UnityEngine;

public enum GestureRecognitionState
{
	Ready,
	Started,
	InProgress,
	Failed,
	Ended,
	Recognized = Ended
}

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
	Finished = Ended
}

public abstract class Gesture
{
	public GestureRecognizer Recognizer { get; internal set; }
	public FingerGestures.FingerList Fingers { get; internal set; }
	public GestureRecognitionState State { get; internal set; }
	public Vector2 Position { get; internal set; }
	public Vector2 StartPosition { get; internal set; }
	public float StartTime { get; internal set; }
	public float ElapsedTime { get { return Time.time - StartTime; } }

	protected Gesture() { Fingers = new FingerGestures.FingerList(); }
}

public abstract class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase
	{
		get
		{
			switch (State)
			{
				case GestureRecognitionState.Started: return ContinuousGesturePhase.Started;
				case GestureRecognitionState.InProgress: return ContinuousGesturePhase.Updated;
				case GestureRecognitionState.Ended: return ContinuousGesturePhase.Ended;
				default: return ContinuousGesturePhase.None;
			}
		}
	}
}
