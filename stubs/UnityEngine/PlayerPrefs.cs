// Stand-in for the Unity engine's PlayerPrefs: the values are kept in PlayerPrefs.json under
// Application.persistentDataPath and written through on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, JsonElement> values;

        static string file
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, JsonElement> prefs
        {
            get
            {
                // The file is read again whenever Application.persistentDataPath changes, so each
                // data path has its own values; Unity keeps prefs in a per-platform store instead.
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void set(string key, object value)
        {
            prefs[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetInt(string key, int value)
        {
            set(key, value);
        }

        public static void SetString(string key, string value)
        {
            set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement element;
            return prefs.TryGetValue(key, out element) && element.ValueKind == JsonValueKind.Number ? element.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement element;
            return prefs.TryGetValue(key, out element) && element.ValueKind == JsonValueKind.String ? element.GetString() : defaultValue;
        }
    }
}
