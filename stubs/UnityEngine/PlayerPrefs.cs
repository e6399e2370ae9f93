// A stand-in for the Unity engine, written for this project: PlayerPrefs kept in a text file
// (PLAYERPREFS_FILE, else PlayerPrefs.txt in the working directory), written as it changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        private static string _loadedPath;

        private static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt") : path;
            }
        }

        private static Dictionary<string, object> Load()
        {
            var path = FilePath;
            if (path == _loadedPath) return Values;
            _loadedPath = path;
            Values.Clear();
            if (!File.Exists(path)) return Values;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[1]);
                var value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: Values[key] = value; break;
                }
            }
            return Values;
        }

        private static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                var type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                var value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(_loadedPath, sb.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\\' || i + 1 == text.Length) { sb.Append(text[i]); continue; }
                var c = text[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Load().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Load()[key] = value;
            // Each change rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static bool HasKey(string key) { return Load().ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Load().Remove(key)) Save();
        }
    }
}
