// Stand-in for Unity's PlayerPrefs: kept in a file under Application.DataFolder, written on Save and when the player quits.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		static string FilePath { get { return Path.Combine(Application.DataFolder, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (sValues == null) Reload();
				return sValues;
			}
		}

		/// <summary>Reads the file again, as a new launch of the player does.</summary>
		public static void Reload()
		{
			sValues = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			var stored = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
			foreach (var kv in stored)
			{
				var t = kv.Value[0]; var v = kv.Value[1];
				if (t == "i") sValues[kv.Key] = int.Parse(v);
				else if (t == "f") sValues[kv.Key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
				else sValues[kv.Key] = v;
			}
		}

		public static void Save()
		{
			var stored = new Dictionary<string, string[]>();
			foreach (var kv in Values)
			{
				if (kv.Value is int) stored[kv.Key] = new[] { "i", kv.Value.ToString() };
				else if (kv.Value is float) stored[kv.Key] = new[] { "f", ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) };
				else stored[kv.Key] = new[] { "s", (string)kv.Value };
			}
			Directory.CreateDirectory(Application.DataFolder);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}
}
