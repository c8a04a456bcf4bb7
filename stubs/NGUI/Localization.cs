// Stand-in for NGUI's Localization: texts by key for the selected language, loaded from a CSV or key = value TextAsset; Get returns the text, else the key.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Setting language loads that language's column of Resources/Localization (CSV: KEY,<language>,...) or else Resources/<language>
// (key = value lines); Set and LoadCSV load dictionaries directly.
public static class Localization
{
	public delegate void OnLocalizeNotification();

	/// <summary>
	/// This stub never sets this to true, unlike NGUI, which sets it once a dictionary has been
	/// loaded.
	/// </summary>
	public static bool localizationHasBeenSet = false;
	public static OnLocalizeNotification onLocalize;

	static readonly Dictionary<string, Dictionary<string, string>> sLanguages = new Dictionary<string, Dictionary<string, string>>();
	static readonly Dictionary<string, string> sOverrides = new Dictionary<string, string>();
	static Dictionary<string, string> sCurrent;
	/// <summary>
	/// This stub keeps the selected language only in memory, unlike NGUI, which saves it to
	/// PlayerPrefs under "Language" and reads it back from there when nothing is selected yet.
	/// </summary>
	static string sLanguage;
	static bool sCsvTried;

	public static string[] knownLanguages
	{
		get { TryLoadCsv(); var names = new string[sLanguages.Count]; sLanguages.Keys.CopyTo(names, 0); return names; }
	}

	public static string language
	{
		get
		{
			if (sLanguage == null)
			{
				var known = knownLanguages;
				if (known.Length > 0) Select(known[0]);
			}
			return sLanguage ?? "";
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == sLanguage) return;
			if (!LoadDictionary(value)) Debug.LogWarning("Localization: no texts for language " + value);
			Select(value);
		}
	}

	public static Dictionary<string, string> dictionary
	{
		get { if (sCurrent == null) { var l = language; } return sCurrent ?? new Dictionary<string, string>(); }
	}

	// Makes the texts of a language known (from the CSV, else its own text asset); true when there are some.
	public static bool LoadDictionary(string languageName)
	{
		if (string.IsNullOrEmpty(languageName)) return false;
		if (sLanguages.ContainsKey(languageName)) return true;
		TryLoadCsv();
		if (sLanguages.ContainsKey(languageName)) return true;
		var asset = Resources.Load<TextAsset>(languageName);
		if (asset == null) return false;
		var text = asset.text;
		if (text.StartsWith("KEY,", StringComparison.OrdinalIgnoreCase)) return LoadCSV(asset) && sLanguages.ContainsKey(languageName);
		sLanguages[languageName] = ParseKeyValues(text);
		return true;
	}

	static void TryLoadCsv()
	{
		if (sCsvTried) return;
		sCsvTried = true;
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset != null) LoadCSV(asset);
	}

	// A dictionary given as it is, for one language, which becomes the selected one.
	public static void Set(string languageName, Dictionary<string, string> dict)
	{
		sLanguages[languageName] = new Dictionary<string, string>(dict ?? new Dictionary<string, string>());
		sLanguage = null;
		Select(languageName);
	}

	// One text for one key, whatever the language.
	public static void Set(string key, string value)
	{
		if (value == null) sOverrides.Remove(key); else sOverrides[key] = value;
	}

	public static bool LoadCSV(TextAsset asset) { return asset != null && LoadCSV(asset.text); }
	public static bool LoadCSV(byte[] bytes) { return bytes != null && LoadCSV(Encoding.UTF8.GetString(bytes)); }
	public static bool LoadCSV(string text)
	{
		var rows = ParseCsv(text ?? "");
		if (rows.Count == 0 || rows[0].Count < 2 || !string.Equals(rows[0][0].Trim(), "KEY", StringComparison.OrdinalIgnoreCase)) return false;
		var header = rows[0];
		for (int c = 1; c < header.Count; c++)
		{
			var name = header[c].Trim();
			if (name.Length == 0) continue;
			Dictionary<string, string> dict;
			if (!sLanguages.TryGetValue(name, out dict)) sLanguages[name] = dict = new Dictionary<string, string>();
			for (int r = 1; r < rows.Count; r++)
			{
				var row = rows[r];
				if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
				dict[row[0]] = c < row.Count ? Unescape(row[c]) : "";
			}
		}
		if (sLanguage != null && sLanguages.ContainsKey(sLanguage)) sCurrent = sLanguages[sLanguage];
		return true;
	}

	static void Select(string languageName)
	{
		Dictionary<string, string> dict;
		sCurrent = sLanguages.TryGetValue(languageName, out dict) ? dict : new Dictionary<string, string>();
		sLanguage = languageName;
		foreach (var loc in UnityEngine.Object.FindObjectsOfType<UILocalize>()) loc.OnLocalize();
		if (onLocalize != null) onLocalize();
	}

	public static string Get(string key)
	{
		if (key == null) return null;
		string val;
		if (sOverrides.TryGetValue(key, out val)) return val;
		if (sCurrent == null) { var l = language; }
		if (sCurrent != null && sCurrent.TryGetValue(key, out val)) return val;
		return key;
	}

	public static bool Exists(string key)
	{
		if (key == null) return false;
		if (sCurrent == null) { var l = language; }
		return sOverrides.ContainsKey(key) || (sCurrent != null && sCurrent.ContainsKey(key));
	}

	// Forgets every loaded text and the selected language (for a fresh start).
	public static void Clear()
	{
		sLanguages.Clear();
		sOverrides.Clear();
		sCurrent = null;
		sLanguage = null;
		sCsvTried = false;
		localizationHasBeenSet = false;
	}

	static string Unescape(string s) { return s.Replace("\\n", "\n"); }

	static Dictionary<string, string> ParseKeyValues(string text)
	{
		var dict = new Dictionary<string, string>();
		foreach (var raw in text.Split('\n'))
		{
			var line = raw.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			dict[line.Substring(0, eq).Trim()] = Unescape(line.Substring(eq + 1).Trim());
		}
		return dict;
	}

	// Rows of fields; a field in double quotes may hold commas, line breaks and doubled quotes.
	static List<List<string>> ParseCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else field.Append(c);
				continue;
			}
			if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else { field.Append(c); any = true; }
		}
		if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}
}
