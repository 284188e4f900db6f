// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in a JSON file under the data root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Each set and each successful delete writes the whole JSON file at once, unlike Unity, which
    /// keeps changes in memory until Save or application quit.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.dataRoot, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (ScriptableObject.constructing)
                    throw new InvalidOperationException("PlayerPrefs is not allowed to be called from a ScriptableObject constructor, call it in OnEnable instead.");
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                    loadedFrom = file;
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
