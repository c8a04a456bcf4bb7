using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
	/// <summary>
	/// The host's part of the Unity player: builds the boot scene's objects from boot_scene.json and runs the player loop
	/// until the title scene plays; then feeds input (taps, drags, swipes, pinches, the back key) as a device would.
	/// </summary>
	public static class GameHost
	{
		public static string BootSceneFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "boot_scene.json");

		/// <summary>A fresh launch: empty scene, PlayerPrefs read again, the boot scene's objects, Awake and Start.</summary>
		public static GameMainController Boot()
		{
			PlayerLoop.Reset();
			RestoreStaticState();
			var scene = PrefabLoader.Load(BootSceneFile, "boot_scene");
			for (int i = 0; i < scene.transform.childCount; i++)
			{
				var source = scene.transform.GetChild(i).gameObject;
				var root = (GameObject)UnityEngine.Object.Instantiate(source);
				root.name = source.name;
			}
			return GameMainController.SharedController;
		}

		static Dictionary<FieldInfo, object> sInitialStatics;

		/// <summary>A new process starts with the game's static state as it first was: its singletons unmade, its one-time
		/// flags unset. The first launch records that state, later launches in the same process put it back.</summary>
		static void RestoreStaticState()
		{
			if (sInitialStatics != null)
			{
				foreach (var pair in sInitialStatics) pair.Key.SetValue(null, pair.Value);
				return;
			}
			sInitialStatics = new Dictionary<FieldInfo, object>();
			foreach (var type in typeof(GameMainController).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition) continue;
				foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral) sInitialStatics[f] = f.GetValue(null);
			}
		}

		/// <summary>Boots and runs frames until the title scene plays (at most maxFrames).</summary>
		public static GameMainController BootToTitle(int maxFrames = 1200)
		{
			Boot();
			RunUntilScenePlays(GameSceneId.Main, maxFrames);
			return GameMainController.SharedController;
		}

		public static GameSceneManagerBase CurrentScene
		{
			get { return UnityEngine.Object.FindObjectsOfType<GameSceneManagerBase>().Length == 0 ? null : FindCurrent(); }
		}
		static GameSceneManagerBase FindCurrent()
		{
			var id = GameMainController.SharedController.CurrentSceneId;
			foreach (var m in UnityEngine.Object.FindObjectsOfType<GameSceneManagerBase>()) if (m.SceneId == id) return m;
			return null;
		}

		static readonly System.Reflection.FieldInfo sSceneStatus = typeof(RenreRia.SceneManagement.TallenorSceneManagerBase)
			.GetField("mSceneStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		/// <summary>Whether the current scene's manager is in its play phase (as the screen shows it, taking input).</summary>
		public static bool ScenePlays
		{
			get
			{
				var scene = CurrentScene;
				return scene != null && GameMainController.SharedController.SceneSwitchTransitionFinished
					&& (RenreRia.SceneManagement.TallenorSceneManagerBase.SceneStatus)sSceneStatus.GetValue(scene) == RenreRia.SceneManagement.TallenorSceneManagerBase.SceneStatus.ScenePlay;
			}
		}

		/// <summary>Runs frames until the given scene is current and plays.</summary>
		public static bool RunUntilScenePlays(GameSceneId id, int maxFrames = 1200)
		{
			return PlayerLoop.RunUntil(() => GameMainController.SharedController != null && GameMainController.SharedController.CurrentSceneId == id && ScenePlays, maxFrames);
		}

		// ---- input ----
		/// <summary>The active object of that name; NAME#N is the N-th of the active objects so named, in the order they were made.</summary>
		public static GameObject Find(string name)
		{
			int hash = name.LastIndexOf('#'), n;
			var go = hash > 0 && int.TryParse(name.Substring(hash + 1), out n)
				? UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name.Substring(0, hash)).Skip(n - 1).FirstOrDefault()
				: GameObject.Find(name);
			if (go == null) throw new ArgumentException("no active object named " + name);
			return go;
		}

		static bool IsUi(GameObject go) { return UICamera.FindFor(go) != null; }

		static Vector2 ScreenPoint(GameObject go)
		{
			if (IsUi(go)) return UICamera.ScreenPositionOf(go);
			var p = Camera.main.WorldToScreenPoint(go.transform.position);
			return new Vector2(p.x, p.y);
		}

		/// <summary>A tap: a touch at the object's screen position, which the gesture recognizers see as a device's finger; on a
		/// UI object NGUI takes its press and click as the finger lifts, before the recognizers see it lifted.</summary>
		public static void Click(GameObject go)
		{
			var p = ScreenPoint(go);
			if (IsUi(go)) Touch(p, p, 0, () => UICamera.Click(go));
			else Touch(p, p, 1);
		}

		/// <summary>Presses on the first object, moves to the second over a few frames and lets go.</summary>
		public static void Drag(GameObject from, GameObject to)
		{
			Vector2 a = ScreenPoint(from), b = ScreenPoint(to);
			if (IsUi(from))
			{
				UICamera.BeginDrag(from);
				PlayerLoop.Frame();
				const int steps = 6;
				for (int i = 0; i < steps; i++) { UICamera.MoveDrag((b - a) / steps); PlayerLoop.Frame(); }
				UICamera.EndDrag(to);
				PlayerLoop.Frame();
				return;
			}
			Touch(a, b, 8);
		}

		public static void Swipe(string direction)
		{
			var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
			var d = direction == "left" ? Vector2.left : direction == "right" ? Vector2.right : direction == "up" ? Vector2.up : Vector2.down;
			Touch(c, c + d * (Screen.height / 3f), 3);
		}

		public static void Pinch(bool outward)
		{
			var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
			float from = outward ? 60f : 240f, to = outward ? 240f : 60f;
			const int steps = 6;
			for (int i = 0; i <= steps; i++)
			{
				float gap = Mathf.Lerp(from, to, i / (float)steps);
				var phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
				Input.SetTouches(new Touch { fingerId = 0, position = c - new Vector2(gap / 2f, 0f), phase = phase },
					new Touch { fingerId = 1, position = c + new Vector2(gap / 2f, 0f), phase = phase });
				PlayerLoop.Frame();
			}
			Input.SetTouches();
			PlayerLoop.Frame();
		}

		/// <summary>Presses on an object (a UI object through NGUI, a scene object with a finger), moves onto each screen point in
		/// turn (each read when its move begins) and holds there for the given seconds, moving a pixel to and fro as a finger
		/// does, then lets go.</summary>
		public static void Drag(GameObject from, IEnumerable<Vector2> points, float holdSeconds)
		{
			bool ui = IsUi(from);
			Vector2 at = ScreenPoint(from);
			Action<Vector2> move = d => { if (ui) UICamera.MoveDrag(d); else Input.mousePosition += (Vector3)d; };
			if (ui) UICamera.BeginDrag(from);
			else { Input.mousePosition = at; Input.SetMouseButton(0, true); }
			PlayerLoop.Frame();
			foreach (var to in points)
			{
				for (int i = 0; i < 6; i++) { move((to - at) / 6); PlayerLoop.Frame(); }
				at = to;
				for (int k = 0; k * PlayerLoop.FrameSeconds < holdSeconds; k++)
				{
					var d = k % 2 == 0 ? Vector2.right : Vector2.left;
					move(d);
					at += d;
					PlayerLoop.Frame();
				}
			}
			if (ui) UICamera.EndDrag();
			else Input.SetMouseButton(0, false);
			PlayerLoop.Frame();
		}

		/// <summary>The held drag onto objects, each point taken when the move toward it begins.</summary>
		public static void Drag(GameObject from, IEnumerable<GameObject> targets, float holdSeconds)
		{
			Drag(from, targets.Select(ScreenPoint), holdSeconds);
		}

		/// <summary>One finger (the mouse) down at a, moved to b over the given frames, then up (beforeLift runs just before).</summary>
		static void Touch(Vector2 a, Vector2 b, int frames, Action beforeLift = null)
		{
			Input.mousePosition = a;
			Input.SetMouseButton(0, true);
			PlayerLoop.Frame();
			for (int i = 1; i <= frames; i++)
			{
				Input.mousePosition = Vector2.Lerp(a, b, i / (float)frames);
				PlayerLoop.Frame();
			}
			if (beforeLift != null) beforeLift();
			Input.SetMouseButton(0, false);
			PlayerLoop.Frame();
		}

		/// <summary>The device's back key (Escape on Android) for one frame.</summary>
		public static void Back()
		{
			Input.PressKey(KeyCode.Escape);
			PlayerLoop.Frame();
			Input.ReleaseKey(KeyCode.Escape);
			PlayerLoop.Frame();
		}
	}
}
