// Stand-in for UnityEngine (the engine): PlayerPrefs, kept in Host.DataPath/playerprefs.json and written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine {

	public sealed class PlayerPrefs {
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Host.DataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values {
			get {
				string file = FilePath;
				if (values != null && loadedFrom == file) return values;
				values = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file)) {
					try {
						foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(file))) {
							if (p.Value.Type == JTokenType.Integer) values[p.Key] = (int)p.Value;
							else if (p.Value.Type == JTokenType.Float) values[p.Key] = (float)p.Value;
							else if (p.Value.Type == JTokenType.String) values[p.Key] = (string)p.Value;
						}
					} catch (Exception e) {
						Host.Report(e, "reading " + file);
					}
				}
				return values;
			}
		}

		internal static void Unload () {
			values = null;
			loadedFrom = null;
		}

		public static int GetInt (string key, int defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values[key] = value;
			// Each set or delete writes the file at once, unlike Unity, which keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		public static string GetString (string key, string defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString (string key, string value) {
			Values[key] = value ?? "";
			Save();
		}

		public static void DeleteKey (string key) {
			Values.Remove(key);
			Save();
		}

		public static void Save () {
			JObject o = new JObject();
			foreach (KeyValuePair<string, object> p in Values) o[p.Key] = JToken.FromObject(p.Value);
			try {
				Directory.CreateDirectory(Host.DataPath);
				string tmp = FilePath + ".tmp";
				File.WriteAllText(tmp, o.ToString());
				File.Move(tmp, FilePath, true);
			} catch (Exception e) {
				Host.Report(e, "writing " + FilePath);
			}
		}
	}
}
