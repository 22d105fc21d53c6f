// Part of the plain stand-in of the Unity engine: PlayerPrefs. Values live in memory; Save() writes them to
// "playerprefs.json" in PlayerPrefs.Folder (environment variable PLAYERPREFS_DIR, else "GamePrefs" under the
// user's local application data). Setting Folder, or EngineHost.Reset, reloads them from that folder's file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        private sealed class Stored
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        /// <summary>
        /// The lock lets these methods run on any thread, unlike Unity, where PlayerPrefs may only
        /// be called from the main thread.
        /// </summary>
        private static readonly object sync = new object();
        private static string folder;
        private static Dictionary<string, object> values;

        public static string Folder
        {
            get => folder ??= string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR"))
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamePrefs")
                : Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
            set { folder = value; Reload(); }
        }

        private static string FilePath => Path.Combine(Folder, FileName);

        /// <summary>Reads the values from the folder's file (none if there is no file).</summary>
        internal static void Reload()
        {
            lock (sync)
            {
                values = new Dictionary<string, object>();
                var path = FilePath;
                if (!File.Exists(path)) return;
                try
                {
                    var stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(path), jsonOptions) ?? new Stored();
                    foreach (var e in stored.ints ?? new Dictionary<string, int>()) values[e.Key] = e.Value;
                    foreach (var e in stored.floats ?? new Dictionary<string, float>()) values[e.Key] = e.Value;
                    foreach (var e in stored.strings ?? new Dictionary<string, string>()) values[e.Key] = e.Value;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
                }
            }
        }

        private static Dictionary<string, object> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        private static T Get<T>(string key, T defaultValue) { lock (sync) return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        private static void Set(string key, object value) { lock (sync) Values[key] = value; }

        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static bool HasKey(string key) { lock (sync) return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { lock (sync) Values.Remove(key); }

        /// <summary>
        /// Nothing in this file writes the file except this call, unlike Unity, which also writes
        /// PlayerPrefs to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            lock (sync)
            {
                var stored = new Stored();
                foreach (var e in Values)
                    switch (e.Value)
                    {
                        case int i: stored.ints[e.Key] = i; break;
                        case float f: stored.floats[e.Key] = f; break;
                        case string s: stored.strings[e.Key] = s; break;
                    }
                Directory.CreateDirectory(Folder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(stored, jsonOptions));
            }
        }
    }
}
