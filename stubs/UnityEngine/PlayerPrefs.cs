// Stands in for the engine's UnityEngine.PlayerPrefs: typed preferences kept in PlayerPrefs.json in
// Application.persistentDataPath, written at each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // Values are stored as "i:" (int) or "s:" (string) followed by the value.
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Unlike the engine, which writes preferences to disk on PlayerPrefs.Save or when the
            // application quits, this stub rewrites the whole file from memory at every Set and at
            // every DeleteKey that removed a key.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        static string Get(string key, string kind)
        {
            string value;
            return Values.TryGetValue(key, out value) && value.StartsWith(kind) ? value.Substring(2) : null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        public static int GetInt(string key)
        {
            string value = Get(key, "i:");
            return value != null ? int.Parse(value) : 0;
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static string GetString(string key)
        {
            return Get(key, "s:") ?? "";
        }
    }
}
