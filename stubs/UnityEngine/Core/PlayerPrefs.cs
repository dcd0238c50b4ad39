// Stands in for UnityEngine.PlayerPrefs (Unity engine core): kept in memory and saved as
// PlayerPrefs.json under Application.persistentDataPath (on Save, on Quit and at process exit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The PlayerPrefs stub never throws this. In Unity it is raised when setting a value would
    /// exceed the storage space allowed for preferences.
    /// </summary>
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static bool s_Dirty;
        static bool s_HookedExit;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!s_HookedExit) { s_HookedExit = true; AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (s_Dirty) Save(); }; }
                try
                {
                    if (File.Exists(FilePath))
                    {
                        var obj = JObject.Parse(File.ReadAllText(FilePath));
                        foreach (var p in obj.Properties())
                        {
                            switch (p.Value.Type)
                            {
                                case JTokenType.Integer: s_Values[p.Name] = p.Value.Value<int>(); break;
                                case JTokenType.Float: s_Values[p.Name] = p.Value.Value<float>(); break;
                                default: s_Values[p.Name] = p.Value.ToString(); break;
                            }
                        }
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs file could not be read: " + e.Message); }
                return s_Values;
            }
        }

        static void Set(string key, object value) { Values[key] = value; s_Dirty = true; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) s_Dirty = true; }
        public static void DeleteAll() { Values.Clear(); s_Dirty = true; Save(); }

        public static void Save()
        {
            if (s_Values == null) return;
            try
            {
                var obj = new JObject();
                foreach (var kv in s_Values)
                {
                    if (kv.Value is int i) obj[kv.Key] = i;
                    else if (kv.Value is float f) obj[kv.Key] = new JValue((double)f);
                    else obj[kv.Key] = (string)kv.Value;
                }
                File.WriteAllText(FilePath, obj.ToString(Formatting.Indented));
                s_Dirty = false;
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs file could not be written: " + e.Message); }
        }

        internal static void ResetMemory() { s_Values = new Dictionary<string, object>(); s_Dirty = false; }
    }
}
