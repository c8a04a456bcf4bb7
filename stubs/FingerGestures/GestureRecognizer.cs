// Stand-in for FingerGestures' GestureRecognizer base and its typed GestureRecognizer<T>: settings, and raising the gesture as an event and/or a message.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
	public int RequiredFingerCount = 1;
	public bool IsExclusive;
	public bool UseSendMessage = true;
	public string EventMessageName;

	// After a gesture ends or fails, the recognizer waits until every finger is up before it looks for the next one.
	protected bool mWaitForRelease;

	protected abstract string DefaultEventMessageName { get; }

	// An exclusive recognizer wants exactly its finger count on the screen; otherwise at least that many.
	protected bool FingerCountMatches(int count)
	{
		return IsExclusive ? count == RequiredFingerCount : count >= RequiredFingerCount;
	}

	protected static bool AnyBegan(FingerGestures.FingerList touches)
	{
		foreach (var f in touches) if (f.Began) return true;
		return false;
	}

	void Update()
	{
		FingerGestures.UpdateFingers();
		ProcessFingers(FingerGestures.Touches);
	}

	void OnDisable()
	{
		ResetRecognizer();
	}

	protected abstract void ProcessFingers(FingerGestures.FingerList touches);
	protected abstract void ResetRecognizer();

	protected void SendGestureMessage(object gesture)
	{
		if (!UseSendMessage) return;
		gameObject.SendMessage(string.IsNullOrEmpty(EventMessageName) ? DefaultEventMessageName : EventMessageName,
			gesture, SendMessageOptions.DontRequireReceiver);
	}
}

public abstract class GestureRecognizer<T> : GestureRecognizer where T : Gesture, new()
{
	public delegate void GestureEventHandler(T gesture);
	public event GestureEventHandler OnGesture;

	// The gesture being tracked (null while the recognizer waits for fingers).
	protected T mGesture;

	protected T BeginGesture(FingerGestures.FingerList touches)
	{
		mGesture = new T();
		mGesture.Recognizer = this;
		for (int i = 0; i < touches.Count && mGesture.Fingers.Count < RequiredFingerCount; i++) mGesture.Fingers.Add(touches[i]);
		mGesture.StartPosition = mGesture.Fingers.GetAverageStartPosition();
		mGesture.Position = mGesture.Fingers.GetAveragePosition();
		mGesture.StartTime = Time.time;
		mGesture.State = GestureRecognitionState.Ready;
		return mGesture;
	}

	protected void Raise(T gesture, GestureRecognitionState state)
	{
		gesture.State = state;
		if (OnGesture != null) OnGesture(gesture);
		SendGestureMessage(gesture);
	}

	// Drops the tracked gesture; the next one starts once the screen has been cleared.
	protected void Finish(int touchCount)
	{
		mGesture = null;
		mWaitForRelease = touchCount > 0;
	}

	// True while the recognizer may start a gesture this frame.
	protected bool CanBegin(FingerGestures.FingerList touches)
	{
		if (touches.Count == 0) mWaitForRelease = false;
		return !mWaitForRelease && touches.Count > 0 && FingerCountMatches(touches.Count);
	}

	protected override void ResetRecognizer()
	{
		mGesture = null;
		mWaitForRelease = false;
	}
}
