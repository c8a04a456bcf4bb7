// Stand-in for Unity's Input: settable state that the host (start program or test) feeds each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2, Menu = 319 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		static readonly bool[] sButtons = new bool[3], sButtonsDown = new bool[3], sButtonsUp = new bool[3];
		static Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static bool touchSupported { get; set; }
		public static Vector3 acceleration { get; set; }
		/// <summary>
		/// Only mouse button 0 counts here, while Unity's anyKey and anyKeyDown count any mouse
		/// button.
		/// </summary>
		public static bool anyKey { get { return sHeld.Count > 0 || sButtons[0]; } }
		public static bool anyKeyDown { get { return sDown.Count > 0 || sButtonsDown[0]; } }
		public static int touchCount { get { return sTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static Touch GetTouch(int index) { return sTouches[index]; }

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
		public static bool GetMouseButton(int button) { return sButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return sButtonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return sButtonsUp[button]; }
		/// <summary>
		/// Always 0 here, while Unity reads the axis from the Input Manager and throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axis) { return 0f; }

		// ---- fed by the host ----
		public static void PressKey(KeyCode key) { sHeld.Add(key); sDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { sHeld.Remove(key); sUp.Add(key); }
		public static void SetMouseButton(int button, bool down)
		{
			if (sButtons[button] == down) return;
			sButtons[button] = down;
			if (down) sButtonsDown[button] = true; else sButtonsUp[button] = true;
		}
		public static void SetTouches(params Touch[] touches) { sTouches = touches ?? new Touch[0]; }

		internal static void EndFrame()
		{
			sDown.Clear(); sUp.Clear();
			for (int i = 0; i < 3; i++) { sButtonsDown[i] = false; sButtonsUp[i] = false; }
		}
		internal static void Reset()
		{
			EndFrame(); sHeld.Clear();
			for (int i = 0; i < 3; i++) sButtons[i] = false;
			sTouches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static float dpi { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// The refresh rate is fixed at 60 here rather than the display's real rate.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		/// <summary>
		/// The new size applies at once here, while Unity switches resolution only when the current
		/// frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		static Screen() { width = 1024; height = 768; dpi = 160f; orientation = ScreenOrientation.LandscapeLeft; }
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class SystemInfo
	{
		public static string deviceModel { get; set; }
		public static string deviceName { get; set; }
		public static string operatingSystem { get; set; }
		public static string deviceUniqueIdentifier { get; set; }
		public static int systemMemorySize { get; set; }
		public static int graphicsMemorySize { get; set; }
		public static int processorCount { get; set; }
		public static DeviceType deviceType { get; set; }
		public static bool supportsImageEffects { get; set; }
		public static bool supportsRenderTextures { get; set; }
		static SystemInfo()
		{
			deviceModel = "StandIn Device"; deviceName = "standin"; operatingSystem = "Android OS 8.0 / API-26";
			deviceUniqueIdentifier = "00000000-0000-0000-0000-000000000000";
			systemMemorySize = 2048; graphicsMemorySize = 512; processorCount = 4;
			deviceType = DeviceType.Handheld; supportsImageEffects = true; supportsRenderTextures = true;
		}
	}
}
