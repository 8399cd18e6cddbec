// Part of the plain stand-in for the Unity engine: Debug, Application, Time, Screen, Input,
// SystemInfo, Network, settings classes, GUI, attributes, enums and the Android bridge (absent).
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public sealed class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context argument is ignored in this stub; in Unity it ties the message to that
        /// object so the Editor console can highlight it.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception)
        {
            var lines = exception.ToString().Split('\n');
            Console.WriteLine("Exception: " + string.Join("\n", Array.FindAll(lines, l => !l.TrimStart().StartsWith("at System.Reflection.") && !l.TrimStart().StartsWith("at InvokeStub_"))));
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Error ? "Error: " : "") + text);
            Application.Raise(text, "", type);
        }
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        // Like Unity, subscribers hear only what the main thread logs.
        internal static void Raise(string condition, string stackTrace, LogType type) { if (Host.OnMainThread) logMessageReceived?.Invoke(condition, stackTrace, type); }
        internal static void ClearLogHandlers() { logMessageReceived = null; }

        public static string persistentDataPath { get { return Host.PersistentDataPath; } }
        public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
        public static string bundleIdentifier { get { return Host.Env("UNITY_BUNDLE_IDENTIFIER") ?? "com.example.game"; } }
        /// <summary>
        /// Fixed at true in this stub; in Unity it is false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static void Quit() { Host.QuitRequested = true; }
        /// <summary>
        /// Only logs the URL in this stub, where Unity opens it with the platform's handler, such
        /// as a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Always true in this stub; in Unity it is false for a level that is not in the build or
        /// not yet streamed.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
        public static void LoadLevel(string name) { Host.RequestLoad(name, false, null); }
        public static void LoadLevelAdditive(string name) { Host.RequestLoad(name, true, null); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Load(levelName, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Load(levelName, true); }
        static AsyncOperation Load(string name, bool additive)
        {
            var op = new AsyncOperation();
            Host.RequestLoad(name, additive, op);
            return op;
        }
    }

    public sealed class Time
    {
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        public static float time { get { return (float)Host.s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// Fixed at 0.02 with no setter in this stub; Unity's default is also 0.02 but it can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        /// <summary>
        /// The fullscreen flag is ignored and the new size applies at once in this stub; Unity also
        /// switches the fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323 }

    // The key a press of Host.PressKey makes down: for the one frame after the press. A click of Host.Click is
    // the left mouse button down, with the pointer over the clicked collider, for that one frame, and up in the
    // next, as a tap; the pointer stays at the screen position the click gives.
    public sealed class Input
    {
        internal static KeyCode s_Pressed, s_Down, s_Up;
        internal static Collider s_PointedPressed, s_Pointed;
        internal static Vector3 s_Position;
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_Down; }
        /// <summary>
        /// Always false in this stub, so a held button is never seen; in Unity it is true for as
        /// long as the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down == KeyCode.Mouse0; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up == KeyCode.Mouse0; }
        public static bool anyKeyDown { get { return s_Down != KeyCode.None; } }
        public static Vector3 mousePosition { get { return s_Position; } }
        public static bool multiTouchEnabled { get; set; }
        public static LocationService location { get; } = new LocationService();
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Host.Env("UNITY_DEVICE_ID") ?? "stand-in-device"; } }
        /// <summary>
        /// A fixed value in this stub; Unity reports the device's actual memory in megabytes.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
    }

    public struct NetworkPlayer
    {
        // This machine's address: its first IPv4 address other than loopback, else loopback.
        public string ipAddress
        {
            get
            {
                foreach (var a in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
                    if (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a)) return a.ToString();
                return "127.0.0.1";
            }
        }
    }

    public class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public sealed class Ping
    {
    }

    // The device's location service: the position comes from the setting UNITY_LOCATION
    // ("latitude,longitude"); with none the user has not allowed it and it is not running.
    public class LocationService
    {
        public bool isEnabledByUser { get { return Host.Env("UNITY_LOCATION") != null; } }
        LocationServiceStatus m_Status;
        public LocationServiceStatus status { get { return isEnabledByUser ? m_Status : LocationServiceStatus.Stopped; } }
        public LocationInfo lastData { get; private set; }
        public void Start() { Start(10f, 10f); }
        /// <summary>
        /// The arguments are ignored and the status goes straight to Running in this stub; in Unity
        /// the service passes through Initializing first.
        /// </summary>
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            string setting = Host.Env("UNITY_LOCATION");
            if (setting == null) return;
            string[] p = setting.Split(',');
            lastData = new LocationInfo
            {
                latitude = float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture),
                longitude = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture),
            };
            m_Status = LocationServiceStatus.Running;
        }
        public void Stop() { m_Status = LocationServiceStatus.Stopped; }
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public sealed class QualitySettings
    {
        /// <summary>
        /// Both methods do nothing in this stub; in Unity they step the current quality level down
        /// or up.
        /// </summary>
        public static void DecreaseLevel(bool applyExpensiveChanges) { }
        public static void IncreaseLevel(bool applyExpensiveChanges) { }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public sealed class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientLight { get; set; }
        public static int defaultReflectionResolution { get; set; } = 128;
        public static float flareFadeSpeed { get; set; } = 3f;
        public static float flareStrength { get; set; } = 1f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float haloStrength { get; set; } = 0.5f;
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public sealed class Handheld
    {
        /// <summary>
        /// Only logs the path and returns true in this stub; Unity plays the movie full screen on
        /// handheld devices.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public struct LayerMask
    {
        static readonly System.Collections.Generic.List<string> s_Names = new System.Collections.Generic.List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Built-in layers keep Unity's numbers; any other name gets the next free one from 8.
        public static int NameToLayer(string layerName)
        {
            int i = s_Names.IndexOf(layerName);
            if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
            if (s_Names.Count >= 32) return -1;
            // Unity returns -1 for a name that is not defined in the project's layers; this stub
            // instead assigns such a name a new layer number.
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, Japanese = 22, Thai = 36, ChineseTraditional = 41, Unknown = 42
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    // ---- GUI (immediate-mode; nothing is drawn or laid out; a control answers the click of its text, Host.ClickGUI) ----

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
        /// <summary>
        /// The string is ignored in this stub; in Unity it names a style that is looked up in the
        /// current GUI skin.
        /// </summary>
        public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUI
    {
        internal static string s_Pressed, s_Clicked;

        // The first control of the clicked text in the frame takes the click.
        internal static bool Clicked(string text)
        {
            if (s_Clicked == null || s_Clicked != text) return false;
            s_Clicked = null;
            return true;
        }

        public static bool Button(Rect position, string text) { return Clicked(text); }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        /// <summary>
        /// Returns the text unchanged in this stub; Unity returns the field's contents as the user
        /// edits them.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    // ---- attributes ----

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // ---- Android bridge: absent off Android ----

    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { throw Absent(); }
        internal static Exception Absent() { return new Exception("AndroidJavaClass is not available off Android"); }
        public T CallStatic<T>(string methodName, params object[] args) { throw Absent(); }
        public T GetStatic<T>(string fieldName) { throw Absent(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
