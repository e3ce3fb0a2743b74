// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file (the device storage; path set through EngineHost.PlayerPrefsPath).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "playerprefs.json");

		internal static string FilePath
		{
			get { return path; }
			set { path = value; values = null; }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
					{
						var v = p.Value;
						values[p.Name] = v.Type == JTokenType.Integer ? (object)v.Value<int>() : v.Type == JTokenType.Float ? (object)v.Value<float>() : v.Value<string>();
					}
				return values;
			}
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

		public static void DeleteAll() { Values.Clear(); Save(); }

		/// <summary>Every change is written at once as well, so Save only repeats that.</summary>
		public static void Save()
		{
			var dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			var json = new JObject();
			foreach (var pair in Values) json[pair.Key] = JToken.FromObject(pair.Value);
			File.WriteAllText(path, json.ToString(Formatting.Indented));
		}

		/// <summary>
		/// Unity keeps set values in memory and writes them to disk on Save or when the application
		/// quits. This stub rewrites the whole file on every set and on every delete that removes
		/// something.
		/// </summary>
		private static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}
	}
}
