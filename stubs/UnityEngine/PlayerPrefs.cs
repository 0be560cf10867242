// Stand-in for Unity's engine core (UnityEngine): PlayerPrefs kept in PlayerPrefs.json in the folder named by GAME_PREFS_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only ints and strings; Unity's PlayerPrefs also has GetFloat and SetFloat.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        private static Store store;

        private static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "prefs");
                }
                return Path.Combine(folder, "PlayerPrefs.json");
            }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    string file = FilePath;
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
        }

        public static void Save()
        {
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(Data, options));
        }
    }
}
