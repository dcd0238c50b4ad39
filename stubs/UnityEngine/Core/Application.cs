// Stands in for UnityEngine.Application and its enums (Unity engine core): the stand-in is an
// Android phone; persistentDataPath is $GAME_DATA_DIR, else .gamedata in the working folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            logMessageReceived?.Invoke(text, stack, type);
            logMessageReceivedThreaded?.Invoke(text, stack, type);
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static bool isConsolePlatform => false;
        public static bool isFocused => true;
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string identifier => "com.game.football";
        public static string productName => "Game";
        public static string companyName => "Company";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable in this stub, whereas in Unity it is read-only and reports the device's current
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string temporaryCachePath
        {
            get { string d = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(d); return d; }
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>
        /// Only writes the address to standard output, whereas Unity opens it in the device's
        /// browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

        public static bool isQuitting { get; private set; }
        public static void Quit() => Quit(0);
        /// <summary>
        /// Ignores the exit code and does not end the process, unlike Unity's player; it only calls
        /// OnApplicationQuit, raises quitting and saves PlayerPrefs, and does this only once until
        /// ResetQuit.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            foreach (var go in EngineLoop.SceneObjects())
                foreach (var c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && c.m_Awoken) Lifecycle.Call(c, "OnApplicationQuit");
            quitting?.Invoke();
            PlayerPrefs.Save();
        }
        internal static void ResetQuit() { isQuitting = false; }
    }
}
