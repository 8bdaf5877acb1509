// Stands in for the Unity engine: Application, Screen, SystemInfo and their enums (a desktop player on this machine).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Polish = 27,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Ukrainian = 38,
        Unknown = 42
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum StackTraceLogType
    {
        None,
        ScriptOnly,
        Full
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        internal static void Reset()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
        }

        internal static void RaiseLog(string text, string stack, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null && Runtime.OnMainThread)
                handler(text, stack, type);
            handler = logMessageReceivedThreaded;
            if (handler != null)
                handler(text, stack, type);
        }

        /// <summary>
        /// This stub always reports LinuxPlayer, whatever the host system; Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static string version { get { return StandIn.Version; } }
        public static string productName { get { return "Flibustiers"; } }
        public static string companyName { get { return "BelneVo"; } }
        public static string identifier { get { return "com.belnevo.flibustiers"; } }
        public static string absoluteURL { get { return ""; } }
        public static string unityVersion { get { return "stand-in"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static StackTraceLogType stackTraceLogType { get; set; } = StackTraceLogType.ScriptOnly;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(StandIn.PersistentDataPath);
                return StandIn.PersistentDataPath;
            }
        }
        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(StandIn.PersistentDataPath, "Cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath { get { return StandIn.ResourcesFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(StandIn.ResourcesFolder ?? "", "StreamingAssets"); } }

        /// <summary>
        /// This stub only writes the URL to the log and opens nothing, while Unity hands the URL to
        /// the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval: " + script); }
        public static void ExternalCall(string functionName, params object[] args) { Debug.Log("Application.ExternalCall: " + functionName); }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }

        public static void Quit()
        {
            StandIn.QuitRequested = true;
            StandIn.SendToAll("OnApplicationQuit", null);
            Action handler = quitting;
            if (handler != null)
                handler();
        }
    }

    public sealed class Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

        /// <summary>
        /// This stub applies the new size and full-screen flag at once, so width and height read
        /// the new values straight away; Unity switches only when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed 4096 in this stub, unlike Unity, which reports the real memory size of the
        /// device.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static string deviceUniqueIdentifier { get { return StandIn.DeviceId; } }
        public static string deviceModel { get { return "Stand-in player"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int graphicsShaderLevel { get { return 50; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES2 = 8,
        OpenGLES3 = 11,
        Null = 4,
        Vulkan = 21,
        Metal = 16,
        Direct3D11 = 2
    }
}
