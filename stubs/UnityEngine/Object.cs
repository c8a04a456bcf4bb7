// Stand-in for Unity's Object: names, instance ids, Instantiate, deferred Destroy and the rule that a destroyed object == null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int sNextId;
		readonly int mInstanceId = ++sNextId;
		internal bool mDestroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return mInstanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			var o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}
		public override int GetHashCode() { return mInstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return CloneAny(original, null, null, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneAny(original, position, rotation, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return CloneAny(original, position, rotation, parent, true); }
		public static Object Instantiate(Object original, Transform parent) { return CloneAny(original, null, null, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return CloneAny(original, null, null, parent, instantiateInWorldSpace); }
		public static T Instantiate<T>(T original) where T : Object { return (T)CloneAny(original, null, null, null, false); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)CloneAny(original, position, rotation, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneAny(original, null, null, parent, false); }

		static Object CloneAny(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject;
			var comp = original as Component;
			if (go == null && comp == null)
			{
				var copy = (Object)original.MemberwiseClone();
				copy.SetFreshId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var sourceGo = go ?? comp.gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = GameObjectCloner.Clone(sourceGo, map);
			clone.name = sourceGo.name + "(Clone)";
			var t = clone.transform;
			if (parent != null) t.SetParent(parent, worldStays);
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			clone.EnterScene();
			if (go != null) return clone;
			Object mapped;
			return map.TryGetValue(comp, out mapped) ? mapped : null;
		}

		void SetFreshId()
		{
			typeof(Object).GetField("mInstanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, ++sNextId);
			mDestroyed = false;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}
		internal virtual void DestroyNow() { mDestroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.mKeepOnLoad = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach (var go in GameObject.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (var c in go.mComponents)
				{
					if (!type.IsInstanceOfType(c)) continue;
					var b = c as Behaviour;
					if (b != null && !b.enabled) continue;
					result.Add(c);
				}
			}
			return result.ToArray();
		}
	}

	// Copies a GameObject hierarchy with its components and their serialized field values, as Unity's Instantiate does.
	internal static class GameObjectCloner
	{
		public static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = CloneShell(source, null, map);
			foreach (var pair in map.ToList())
			{
				var src = pair.Key as Component;
				if (src == null || src is Transform) continue;
				CopyFields(src, (Component)pair.Value, map);
			}
			return clone;
		}

		static GameObject CloneShell(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.mActiveSelf = source.mActiveSelf;
			var st = source.transform;
			var t = go.transform;
			map[st] = t;
			if (parent != null) t.AttachTo(parent);
			t.SetLocalRaw(st.localPosition, st.localRotation, st.localScale);
			foreach (var c in source.mComponents)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachComponent(nc);
				map[c] = nc;
				var b = c as Behaviour;
				if (b != null) ((Behaviour)nc).mEnabled = b.mEnabled;
			}
			for (int i = 0; i < st.childCount; i++) CloneShell(st.GetChild(i).gameObject, t, map);
			return go;
		}

		// Game scripts keep their serialized fields, as Unity's rules say; the engine's and plug-ins' stand-in components keep
		// all their state (Unity copies a built-in component's native state whole), deep-copied so the clone owns it.
		public static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			var seen = new Dictionary<object, object>(ReferenceComparer.Instance);
			for (var type = src.GetType(); type != null && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				bool whole = type.Assembly == typeof(Object).Assembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (whole ? typeof(Delegate).IsAssignableFrom(f.FieldType) : !IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0, whole, seen));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (f.IsPublic) return true;
			return f.IsDefined(typeof(SerializeField), true);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool whole, Dictionary<object, object> seen)
		{
			if (value == null) return null;
			var uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || value is Delegate || depth > 8) return value;
			object done;
			if (seen.TryGetValue(value, out done)) return done;
			var arr = value as Array;
			if (arr != null)
			{
				var na = Array.CreateInstance(type.GetElementType(), arr.Length);
				seen[value] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1, whole, seen), i);
				return na;
			}
			if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				var copy = Activator.CreateInstance(type);
				seen[value] = copy;
				var dict = value as IDictionary;
				if (dict != null) foreach (DictionaryEntry e in dict) ((IDictionary)copy)[CopyValue(e.Key, map, depth + 1, whole, seen)] = CopyValue(e.Value, map, depth + 1, whole, seen);
				else foreach (var item in (IList)value) ((IList)copy).Add(CopyValue(item, map, depth + 1, whole, seen));
				return copy;
			}
			bool engineOwned = whole && type.Assembly == typeof(Object).Assembly;
			if (engineOwned || (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null))
			{
				var copy = engineOwned ? System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type) : Activator.CreateInstance(type);
				seen[value] = copy;
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (engineOwned || IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1, whole, seen));
				return copy;
			}
			return value;
		}

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
