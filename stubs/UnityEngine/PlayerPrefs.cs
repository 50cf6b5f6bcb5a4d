// Stand-in for UnityEngine's PlayerPrefs (Unity engine API): in memory, kept in the player's save file (key<TAB>type<TAB>value lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }

		public static void Save() { write(); }

		// every key with its value as text, sorted by key (the player's save command)
		public static IEnumerable<KeyValuePair<string, string>> Entries()
		{
			List<string> keys = new List<string>(s_values.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string key in keys) yield return new KeyValuePair<string, string>(key, text(s_values[key]));
		}

		static void set(string key, object value)
		{
			s_values[key] = value;
			// Each set writes the whole save file at once in this stub, whereas Unity keeps
			// changes in memory until Save is called or the application quits.
			write();
		}

		static string text(object v)
		{
			if (v is float) return ((float)v).ToString("R", CultureInfo.InvariantCulture);
			if (v is int) return ((int)v).ToString(CultureInfo.InvariantCulture);
			return (string)v;
		}

		static string typeName(object v) { return v is int ? "int" : v is float ? "float" : "string"; }

		static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else {
					b.Append(c);
				}
			}
			return b.ToString();
		}

		static void write()
		{
			if (EngineHost.SavePath == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> e in Entries()) lines.Add(escape(e.Key) + "\t" + typeName(s_values[e.Key]) + "\t" + escape(e.Value));
			File.WriteAllLines(EngineHost.SavePath, lines);
		}

		// cleared, then read from the save file
		internal static void reload()
		{
			s_values.Clear();
			if (EngineHost.SavePath == null || !File.Exists(EngineHost.SavePath)) return;
			foreach (string line in File.ReadAllLines(EngineHost.SavePath)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = unescape(parts[0]), value = unescape(parts[2]);
				if (parts[1] == "int") s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[1] == "float") s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_values[key] = value;
			}
		}
	}
}
