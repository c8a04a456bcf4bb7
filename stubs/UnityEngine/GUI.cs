// Stand-in for Unity's immediate-mode GUI, Gizmos, Handheld and UnityEngine.iOS.Device: settable state, no drawing.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public class GUIStyle
	{
		public GUIStyle() { name = ""; }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) { name = ""; return; }
			name = other.name; alignment = other.alignment; fontSize = other.fontSize; wordWrap = other.wordWrap;
		}
		public string name { get; set; }
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public bool wordWrap { get; set; }
	}

	public class GUIContent
	{
		public GUIContent() : this("") { }
		public GUIContent(string text) { this.text = text; tooltip = ""; }
		public GUIContent(Texture image) : this("") { this.image = image; }
		public GUIContent(string text, Texture image) : this(text) { this.image = image; }
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUISkin()
		{
			// This skin has only label, button and box styles, while Unity's GUISkin also carries
			// styles such as textField, toggle and window.
			label = new GUIStyle { name = "label", wordWrap = true };
			button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
			box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter, wordWrap = true };
		}
		public GUIStyle label { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle box { get; set; }
	}

	// Calls are accepted and draw nothing; a button is never pressed, as no one clicks the immediate-mode GUI.
	public static class GUI
	{
		static GUISkin sSkin;
		static GUI() { color = backgroundColor = contentColor = Color.white; enabled = true; }

		public static Color color { get; set; }
		public static Color backgroundColor { get; set; }
		public static Color contentColor { get; set; }
		public static bool enabled { get; set; }
		public static int depth { get; set; }
		public static GUISkin skin { get { return sSkin ?? (sSkin = new GUISkin()); } set { sSkin = value; } }

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
	}

	public static class Gizmos
	{
		static Gizmos() { color = Color.white; }
		public static Color color { get; set; }
		/// <summary>
		/// Gizmo draw calls do nothing here, while Unity draws them in the Scene view when gizmos
		/// are shown.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// The device's native busy spinner: its shown state and style are kept, and each call is logged.
	public static class Handheld
	{
		static int sStyle = -1;
		public static bool isActivityIndicatorShown { get; private set; }

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { SetStyle((int)style, "AndroidActivityIndicatorStyle." + style); }
		public static void SetActivityIndicatorStyle(iOS.ActivityIndicatorStyle style) { SetStyle((int)style, "iOS.ActivityIndicatorStyle." + style); }
		static void SetStyle(int style, string label)
		{
			sStyle = style;
			Debug.Log("Handheld.SetActivityIndicatorStyle(" + label + ")");
		}
		public static int GetActivityIndicatorStyle() { return sStyle; }
		public static void StartActivityIndicator()
		{
			isActivityIndicatorShown = true;
			Debug.Log("Handheld.StartActivityIndicator");
		}
		public static void StopActivityIndicator()
		{
			isActivityIndicatorShown = false;
			Debug.Log("Handheld.StopActivityIndicator");
		}
	}
}

namespace UnityEngine.iOS
{
	public enum ActivityIndicatorStyle { DontShow = -1, WhiteLarge = 0, White = 1, Gray = 2 }

	public enum DeviceGeneration
	{
		Unknown = 0,
		iPhone = 1, iPhone3G = 2, iPhone3GS = 3, iPodTouch1Gen = 4, iPodTouch2Gen = 5, iPodTouch3Gen = 6, iPad1Gen = 7,
		iPhone4 = 8, iPodTouch4Gen = 9, iPad2Gen = 10, iPhone4S = 11, iPad3Gen = 12, iPhone5 = 13, iPodTouch5Gen = 14,
		iPadMini1Gen = 15, iPad4Gen = 16, iPhone5C = 17, iPhone5S = 18, iPadAir1 = 19, iPadMini2Gen = 20, iPhone6 = 21,
		iPhone6Plus = 22, iPadMini3Gen = 23, iPadAir2 = 24,
		iPhoneUnknown = 10001, iPadUnknown = 10002, iPodTouchUnknown = 10003
	}

	// The model of the iOS device the game runs on: Unknown unless a host or test sets it.
	public static class Device
	{
		/// <summary>
		/// Settable here for hosts and tests, while Unity's property is read-only and reports the
		/// real device.
		/// </summary>
		public static DeviceGeneration generation { get; set; }
	}
}
