// Plain stand-in of the Unity engine: Application, Resources, Input and PlayerPrefs. Scenes and prefabs
// come from the host's registers (Host.RegisterScene, Host.RegisterPrefab); Input holds what the host sets;
// PlayerPrefs keeps its keys in a plain text file in the working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Application and Resources pass scene and prefab loads to Host, Input's keys and acceleration
    /// hold what the host sets, and PlayerPrefs reads its tab-separated file on first use and again
    /// whenever the working directory changes, writing it back only on Save.
    /// </summary>
    public enum KeyCode { None = 0, A = 97, C = 99, D = 100, S = 115, W = 119 }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Application
    {
        public static int loadedLevel => Host.loadedLevel;
        public static string loadedLevelName => Host.loadedLevelName;

        public static void LoadLevel(int index) => Host.LoadScene(index);
        public static void LoadLevel(string name) => Host.LoadScene(name);

        /// <summary>Loads at once; the operation is done when it is yielded.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Host.LoadScene(name);
            return new AsyncOperation { isDone = true };
        }

        /// <summary>
        /// Only logs the URL, where Unity asks the system to open it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.LoadPrefab(path);

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; private set; }
        public static DeviceOrientation deviceOrientation { get; private set; } = DeviceOrientation.LandscapeLeft;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>The host's setters.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        public static void SetAcceleration(Vector3 value) => acceleration = value;

        internal static void Reset()
        {
            keys.Clear();
            acceleration = Vector3.zero;
            deviceOrientation = DeviceOrientation.LandscapeLeft;
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.prefs";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string PathNow => Path.Combine(Environment.CurrentDirectory, FileName);

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != PathNow)
                {
                    loadedFrom = PathNow;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = value;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        /// <summary>
        /// Unity also saves the prefs on quit, but here only Save writes the file.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(PathNow, Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "\t" + p.Value));
        }
    }
}
