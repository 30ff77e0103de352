// Plain stand-in of the Unity engine: PlayerPrefs, typed values in memory saved to a file in $PREFS_DIR.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unity keeps prefs in the registry or a platform preferences file; this stub keeps them in
	/// memory and writes a tab-separated prefs.txt only on Save or on quit.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		internal static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PREFS_DIR");
				if (!string.IsNullOrEmpty(dir)) return dir;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity-standin-prefs");
			}
		}

		internal static string FilePath { get { return Path.Combine(Folder, "prefs.txt"); } }

		internal static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) values = Load();
				return values;
			}
		}

		internal static void Unload() { values = null; }

		static Dictionary<string, object> Load()
		{
			var read = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return read;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				int i; float f;
				if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) read[key] = i;
				else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) read[key] = f;
				else if (parts[0] == "s") read[key] = text;
			}
			return read;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var b = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 == s.Length) { b.Append(c); continue; }
				char n = s[++i];
				b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return b.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (key != null) Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (values == null) return;
			var b = new StringBuilder();
			foreach (var kv in values.OrderBy(p => p.Key, StringComparer.Ordinal))
			{
				string tag = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(tag).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(Folder);
			string temp = FilePath + ".tmp";
			File.WriteAllText(temp, b.ToString(), new UTF8Encoding(false));
			if (File.Exists(FilePath)) File.Delete(FilePath);
			File.Move(temp, FilePath);
		}

		internal static void SaveOnQuit() { Save(); }
	}

	public static partial class StandIn
	{
		public static IDictionary<string, object> Prefs
		{
			get { return new SortedDictionary<string, object>(PlayerPrefs.Values, StringComparer.Ordinal); }
		}

		public static string PrefsFile { get { return PlayerPrefs.FilePath; } }

		public static void ReloadPrefs() { PlayerPrefs.Unload(); }
	}
}
