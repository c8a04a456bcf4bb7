// Stand-in for FingerGestures' FingerEvent and FingerEventDetector bases: a detector looks at every finger each frame and raises its event as an event and/or a message.
using UnityEngine;

public abstract class FingerEvent
{
	public FingerEventDetector Detector { get; internal set; }
	public FingerGestures.Finger Finger { get; internal set; }
	public Vector2 Position { get; internal set; }
}

public abstract class FingerEventDetector : MonoBehaviour
{
	public bool UseSendMessage = true;
	public string MessageName;

	protected abstract string DefaultMessageName { get; }

	void Update()
	{
		FingerGestures.UpdateFingers();
		for (int i = 0; i < FingerGestures.MaxFingers; i++) ProcessFinger(FingerGestures.GetFinger(i));
	}

	protected abstract void ProcessFinger(FingerGestures.Finger finger);

	protected void SendEventMessage(object e)
	{
		if (!UseSendMessage) return;
		gameObject.SendMessage(string.IsNullOrEmpty(MessageName) ? DefaultMessageName : MessageName, e, SendMessageOptions.DontRequireReceiver);
	}
}

public abstract class FingerEventDetector<T> : FingerEventDetector where T : FingerEvent, new()
{
	public delegate void FingerEventHandler(T eventData);
	public event FingerEventHandler OnFingerEvent;

	protected T Raise(FingerGestures.Finger finger)
	{
		var e = new T();
		e.Detector = this;
		e.Finger = finger;
		e.Position = finger.Position;
		Fill(e);
		if (OnFingerEvent != null) OnFingerEvent(e);
		SendEventMessage(e);
		return e;
	}

	protected virtual void Fill(T e) { }
}
