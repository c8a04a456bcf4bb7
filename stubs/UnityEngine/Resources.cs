// Stand-in for Unity's Resources: prefabs built from the game's data files (Resources/<name>.json), text assets from files,
// missing art as a blank placeholder of the asked type, else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which returns null when no asset exists at the path, a Texture, AudioClip,
	/// Material, Mesh or AnimationClip request reaching this branch gets a new blank object named
	/// after the path.
	/// </summary>
	public static class Resources
	{
		/// <summary>Set by the host: the folder of the game's Resources (env GAME_RESOURCES_DIR; default: Resources beside the program).</summary>
		public static string RootFolder = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR")
			?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		static readonly string[] sTextExtensions = { ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
		static readonly Type[] sArtTypes = { typeof(Texture), typeof(AudioClip), typeof(Material), typeof(Mesh), typeof(AnimationClip) };
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		internal static void ClearCache() { sCache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var key = systemTypeInstance.FullName + ":" + path;
			Object cached;
			if (sCache.TryGetValue(key, out cached) && cached) return cached;
			var result = LoadUncached(path, systemTypeInstance);
			if (result != null) sCache[key] = result;
			return result;
		}

		static Object LoadUncached(string path, Type type)
		{
			var file = Path.Combine(RootFolder, path);
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".json"))
				return PrefabLoader.Load(file + ".json", Path.GetFileName(path));
			if (typeof(Component).IsAssignableFrom(type))
			{
				var prefab = Load(path, typeof(GameObject)) as GameObject;
				return prefab == null ? null : prefab.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				var text = sTextExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
				if (text != null) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(text));
			}
			if (sArtTypes.Any(a => a.IsAssignableFrom(type) || type.IsSubclassOf(a)) && type != typeof(Object))
			{
				var concrete = type == typeof(Texture) ? typeof(Texture2D) : type;
				var asset = concrete == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(concrete, true);
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var folder = Path.Combine(RootFolder, path);
			if (!Directory.Exists(folder)) return new T[0];
			return Directory.GetFiles(folder).Select(f => Path.Combine(path, Path.GetFileNameWithoutExtension(f)))
				.Distinct().Select(p => Load<T>(p)).Where(o => o != null).ToArray();
		}

		/// <summary>
		/// Does nothing in this stub, while Unity frees the asset's loaded data.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// Reports done at once, while in Unity the unload runs asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
