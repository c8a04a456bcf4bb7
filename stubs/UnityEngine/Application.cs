// Stand-in for Unity's Application: platform, paths under the player's data folder (a setting), LoadLevel, Quit, OpenURL, the log event.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>Set by the host: where PlayerPrefs, persistentDataPath and temporaryCachePath live (env GAME_DATA_DIR).</summary>
		public static string DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
		/// <summary>Set by the host: whether Debug output goes to standard output.</summary>
		public static bool WriteLogToConsole = true;

		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Always false here, whereas Unity answers true when the game runs in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isLoadingLevel { get { return PlayerLoop.sPendingLevel != null; } }
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get; private set; }
		public static string bundleIdentifier { get; set; }
		public static string identifier { get { return bundleIdentifier; } }
		public static string version { get; set; }
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static string LastOpenedUrl { get; private set; }

		static Application()
		{
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			bundleIdentifier = "com.example.game";
			version = "1.0";
			loadedLevelName = "Main";
		}

		static string Folder(string sub)
		{
			var p = Path.Combine(DataFolder, sub);
			Directory.CreateDirectory(p);
			return p;
		}
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string dataPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		[Obsolete] public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); PlayerLoop.sPendingLevel = name; }
		[Obsolete] public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
		/// <summary>
		/// Reports done at once, unlike Unity, whose operation finishes only after the level has
		/// loaded.
		/// </summary>
		[Obsolete] public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation { isDone = true }; }
		internal static void SetLoadedLevel(string name)
		{
			loadedLevelName = name;
			int n;
			// Unity gives the build index; here a numeric name such as "3" gives 3, and any other
			// name the absolute value of its hash modulo 100.
			loadedLevel = int.TryParse(name, out n) ? n : Math.Abs(name.GetHashCode()) % 100;
		}

		public static void Quit() { Debug.Log("Application.Quit"); PlayerLoop.Quit(); }
		/// <summary>
		/// Opens nothing, unlike Unity: the address is only kept in LastOpenedUrl and logged.
		/// </summary>
		public static void OpenURL(string url) { LastOpenedUrl = url; Debug.Log("Application.OpenURL " + url); }
		/// <summary>
		/// Writes no file, unlike Unity, which saves a screenshot under that name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot " + filename); }

		internal static void RaiseLog(string message, string stack, LogType type)
		{
			if (WriteLogToConsole)
			{
				var prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
				Console.WriteLine(prefix + message + (type == LogType.Exception ? "\n" + stack : ""));
			}
			var h = logMessageReceived;
			if (h != null) h(message, stack, type);
		}
	}
}
