// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lifecycle messages, coroutines and Invoke on the stand-in player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Lifecycle messages run by name through reflection: activation sends Awake once, registering
	/// with PlayerLoop, then OnEnable; deactivation stops coroutines and sends OnDisable;
	/// destruction cancels invokes and sends OnDestroy only if Awake ran. FindMethod walks base
	/// types up to MonoBehaviour, prefers the overload with fewest parameters (at most one), and
	/// caches misses as null per type. A message that returns an IEnumerator is started as a
	/// coroutine, which takes its first step at once.
	/// </summary>
	public class Component : Object
	{
		internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject == null ? null : mGameObject.transform; } }
		public override string name { get { return mGameObject == null ? base.name : mGameObject.name; } set { if (mGameObject != null) mGameObject.name = value; else base.name = value; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public bool CompareTag(string t) { return mGameObject.CompareTag(t); }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return mGameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return mGameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return mGameObject.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return mGameObject.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.BroadcastMessage(methodName, value, options); }

		internal virtual void OnActivated() { }
		internal virtual void OnDeactivated() { }
		internal virtual void DestroyedWithObject() { mDestroyed = true; }
		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			// Destroying a Transform takes its whole GameObject down in this stub, whereas Unity
			// refuses, logs an error and leaves the object in place.
			if (this is Transform) { mGameObject.DestroyNow(); return; }
			OnDeactivated();
			DestroyedWithObject();
			mGameObject.RemoveComponent(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mGameObject == null || !mGameObject.mInScene || !mGameObject.activeInHierarchy) return;
				if (value) OnEnabledChanged(true); else OnEnabledChanged(false);
			}
		}
		public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }
		internal virtual void OnEnabledChanged(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStartCalled, mEnableCalled;
		internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();
		/// <summary>
		/// This starts false here, unlike Unity, where useGUILayout defaults to true.
		/// </summary>
		public bool useGUILayout { get; set; }

		internal override void OnActivated()
		{
			if (!mAwoken)
			{
				mAwoken = true;
				PlayerLoop.Register(this);
				Call("Awake");
				if (mDestroyed || !mGameObject.activeInHierarchy) return;
			}
			if (mEnabled && !mEnableCalled) { mEnableCalled = true; Call("OnEnable"); }
		}
		internal override void OnDeactivated()
		{
			StopAllCoroutines();
			if (mEnableCalled) { mEnableCalled = false; Call("OnDisable"); }
		}
		internal override void OnEnabledChanged(bool on)
		{
			if (on) OnActivated();
			else if (mEnableCalled) { mEnableCalled = false; Call("OnDisable"); }
		}
		internal override void DestroyedWithObject()
		{
			if (mDestroyed) return;
			StopAllCoroutines();
			PlayerLoop.CancelInvokes(this);
			if (mAwoken) Call("OnDestroy");
			mDestroyed = true;
		}
		internal bool IsRunning { get { return !mDestroyed && mEnabled && mAwoken && mGameObject != null && mGameObject.activeInHierarchy; } }

		// ---- messages by name, as the engine sends them ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!sMethods.TryGetValue(type, out cache)) sMethods[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (cache.TryGetValue(name, out m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			cache[name] = m;
			return m;
		}
		internal bool HasMethod(string name) { return FindMethod(GetType(), name) != null; }

		internal object Call(string name, object arg = null) { object r; TryCall(name, arg, out r); return r; }
		internal bool TryCall(string name, object arg, out object result)
		{
			result = null;
			var m = FindMethod(GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			try
			{
				result = m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? DefaultOf(ps[0].ParameterType) });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); return true; }
			catch (ArgumentException e) { Debug.LogException(e, this); return true; }
			if (result is IEnumerator) { StartCoroutine((IEnumerator)result); }
			return true;
		}
		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
		internal bool InvokeMessage(string name, object arg) { object r; return TryCall(name, arg, out r); }

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return new Coroutine(this, routine, true);
			}
			var co = new Coroutine(this, routine, false);
			mCoroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
			if (r == null) return null;
			var co = StartCoroutine(r);
			co.MethodName = methodName;
			return co;
		}
		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName) { foreach (var c in mCoroutines.Where(c => c.MethodName == methodName).ToList()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in mCoroutines.Where(c => c.Routine == routine).ToList()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (var c in mCoroutines.ToList()) c.Stop(); mCoroutines.Clear(); }

		// ---- Invoke ----
		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoop.CancelInvokes(this); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return PlayerLoop.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
