// Stand-in for Unity's Debug, PlayerPrefs, JsonUtility, Application and SceneManagement (Unity is
// not rebuilt here). PlayerPrefs live in one file in Application.persistentDataPath, read at start
// and written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Output(message?.ToString() ?? "Null");
    }

    public static class Application
    {
        public static string persistentDataPath => Directory.CreateDirectory(Host.DataPath).FullName;
        /// <summary>
        /// Only a flag is set, which Host.Run checks before each frame; a direct Frame call still
        /// runs. Unity instead shuts the player down.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties here. Unity's JsonUtility writes only
        /// serializable fields, public or marked SerializeField, and skips properties.
        /// </summary>
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }

    public static class PlayerPrefs
    {
        public class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static string storePath;

        private static Store Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        private static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            DeleteKey(key);
            values[key] = value;
            // Each change is written to the file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllText(storePath, JsonSerializer.Serialize(store));
        }

        private static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(Data.ints, key, value);
        public static void SetFloat(string key, float value) => Set(Data.floats, key, value);
        public static void SetString(string key, string value) => Set(Data.strings, key, value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class AsyncOperation { }

    public static class SceneManager
    {
        // The load takes effect at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Host.SceneName };
        // Only one scene is loaded at a time here; unloading the scene being replaced does nothing.
        public static AsyncOperation UnloadSceneAsync(string sceneName) => null;
    }
}
