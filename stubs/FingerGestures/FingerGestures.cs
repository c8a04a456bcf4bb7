// Stand-in for FingerGestures' FingerGestures component: the fingers, read once a frame from UnityEngine.Input (touches, else the mouse as finger 0).
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		None = 0,
		Right = 1 << 0,
		Left = 1 << 1,
		Up = 1 << 2,
		Down = 1 << 3,
		Horizontal = Left | Right,
		Vertical = Up | Down,
		All = Horizontal | Vertical
	}

	public class Finger
	{
		public int Index { get; private set; }
		public bool IsDown { get; internal set; }
		public bool WasDown { get; internal set; }
		public bool Began { get { return IsDown && !WasDown; } }
		public bool Ended { get { return !IsDown && WasDown; } }
		public Vector2 Position { get; internal set; }
		public Vector2 PreviousPosition { get; internal set; }
		public Vector2 StartPosition { get; internal set; }
		public Vector2 DeltaPosition { get { return Position - PreviousPosition; } }
		public float StartTime { get; internal set; }
		public float TimeHeldDown { get { return Time.time - StartTime; } }
		public float DistanceFromStart { get { return (Position - StartPosition).magnitude; } }
		internal Finger(int index) { Index = index; }
	}

	public class FingerList : List<Finger>
	{
		public Vector2 GetAveragePosition()
		{
			Vector2 sum = Vector2.zero;
			foreach (var f in this) sum += f.Position;
			return Count == 0 ? sum : sum / Count;
		}
		public Vector2 GetAverageStartPosition()
		{
			Vector2 sum = Vector2.zero;
			foreach (var f in this) sum += f.StartPosition;
			return Count == 0 ? sum : sum / Count;
		}
		public bool AllDown()
		{
			foreach (var f in this) if (!f.IsDown) return false;
			return Count > 0;
		}
		public bool AnyDown()
		{
			foreach (var f in this) if (f.IsDown) return true;
			return false;
		}
	}

	public const int MaxFingers = 10;

	static readonly Finger[] sFingers = CreateFingers();
	static readonly FingerList sTouches = new FingerList();
	static int sLastFrame = -1;
	static bool sMouseReleasePending, sMouseDriven;

	public static FingerGestures Instance { get; private set; }
	public static FingerList Touches { get { UpdateFingers(); return sTouches; } }
	public static int FingerCount { get { return MaxFingers; } }
	public static Finger GetFinger(int index) { UpdateFingers(); return index >= 0 && index < MaxFingers ? sFingers[index] : null; }

	static Finger[] CreateFingers()
	{
		var fingers = new Finger[MaxFingers];
		for (int i = 0; i < MaxFingers; i++) fingers[i] = new Finger(i);
		return fingers;
	}

	void Awake()
	{
		if (Instance == null) Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	void Update()
	{
		UpdateFingers();
	}

	// Reads Input once a frame, whoever asks first (this component or a recognizer).
	public static void UpdateFingers()
	{
		if (Time.frameCount == sLastFrame) return;
		if (Time.frameCount < sLastFrame)
		{
			foreach (var f in sFingers) { f.IsDown = false; f.WasDown = false; }
			sMouseReleasePending = sMouseDriven = false;
		}
		sLastFrame = Time.frameCount;

		var down = new bool[MaxFingers];
		var pos = new Vector2[MaxFingers];
		for (int i = 0; i < MaxFingers; i++) pos[i] = sFingers[i].Position;

		if (Input.touchCount > 0)
		{
			sMouseReleasePending = sMouseDriven = false;
			foreach (var t in Input.touches)
			{
				if (t.fingerId < 0 || t.fingerId >= MaxFingers) continue;
				pos[t.fingerId] = t.position;
				down[t.fingerId] = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
			}
		}
		else
		{
			if (sMouseReleasePending) sMouseReleasePending = false;
			else if (Input.GetMouseButton(0)) down[0] = true;
			else if (Input.GetMouseButtonDown(0) && !sFingers[0].IsDown)
			{
				// pressed and released within one frame: down now, up on the next frame
				down[0] = true;
				sMouseReleasePending = true;
			}
			// the mouse moves finger 0 while pressed and on its release, not a touch that just lifted
			if (down[0] || sMouseDriven) pos[0] = Input.mousePosition;
			sMouseDriven = down[0];
		}

		sTouches.Clear();
		for (int i = 0; i < MaxFingers; i++)
		{
			var f = sFingers[i];
			f.WasDown = f.IsDown;
			f.PreviousPosition = f.IsDown ? f.Position : pos[i];
			f.Position = pos[i];
			f.IsDown = down[i];
			if (f.Began)
			{
				f.StartPosition = pos[i];
				f.PreviousPosition = pos[i];
				f.StartTime = Time.time;
			}
			if (f.IsDown) sTouches.Add(f);
		}
	}
}
