// Stands in for Unity's PlayerPrefs: keys in memory; Save writes them to PlayerPrefs.txt in the working directory, and the first use reads that file back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
namespace UnityEngine {
	public static class PlayerPrefs {
		/// <summary>
		/// Unity keeps the keys in a per-platform store, such as the registry on Windows, not in a
		/// text file.
		/// </summary>
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;
		static Dictionary<string, object> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, object>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] part = line.Split('\t');
							prefs[part[1]] = part[0] == "int" ? int.Parse(part[2]) : part[0] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
						}
					}
				}
				return prefs;
			}
		}
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return Prefs.TryGetValue(key, out object value) && value is int i ? i : 0; }
		public static float GetFloat(string key) { return Prefs.TryGetValue(key, out object value) && value is float f ? f : 0f; }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out object value) && value is string s ? s : string.Empty; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteAll() { prefs = new Dictionary<string, object>(); }
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pref in Prefs) {
				string type = pref.Value is int ? "int" : pref.Value is float ? "float" : "string";
				lines.Add(type + "\t" + pref.Key + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", pref.Value));
			}
			File.WriteAllLines(file, lines);
		}
	}
}
