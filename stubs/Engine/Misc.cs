/*
 * Stand-in of Unity's Debug, Random, Application, PlayerPrefs and SceneManager. The log goes to
 * Console.Out, a line a call; PlayerPrefs live in memory and, once Application.persistentDataPath
 * is set, in playerprefs.json there. The settable platform, quitRequested and loadedScene are for
 * the host.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[error] " + message);
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);    // max excluded
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        private static string dataPath;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool quitRequested;

        // Setting a path loads the PlayerPrefs kept there.
        public static string persistentDataPath
        {
            get { return dataPath; }
            set { dataPath = value; PlayerPrefs.Load(); }
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("[app] Quit");
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs = new Dictionary<string, object>();

        #region Get, set

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        // A value kept with another type gives the default, as in Unity.
        private static T Get<T>(string key, T defaultValue)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        private static void Set(string key, object value)
        {
            prefs[key] = value;
            Save();
        }

        #endregion

        #region File

        private static string FilePath => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "playerprefs.json");

        // Each value as text after its type: "i:3", "f:0.5", "s:name".
        private static void Save()
        {
            if (FilePath != null)
            {
                Dictionary<string, string> text = new Dictionary<string, string>();
                foreach (KeyValuePair<string, object> p in prefs)
                {
                    text[p.Key] = (p.Value is int ? "i:" : p.Value is float ? "f:" : "s:") + Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                }
                File.WriteAllText(FilePath, JsonSerializer.Serialize(text));
            }
        }

        internal static void Load()
        {
            if (FilePath == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            if (File.Exists(FilePath))
            {
                prefs.Clear();
                foreach (KeyValuePair<string, string> p in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
                {
                    string v = p.Value.Substring(2);
                    prefs[p.Key] = p.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            }
        }

        // Memory only: the file stays for the next start.
        internal static void Clear()
        {
            prefs.Clear();
        }

        #endregion
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        // The roots in creation order; objects kept by DontDestroyOnLoad are not in the scene.
        public GameObject[] GetRootGameObjects() => Engine.roots.FindAll(g => !g.keep).ToArray();
    }

    public static class SceneManager
    {
        public static string loadedScene;

        public static Scene GetActiveScene() => new Scene();

        // Recorded for the host; the current scene is unloaded at the end of the frame, as Unity does.
        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
            Engine.sceneLoading = true;
            Debug.Log("[scene] LoadScene " + sceneName);
        }
    }
}
