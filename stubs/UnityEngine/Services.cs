// Stand-in for Unity's static services: Screen, Application, SystemInfo, PlayerPrefs and Camera.
// The device is this machine: settings come from UNITY_SCREEN, UNITY_PERSISTENT_DATA_PATH and
// UNITY_SYSTEM_LANGUAGE (else LANG); PlayerPrefs persist as JSON in the persistent data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Screen
    {
        internal static int[] size;

        static int[] Size
        {
            get
            {
                if (size == null)
                {
                    string[] wh = (Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? "").Split('x', 'X');
                    int w, h;
                    size = wh.Length == 2 && int.TryParse(wh[0], out w) && int.TryParse(wh[1], out h) ? new[] { w, h } : new[] { 1080, 1920 };
                }
                return size;
            }
        }

        public static int width { get { return Size[0]; } }
        public static int height { get { return Size[1]; } }
    }

    public static class Application
    {
        internal static string dataPath;

        /// <summary>
        /// Android whatever the machine, and version and productName are fixed strings; Unity
        /// reports the running platform and the player settings.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "WordGame"; } }
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "wordgame");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                if (Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out lang))
                    return lang;
                string env = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (env.StartsWith("ko")) return SystemLanguage.Korean;
                if (env.StartsWith("ja")) return SystemLanguage.Japanese;
                return SystemLanguage.English;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Only prints the link; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

        /// <summary>
        /// Only prints, and the program keeps running, where Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Quit]"); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
                            prefs[p.Key] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : (string)p.Value;
                }
                return prefs;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            // Each set rewrites the whole file at once; Unity keeps changes in memory until Save
            // or quit.
            Prefs[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented)); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The scene's camera, or one made on first use: the scenes are built without one.
        public static Camera main
        {
            // This never gives null, unlike Unity, which gives null when no enabled camera is
            // tagged MainCamera.
            get { return FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>(); }
        }
    }
}
