// Part of the Unity engine stand-in: PlayerPrefs, kept in a file under Application.persistentDataPath (written on every change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, object> values;
		static string loadedFrom;

		// Values are read from the file of the current persistentDataPath (again when that path changes).
		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, FileName);
				if (values == null || loadedFrom != path)
				{
					values = Read(path);
					loadedFrom = path;
				}
				return values;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		/// <summary>
		/// The caller must always pass defaultValue here, unlike Unity, where it defaults to 0.
		/// </summary>
		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		// A value kept under another type answers with the default, as in Unity.
		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(loadedFrom, text.ToString());
		}

		// Drops the values in memory; they are read again from the file when next used.
		internal static void Reload()
		{
			values = null;
			loadedFrom = null;
		}

		static Dictionary<string, object> Read(string path)
		{
			Dictionary<string, object> read = new Dictionary<string, object>();
			if (!File.Exists(path))
				return read;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				if (parts[0] == "i")
					read[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f")
					read[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					read[key] = value;
			}
			return read;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					result.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
					result.Append(s[i]);
			}
			return result.ToString();
		}
	}
}
