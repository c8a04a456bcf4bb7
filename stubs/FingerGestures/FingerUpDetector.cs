// Stand-in for FingerGestures' FingerUpDetector and FingerUpEvent: raised the frame a finger leaves the screen.
public class FingerUpEvent : FingerEvent
{
	public float TimeHeldDown { get; internal set; }
}

public class FingerUpDetector : FingerEventDetector<FingerUpEvent>
{
	protected override string DefaultMessageName { get { return "OnFingerUp"; } }

	protected override void ProcessFinger(FingerGestures.Finger finger)
	{
		if (finger.Ended) Raise(finger);
	}

	protected override void Fill(FingerUpEvent e)
	{
		e.TimeHeldDown = e.Finger.TimeHeldDown;
	}
}
