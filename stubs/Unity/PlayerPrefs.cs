// Stands in for the Unity engine: PlayerPrefs, kept in one file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _loadedFrom;

        static string FilePath { get { return Path.Combine(StandIn.PersistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                    Load();
                return _values;
            }
        }

        static void Load()
        {
            _values = new Dictionary<string, object>();
            _loadedFrom = FilePath;
            if (!File.Exists(_loadedFrom))
                return;
            foreach (string line in File.ReadAllLines(_loadedFrom))
            {
                string[] parts = line.Split('|');
                if (parts.Length != 3)
                    continue;
                string key = Uri.UnescapeDataString(parts[1]);
                string value = Uri.UnescapeDataString(parts[2]);
                if (parts[0] == "i")
                    _values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f")
                    _values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else
                    _values[key] = value;
            }
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('|').Append(Uri.EscapeDataString(pair.Key)).Append('|').Append(Uri.EscapeDataString(value)).Append('\n');
            }
            Directory.CreateDirectory(StandIn.PersistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>
        /// Every change is written to disk at once; Unity keeps changes in memory until Save or a
        /// normal quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        // StandIn.Reset: forget what was read; the next call reads the file under the current persistent folder.
        internal static void Reset()
        {
            _values = null;
            _loadedFrom = null;
        }
    }
}
