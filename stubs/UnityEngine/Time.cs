// Stand-in for Unity's Time: the clock of the stand-in player loop.
namespace UnityEngine
{
	public static class Time
	{
		static float sLevelLoadTime;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - sLevelLoadTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; }
		public static float fixedTime { get { return time; } }
		public static float maximumDeltaTime { get; set; }
		public static float timeScale { get; set; }
		public static int frameCount { get; private set; }

		static Time() { Reset(); }

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = sLevelLoadTime = 0f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			timeScale = 1f;
			frameCount = 0;
		}
		/// <summary>
		/// Unlike Unity, the step is not capped at maximumDeltaTime, and realtimeSinceStartup moves
		/// only here, not with the wall clock.
		/// </summary>
		internal static void Advance(float seconds)
		{
			frameCount++;
			unscaledDeltaTime = seconds;
			unscaledTime += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
		internal static void OnLevelLoaded() { sLevelLoadTime = time; }
	}
}
