// Stand-in for Unity's UnityEngine.PlayerPrefs (engine, not available here): kept in a file under
// Application.persistentDataPath, loaded on first use, written on Save and on Engine.Quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		/// <summary>
		/// Unity's PlayerPrefs has no such call. This drops the loaded keys without saving them, so
		/// values set since the last Save are lost and the next read loads the file again.
		/// </summary>
		internal static void ResetCache() { _prefs = null; }

		// Each key is stored as [type, value]: "int", "float" or "string".
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (_prefs != null)
					return _prefs;
				_prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (KeyValuePair<string, string[]> e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
					{
						if (e.Value[0] == "int")
							_prefs[e.Key] = int.Parse(e.Value[1], CultureInfo.InvariantCulture);
						else if (e.Value[0] == "float")
							_prefs[e.Key] = float.Parse(e.Value[1], CultureInfo.InvariantCulture);
						else
							_prefs[e.Key] = e.Value[1];
					}
				return _prefs;
			}
		}

		public static void Save()
		{
			var data = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, object> e in Prefs)
			{
				string type = e.Value is int ? "int" : e.Value is float ? "float" : "string";
				data[e.Key] = new[] { type, System.Convert.ToString(e.Value, CultureInfo.InvariantCulture) };
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void DeleteKey(string key) { Prefs.Remove(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static void SetInt(string key, int value) { Prefs[key] = value; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

		public static void SetFloat(string key, float value) { Prefs[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetString(string key, string value) { Prefs[key] = value; }
	}
}
