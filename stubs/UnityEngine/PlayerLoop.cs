// The stand-in player: runs frames in Unity's order (FixedUpdate, Start, Update, coroutines, Invoke, LateUpdate,
// end of frame, deferred Destroy and level loads), pauses and quits. The start program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> sPendingDestroy = new List<KeyValuePair<Object, float>>();
		class InvokeEntry { public MonoBehaviour Target; public string Method; public float Due; public float Repeat; }
		static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		static float sFixedAccumulator;
		internal static string sPendingLevel;
		internal static Action FixedPhysicsStep;

		/// <summary>Seconds of game time one frame lasts.</summary>
		public static float FrameSeconds = 1f / 30f;
		public static bool IsPaused { get; private set; }
		public static bool HasQuit { get; private set; }

		internal static void Register(MonoBehaviour b) { sBehaviours.Add(b); }

		static List<MonoBehaviour> Running() { return sBehaviours.Where(b => b.IsRunning).ToList(); }

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
		public static void RunSeconds(float seconds)
		{
			var end = Time.time + seconds;
			while (Time.time < end - 1e-5f) Frame();
		}
		/// <summary>Runs frames until the condition holds or the frame budget runs out; true when it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
			return condition();
		}

		public static void Frame()
		{
			Time.Advance(FrameSeconds);
			sFixedAccumulator += Time.deltaTime;
			while (sFixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				sFixedAccumulator -= Time.fixedDeltaTime;
				foreach (var b in Running()) if (b.mStartCalled) b.Call("FixedUpdate");
				if (FixedPhysicsStep != null) FixedPhysicsStep();
				ResumeCoroutines(false, true);
			}
			foreach (var b in Running())
			{
				if (b.mStartCalled || !b.IsRunning) continue;
				b.mStartCalled = true;
				b.Call("Start");
			}
			foreach (var b in Running()) if (b.mStartCalled && b.IsRunning) b.Call("Update");
			RunInvokes();
			ResumeCoroutines(false, false);
			foreach (var b in Running()) if (b.mStartCalled && b.IsRunning) b.Call("LateUpdate");
			ResumeCoroutines(true, false);
			ProcessDestroys();
			if (sPendingLevel != null) FinishLevelLoad();
			Input.EndFrame();
			sBehaviours.RemoveAll(b => b.mDestroyed);
		}

		static void ResumeCoroutines(bool endOfFrame, bool fixedStep)
		{
			foreach (var b in sBehaviours.ToList())
			{
				if (b.mDestroyed || b.mGameObject == null || !b.mGameObject.activeInHierarchy) continue;
				foreach (var c in b.mCoroutines.ToList())
					if (c.Ready(endOfFrame, fixedStep)) c.Step();
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			sInvokes.Add(new InvokeEntry { Target = target, Method = method, Due = Time.time + time, Repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour target, string method = null)
		{
			sInvokes.RemoveAll(e => e.Target == (object)target && (method == null || e.Method == method));
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return sInvokes.Any(e => e.Target == (object)target && (method == null || e.Method == method));
		}
		static void RunInvokes()
		{
			foreach (var e in sInvokes.Where(x => x.Due <= Time.time + 1e-6f).ToList())
			{
				if (!sInvokes.Contains(e)) continue;
				if (e.Target.mDestroyed) { sInvokes.Remove(e); continue; }
				if (e.Repeat > 0f) e.Due += e.Repeat; else sInvokes.Remove(e);
				if (e.Target.mGameObject.activeInHierarchy || e.Repeat <= 0f) e.Target.Call(e.Method);
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			sPendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}
		static void ProcessDestroys()
		{
			var due = sPendingDestroy.Where(p => p.Value <= Time.time + 1e-6f).ToList();
			foreach (var p in due)
			{
				sPendingDestroy.Remove(p);
				if (p.Key) p.Key.DestroyNow();
			}
		}

		// ---- levels ----
		internal static void FinishLevelLoad()
		{
			var level = sPendingLevel;
			sPendingLevel = null;
			foreach (var go in GameObject.SceneObjects().Where(g => g.transform.parent == null && !g.mKeepOnLoad).ToList())
				go.DestroyNow();
			Application.SetLoadedLevel(level);
			Time.OnLevelLoaded();
			foreach (var b in Running()) b.Call("OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- application state ----
		public static void Pause(bool paused)
		{
			if (IsPaused == paused) return;
			IsPaused = paused;
			foreach (var b in Running()) { b.Call("OnApplicationFocus", !paused); }
			foreach (var b in Running()) { b.Call("OnApplicationPause", paused); }
		}
		public static void Quit()
		{
			if (HasQuit) return;
			HasQuit = true;
			foreach (var b in Running()) b.Call("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Empties the scene and the clock, as a fresh launch of the player.</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.SceneObjects().Where(g => g.transform.parent == null).ToList()) go.DestroyNow();
			GameObject.ClearScene();
			sBehaviours.Clear();
			sPendingDestroy.Clear();
			sInvokes.Clear();
			sPendingLevel = null;
			sFixedAccumulator = 0f;
			IsPaused = false;
			HasQuit = false;
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
			PlayerPrefs.Reload();
		}
	}
}
