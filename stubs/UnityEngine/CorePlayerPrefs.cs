// Stand-in for Unity's PlayerPrefs: kept in memory and written to the file named by PLAYERPREFS_FILE
// (default playerprefs.txt in the working folder), so progress survives a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static SortedDictionary<string, object> values;
		static bool dirty;
		static string loadedPath;

		public static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static SortedDictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new SortedDictionary<string, object>(StringComparer.Ordinal);
				// The path is read once, on the first access. Setting PLAYERPREFS_FILE later
				// changes FilePath, but Flush keeps writing to the file first loaded until Reload
				// clears the cache.
				loadedPath = FilePath;
				if (File.Exists(loadedPath))
					foreach (string line in File.ReadAllLines(loadedPath, Encoding.UTF8))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3) continue;
						string key = Unescape(parts[1]), text = Unescape(parts[2]);
						if (parts[0] == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
						else if (parts[0] == "float") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
						else values[key] = text;
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		static void Set(string key, object value) { Values[key] = value; dirty = true; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
		public static void DeleteAll() { Values.Clear(); dirty = true; }
		public static void Save() { dirty = true; Flush(); }

		/// <summary>The saved entries as the file holds them: type, key and value, one a line.</summary>
		public static IEnumerable<string> Lines()
		{
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				yield return type + "\t" + Escape(kv.Key) + "\t" + Escape(text);
			}
		}

		internal static void Flush()
		{
			if (!dirty || values == null) return;
			dirty = false;
			File.WriteAllLines(loadedPath, Lines(), Encoding.UTF8);
		}

		internal static void Reload() { Flush(); values = null; dirty = false; }
	}
}
