// Stand-in for NGUI's EventDelegate: a callback (a delegate, or a target component and method name from a prefab) kept in lists and run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
	public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
	public bool isEnabled
	{
		get
		{
			var mb = mTarget != null ? mTarget : (mCachedCallback != null ? mCachedCallback.Target as MonoBehaviour : null);
			return mb == null || mb.enabled;
		}
	}

	public void Set(Callback call)
	{
		mCachedCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}
	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCachedCallback = null;
	}
	public void Clear() { mTarget = null; mMethodName = null; mCachedCallback = null; }

	Callback Resolve()
	{
		if (mCachedCallback != null) return mCachedCallback;
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		for (var t = mTarget.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			// Only a parameterless void method is found here, while NGUI's EventDelegate also
			// binds methods that take parameters.
			var m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void)) return mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
		return null;
	}

	public bool Execute()
	{
		var call = Resolve();
		if (call == null) return false;
		var mb = call.Target as MonoBehaviour;
		if (!ReferenceEquals(mb, null) && mb == null) return false;
		call();
		return true;
	}

	public bool Matches(Callback call)
	{
		var mine = Resolve();
		return mine != null && mine == call;
	}

	public override string ToString()
	{
		return mTarget != null ? mTarget.GetType().Name + "." + mMethodName : (mCachedCallback != null ? "[delegate]" : "[none]");
	}

	// ---- lists ----
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			var del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			try { del.Execute(); }
			catch (Exception e) { Debug.LogException(e); }
			if (i >= list.Count) break;
			if (!ReferenceEquals(list[i], del)) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}
	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (var d in list) if (d != null && d.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		var del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}
	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (var d in list) if (d != null && d.Matches(callback)) return d;
		var del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}
	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		// Contains compares references here, because this class defines no Equals. A second
		// EventDelegate naming the same target and method is therefore added, while NGUI's
		// EventDelegate compares target and method and skips it.
		if (list.Contains(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].Matches(callback)) { list.RemoveAt(i); return true; }
		return false;
	}
	public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list != null && list.Remove(ev); }
}
