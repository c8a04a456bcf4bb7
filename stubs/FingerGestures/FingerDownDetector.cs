// Stand-in for FingerGestures' FingerDownDetector and FingerDownEvent: raised the frame a finger touches the screen.
public class FingerDownEvent : FingerEvent
{
}

public class FingerDownDetector : FingerEventDetector<FingerDownEvent>
{
	protected override string DefaultMessageName { get { return "OnFingerDown"; } }

	protected override void ProcessFinger(FingerGestures.Finger finger)
	{
		if (finger.Began) Raise(finger);
	}
}
