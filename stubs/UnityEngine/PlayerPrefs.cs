// Stand-in for UnityEngine's PlayerPrefs (not Unity's code): a key/value file at $UNITY_PREFS_PATH (default ~/.runner-game.prefs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Data loads the file once into one dictionary, each line holding a type letter, key and value
	/// split by tabs; Save alone writes back, through a .tmp file moved over the old one.
	/// </summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_Data;   // loaded on first use

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PREFS_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runner-game.prefs") : p;
			}
		}

		static Dictionary<string, object> Data
		{
			get
			{
				if (s_Data != null) return s_Data;
				s_Data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						string key = Unescape(f[1]), v = Unescape(f[2]);
						if (f[0] == "i") s_Data[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (f[0] == "f") s_Data[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else s_Data[key] = v;
					}
				return s_Data;
			}
		}
		// The next use reads the file again (Host.Reset).
		internal static void Forget() { s_Data = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void DeleteAll() { Data.Clear(); }

		/// <summary>
		/// Unity also writes preferences when the application quits, which this class does not do.
		/// </summary>
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string path = FilePath, tmp = path + ".tmp";
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, path, true);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
