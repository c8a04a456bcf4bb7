// Stand-in for iTween (the tween library): the static calls the game makes, each run by an iTween component over the stand-in player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	// What a tween drives. A new tween replaces a running one of the same kind on its object; value tweens never replace.
	enum Kind { Move, Scale, Rotate, RotateAdd, Value, Tint }

	Kind mKind;
	Hashtable mArgs;
	bool mFrom, mBegun, mDone, mBackwards, mLocal, mRealTime;
	float mDuration, mElapsed, mLastFraction;
	EaseType mEase;
	LoopType mLoop;
	Vector4 mStart, mEnd;
	Type mValueType;
	readonly List<Object> mTinted = new List<Object>();
	readonly List<Color> mTintStart = new List<Color>();
	readonly List<Color> mTintEnd = new List<Color>();

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
		var table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, Hash("alpha", alpha, "time", time), Kind.Tint, false); }
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, Hash("color", color, "time", time), Kind.Tint, false); }

	// Stops every tween on the object where it is: no final value, no oncomplete.
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) tween.Halt();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
	{
		var clean = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) clean[e.Key.ToString()] = e.Value;
		if (kind != Kind.Value)
			foreach (var other in target.GetComponents<iTween>()) if (!other.mDone && other.mKind == kind) other.Halt();
		var tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = clean;
		tween.mFrom = from;
		// Of the callback and timing keys, this stub only ever uses onupdate and oncomplete, with
		// their target and params keys; delay and onstart are never read. A tween here therefore
		// starts on its first Update and sends no onstart message, whereas iTween first waits out
		// delay and then sends onstart.
		tween.mLocal = clean["islocal"] is bool && (bool)clean["islocal"];
		tween.mRealTime = clean["ignoretimescale"] is bool && (bool)clean["ignoretimescale"];
		tween.mEase = Parse(clean["easetype"], EaseType.easeOutExpo);
		tween.mLoop = Parse(clean["looptype"], LoopType.none);
		// A From tween puts the object at the given value at once and runs back to where it was.
		if (from) tween.Begin();
	}

	static T Parse<T>(object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T result;
		if (value is string && Enum.TryParse((string)value, true, out result)) return result;
		return fallback;
	}

	static float Num(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

	// Reads the start and end values when the tween starts running (a From tween: when called).
	void Begin()
	{
		mBegun = true;
		var t = transform;
		float distance = 0f;
		switch (mKind)
		{
			case Kind.Move:
			case Kind.Scale:
			case Kind.Rotate:
			{
				Vector3 current = mKind == Kind.Move ? (mLocal ? t.localPosition : t.position)
					: mKind == Kind.Scale ? t.localScale : (mLocal ? t.localEulerAngles : t.eulerAngles);
				string key = mKind == Kind.Move ? "position" : mKind == Kind.Scale ? "scale" : "rotation";
				Vector3 given = mArgs.Contains(key) ? (Vector3)mArgs[key] : current;
				if (mArgs.Contains("x")) given.x = Num(mArgs["x"]);
				if (mArgs.Contains("y")) given.y = Num(mArgs["y"]);
				if (mArgs.Contains("z")) given.z = Num(mArgs["z"]);
				Vector3 start = mFrom ? given : current, end = mFrom ? current : given;
				if (mKind == Kind.Rotate)
					end = new Vector3(start.x + Mathf.DeltaAngle(start.x, end.x), start.y + Mathf.DeltaAngle(start.y, end.y), start.z + Mathf.DeltaAngle(start.z, end.z));
				mStart = start;
				mEnd = end;
				distance = Vector3.Distance(start, end);
				if (mFrom) Apply(0f);
				break;
			}
			case Kind.RotateAdd:
				mEnd = (Vector3)mArgs["amount"];
				distance = mEnd.magnitude;
				break;
			case Kind.Value:
				mStart = ToVector(mArgs["from"]);
				mEnd = ToVector(mArgs["to"]);
				distance = Vector4.Distance(mStart, mEnd);
				break;
			case Kind.Tint:
				foreach (var r in GetComponentsInChildren<Renderer>())
				{
					var m = r.material;
					if (m != null) AddTint(m, m.color);
				}
				foreach (var l in GetComponentsInChildren<Light>()) AddTint(l, l.color);
				break;
		}
		mDuration = mArgs.Contains("speed") ? distance / Num(mArgs["speed"]) : mArgs.Contains("time") ? Num(mArgs["time"]) : 1f;
	}

	void AddTint(Object target, Color start)
	{
		var end = start;
		if (mArgs.Contains("color")) end = (Color)mArgs["color"];
		if (mArgs.Contains("alpha")) end.a = Num(mArgs["alpha"]);
		mTinted.Add(target);
		mTintStart.Add(start);
		mTintEnd.Add(end);
	}

	// ValueTo runs numbers, vectors and colours alike as a Vector4, and hands the value back in the type it was given.
	Vector4 ToVector(object value)
	{
		if (value is Vector3) { mValueType = typeof(Vector3); return (Vector3)value; }
		if (value is Vector2) { mValueType = typeof(Vector2); return (Vector2)value; }
		if (value is Color) { mValueType = typeof(Color); return (Color)value; }
		if (mValueType == null) mValueType = typeof(float);
		// A Rect, which iTween's ValueTo also runs, has no case of its own in this stub and falls
		// through to Num like any other non-vector value.
		return new Vector4(Num(value), 0f, 0f, 0f);
	}

	object FromVector(Vector4 v)
	{
		if (mValueType == typeof(Vector3)) return (Vector3)v;
		if (mValueType == typeof(Vector2)) return (Vector2)v;
		if (mValueType == typeof(Color)) return (Color)v;
		return v.x;
	}

	void Update()
	{
		if (mDone) return;
		if (mArgs == null) { Halt(); return; }
		if (!mBegun) Begin();
		mElapsed += mRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mElapsed >= mDuration - 1e-5f)
		{
			if (mLoop == LoopType.none) { Apply(1f); Finish(); return; }
			Apply(mBackwards ? 0f : 1f);
			mElapsed = mDuration > 0f ? Mathf.Max(0f, mElapsed - mDuration) : 0f;
			if (mLoop == LoopType.pingPong) mBackwards = !mBackwards;
			else mLastFraction = 0f;
		}
		float p = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
		Apply(Ease(mEase, mBackwards ? 1f - p : p));
	}

	void Apply(float f)
	{
		var t = transform;
		switch (mKind)
		{
			case Kind.Move:
				if (mLocal) t.localPosition = Vector4.LerpUnclamped(mStart, mEnd, f); else t.position = Vector4.LerpUnclamped(mStart, mEnd, f);
				break;
			case Kind.Scale:
				t.localScale = Vector4.LerpUnclamped(mStart, mEnd, f);
				break;
			case Kind.Rotate:
				var q = Quaternion.Euler(Vector4.LerpUnclamped(mStart, mEnd, f));
				if (mLocal) t.localRotation = q; else t.rotation = q;
				break;
			case Kind.RotateAdd:
				t.Rotate(mEnd * (f - mLastFraction), Space.Self);
				mLastFraction = f;
				break;
			case Kind.Value:
				Send("onupdate", FromVector(Vector4.LerpUnclamped(mStart, mEnd, f)));
				break;
			case Kind.Tint:
				for (int i = 0; i < mTinted.Count; i++)
				{
					if (mTinted[i] == null) continue;
					var c = Color.LerpUnclamped(mTintStart[i], mTintEnd[i], f);
					var m = mTinted[i] as Material;
					if (m != null) m.color = c; else ((Light)mTinted[i]).color = c;
				}
				break;
		}
	}

	void Finish()
	{
		mDone = true;
		Destroy(this);
		Send("oncomplete", null);
	}

	void Halt()
	{
		mDone = true;
		Destroy(this);
	}

	// As iTween does: SendMessage of the method name to <key>target (default the tweened object) with the value or <key>params.
	void Send(string key, object value)
	{
		var method = mArgs[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		var target = mArgs[key + "target"] as GameObject ?? gameObject;
		if (value == null) value = mArgs[key + "params"];
		target.SendMessage(method, FitArgument(target, method, value), SendMessageOptions.DontRequireReceiver);
	}

	// A receiver that takes an int (a score label) gets the running value rounded, rather than a float it can't take.
	static object FitArgument(GameObject target, string method, object value)
	{
		if (!(value is float)) return value;
		foreach (var b in target.GetComponents<MonoBehaviour>())
			for (var type = b.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != method) continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType == typeof(int)) return Mathf.RoundToInt((float)value);
				}
		return value;
	}

	// The ease curves, as fractions of the way from start (0) to end (1).
	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return In(t, 2f);
			case EaseType.easeOutQuad: return Out(t, 2f);
			case EaseType.easeInOutQuad: return InOut(t, 2f);
			case EaseType.easeInCubic: return In(t, 3f);
			case EaseType.easeOutCubic: return Out(t, 3f);
			case EaseType.easeInOutCubic: return InOut(t, 3f);
			case EaseType.easeInQuart: return In(t, 4f);
			case EaseType.easeOutQuart: return Out(t, 4f);
			case EaseType.easeInOutQuart: return InOut(t, 4f);
			case EaseType.easeInQuint: return In(t, 5f);
			case EaseType.easeOutQuint: return Out(t, 5f);
			case EaseType.easeInOutQuint: return InOut(t, 5f);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			case EaseType.easeInCirc: return 1f - Root(1f - t * t);
			case EaseType.easeOutCirc: return Root(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc:
				return t < 0.5f ? (1f - Root(1f - 4f * t * t)) / 2f : (Root(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
			case EaseType.spring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack: return 1f + (back + 1f) * Mathf.Pow(t - 1f, 3f) + back * (t - 1f) * (t - 1f);
			case EaseType.easeInOutBack:
			{
				const float b = back * 1.525f;
				return t < 0.5f
					? (2f * t) * (2f * t) * ((b + 1f) * 2f * t - b) / 2f
					: ((2f * t - 2f) * (2f * t - 2f) * ((b + 1f) * (2f * t - 2f) + b) + 2f) / 2f;
			}
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * (2f * Mathf.PI / 3f));
			case EaseType.easeOutElastic:
			case EaseType.punch:
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			case EaseType.easeInOutElastic:
			{
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				float s = Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f));
				return t < 0.5f ? -(Mathf.Pow(2f, 20f * t - 10f) * s) / 2f : Mathf.Pow(2f, -20f * t + 10f) * s / 2f + 1f;
			}
		}
		return t;
	}

	static float In(float t, float n) { return Mathf.Pow(t, n); }
	static float Out(float t, float n) { return 1f - Mathf.Pow(1f - t, n); }
	static float InOut(float t, float n) { return t < 0.5f ? Mathf.Pow(2f * t, n) / 2f : 1f - Mathf.Pow(2f - 2f * t, n) / 2f; }
	static float Root(float v) { return Mathf.Sqrt(Mathf.Max(0f, v)); }

	static float BounceOut(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
