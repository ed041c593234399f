// Stands in for UnityEngine.PlayerPrefs: kept as JSON in a file in Engine.DataFolder, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string FilePath => Path.Combine(Engine.DataFolder, "PlayerPrefs.json");

        internal static void Read() => store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(store));

        public static int GetInt(string key, int defaultValue = 0) => store.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        // The code sets no float, so none is kept.
        public static float GetFloat(string key, float defaultValue = 0f) => defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => store.Ints.ContainsKey(key) || store.Strings.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(store.Ints, key, value);
        public static void SetString(string key, string value) => Set(store.Strings, key, value);

        // A key holds one value of one type.
        static void Set<T>(Dictionary<string, T> table, string key, T value)
        {
            store.Ints.Remove(key); store.Strings.Remove(key);
            table[key] = value;
            Save();
        }
    }
}
