// Stand-in for Unity's GameObject: components, tag, layer, active state, Find and SendMessage on the stand-in scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		static readonly List<GameObject> sScene = new List<GameObject>();
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mInScene;
		internal bool mKeepOnLoad;
		internal bool mIsAsset;
		string mTag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { EnterScene(); }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			// Types passed here are created and attached directly, skipping the RequireComponent
			// handling that AddComponent does, while Unity adds their required components too.
			foreach (var t in components) AttachComponent((Component)Activator.CreateInstance(t, true));
			EnterScene();
		}
		internal GameObject(string name, bool detached)
		{
			this.name = name;
			AttachComponent(new Transform());
		}

		internal static IEnumerable<GameObject> SceneObjects() { return sScene.Where(g => !g.mDestroyed).ToList(); }
		internal static void ClearScene() { sScene.Clear(); }

		// Puts a detached hierarchy (new, instantiated) into the scene: Awake and OnEnable for what is active.
		internal void EnterScene()
		{
			var all = new List<GameObject>();
			Collect(transform, all);
			foreach (var g in all) { if (!g.mInScene) { g.mInScene = true; g.mIsAsset = false; sScene.Add(g); } }
			foreach (var g in all) if (g.activeInHierarchy) g.ActivateComponents();
		}
		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), all);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)mComponents[0]; } }
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
		/// others.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is accepted as a tag and null becomes Untagged, while Unity raises an error
		/// for a tag not defined in the Tag Manager.
		/// </summary>
		public string tag { get { return mTag; } set { mTag = value ?? "Untagged"; } }
		public bool CompareTag(string t) { return mTag == t; }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) if (!t.gameObject.mActiveSelf) return false;
				return mInScene;
			}
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Only this object's own flag is set here, while Unity's SetActiveRecursively also sets
		/// the flag on every descendant.
		/// </summary>
		[Obsolete] public void SetActiveRecursively(bool state) { SetActive(state); }

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			var wasActive = activeInHierarchy;
			var before = wasActive ? ActiveSubtree() : null;
			mActiveSelf = value;
			if (!mInScene) return;
			if (!wasActive && activeInHierarchy) foreach (var g in ActiveSubtree()) g.ActivateComponents();
			else if (wasActive && !activeInHierarchy) foreach (var g in before) g.DeactivateComponents();
		}
		internal List<GameObject> ActiveSubtree()
		{
			var list = new List<GameObject>();
			Walk(transform, list);
			return list;
		}
		static void Walk(Transform t, List<GameObject> list)
		{
			if (!t.gameObject.mActiveSelf) return;
			list.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), list);
		}
		internal void ActivateComponents()
		{
			foreach (var c in mComponents.ToList())
			{
				if (mDestroyed || !activeInHierarchy) return;
				c.OnActivated();
			}
		}
		internal void DeactivateComponents() { foreach (var c in mComponents.ToList()) c.OnDeactivated(); }

		// ---- components ----
		internal void AttachComponent(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (mInScene && activeInHierarchy) c.OnActivated();
			return c;
		}
		internal void RemoveComponent(Component c) { mComponents.Remove(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (var c in mComponents) if (!c.mDestroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) { return mComponents.Where(c => !c.mDestroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var result = new List<Component>();
			CollectChildren(transform, type, includeInactive, result);
			return result.ToArray();
		}
		static void CollectChildren(Transform t, Type type, bool includeInactive, List<Component> result)
		{
			var g = t.gameObject;
			if (!includeInactive && !g.mActiveSelf) return;
			result.AddRange(g.GetComponents(type));
			for (int i = 0; i < t.childCount; i++) CollectChildren(t.GetChild(i), type, includeInactive, result);
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy && t.gameObject.mInScene) continue;
				var c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var result = new List<T>();
			for (var t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy || !t.gameObject.mInScene) result.AddRange(t.gameObject.GetComponents<T>());
			return result.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in mComponents.ToList())
			{
				var b = c as MonoBehaviour;
				if (b == null || b.mDestroyed) continue;
				if (b.InvokeMessage(methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored and no missing-receiver error is ever logged here,
			// unlike Unity with RequireReceiver.
			for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// As in SendMessageUpwards, the options argument is ignored here and a missing
			// receiver is never reported.
			foreach (var g in ActiveSubtree()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		// ---- find ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			var parts = name.Trim('/').Split('/');
			foreach (var g in SceneObjects())
			{
				if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				var t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && name.StartsWith("/") && t.parent != null) ok = false;
				if (ok) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return SceneObjects().Where(g => g.mTag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// Cylinder, Plane and Quad get a BoxCollider here, while Unity gives a Cylinder a
			// CapsuleCollider and a Plane or Quad a MeshCollider, and also assigns a mesh and
			// material.
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Capsule) go.AddComponent<CapsuleCollider>();
			else go.AddComponent<BoxCollider>();
			return go;
		}

		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			if (mInScene && activeInHierarchy) foreach (var g in ActiveSubtree()) g.DeactivateComponents();
			DestroyTree();
			var p = transform.parent;
			if (p != null) p.DetachChild(transform);
		}
		void DestroyTree()
		{
			var t = transform;
			for (int i = t.childCount - 1; i >= 0; i--) t.GetChild(i).gameObject.DestroyTree();
			foreach (var c in mComponents.ToList()) c.DestroyedWithObject();
			mDestroyed = true;
			sScene.Remove(this);
		}
	}
}
