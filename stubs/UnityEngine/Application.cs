// Stand-in for UnityEngine.Application (Unity engine): the editor platform, folders under one
// data root (GAME_DATA_ROOT, else ./data in the working folder), the old level-loading calls.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder holding the game's data: GAME_DATA_ROOT, else "data" in the working folder.</summary>
        public static string dataRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("GAME_DATA_ROOT");
                return Path.GetFullPath(string.IsNullOrEmpty(root) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : root);
            }
        }

        static string Folder(string name)
        {
            string path = Path.Combine(dataRoot, name);
            Directory.CreateDirectory(path);
            return path.Replace('\\', '/');
        }

        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
        public static string dataPath { get { return Folder("Assets"); } }

        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static bool isEditor { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0.0"; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string productName { get { return "LINE POP2"; } }
        public static string companyName { get { return "RENVIVIA"; } }
        public static string identifier { get { return "com.renvivia.linepop2"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static string absoluteURL { get { return string.Empty; } }

        /// <summary>Set when the game asked to quit; the host stops then.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
            PlayerLoop.Quit();
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static event Action<string, string, LogType> logMessageReceived;
        public static event Action<string, string, LogType> logMessageReceivedThreaded;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback legacyCallback;

        public static void RegisterLogCallback(LogCallback handler) { legacyCallback = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { legacyCallback = handler; }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            legacyCallback?.Invoke(condition, stackTrace, type);
        }

        // --- the old level calls

        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static bool isLoadingLevel { get { return PlayerLoop.pendingLoads.Count > 0; } }
        public static int levelCount { get { return SceneManager.sceneCountInBuildSettings; } }

        public static void LoadLevel(string name) { SceneManager.LoadScene(name, LoadSceneMode.Single); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index, LoadSceneMode.Single); }
        public static void LoadLevelAdditive(string name) { SceneManager.LoadScene(name, LoadSceneMode.Additive); }
        public static void LoadLevelAdditive(int index) { SceneManager.LoadScene(index, LoadSceneMode.Additive); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive); }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6,
        Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13,
        French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21,
        Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18,
    }
}
