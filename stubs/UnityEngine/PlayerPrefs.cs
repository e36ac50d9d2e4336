// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in a plain text file (one "type<TAB>key<TAB>value" a line).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Values live in one static dictionary that Open replaces with a file's contents. Writes reach
	/// that file through Save, or through the end-of-frame Flush when something changed, whereas
	/// Unity itself writes on quit. With no path set, Save only resets the changed flag.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> prefs = new Dictionary<string, object>();
		private static bool changed;
		internal static string path;

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		private static void Set(string key, object value)
		{
			prefs[key] = value;
			changed = true;
		}

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			changed |= prefs.Remove(key);
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			changed = true;
		}

		public static void Save()
		{
			changed = false;
			if (path == null)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in prefs)
			{
				string type = pair.Value is int ? "int" : (pair.Value is float ? "float" : "string");
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(path, text.ToString());
		}

		// Called at the end of each frame.
		internal static void Flush()
		{
			if (changed)
			{
				Save();
			}
		}

		// Sets the file (null: memory only) and loads what it holds.
		internal static void Open(string file)
		{
			path = file;
			prefs.Clear();
			changed = false;
			if (file == null || !File.Exists(file))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				if (parts[0] == "int")
				{
					prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "float")
				{
					prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				}
				else
				{
					prefs[key] = value;
				}
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : (c == 'n' ? '\n' : (c == 'r' ? '\r' : c));
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
