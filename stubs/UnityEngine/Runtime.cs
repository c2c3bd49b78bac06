// Stand-in for Unity's runtime services: Time, Input and the GUI Event, Debug, Application, Screen,
// Cursor, QualitySettings, SystemInfo, PlayerPrefs (in memory), Resources (blank placeholders named by
// their path), TextAsset and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float fixedTimeInternal;
        internal static bool inFixedStep;
        static float frameDelta;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Stays on the frame clock during a fixed step, unlike Unity, where time read inside
        /// FixedUpdate gives fixedTime.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the sum of the frame deltas passed to BeginFrame, not a wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float fixedTime => fixedTimeInternal;
        public static float timeSinceLevelLoad => time - UnityEngine.SceneManagement.SceneManager.loadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }

        internal static void ResetState()
        {
            fixedTimeInternal = time = unscaledTime = unscaledDeltaTime = frameDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<string> heldButtons = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<string> previousButtons = new HashSet<string>(), downButtons = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }
        internal static string[] joystickNames = new string[0];

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(held.Except(previous));
            up = new HashSet<KeyCode>(previous.Except(held));
            previous = new HashSet<KeyCode>(held);
            downButtons = new HashSet<string>(heldButtons.Except(previousButtons));
            previousButtons = new HashSet<string>(heldButtons);
        }

        internal static void ResetState()
        {
            held.Clear();
            heldButtons.Clear();
            axes.Clear();
            previous.Clear();
            down.Clear();
            up.Clear();
            previousButtons.Clear();
            downButtons.Clear();
            mousePosition = Vector3.zero;
            joystickNames = new string[0];
        }

        public static bool GetKey(KeyCode key) { return previous.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An axis that was never set gives 0, unlike Unity, which throws for an axis not defined
        /// in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return previousButtons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return downButtons.Contains(buttonName); }
        public static bool anyKey => previous.Count > 0 || previousButtons.Count > 0;
        public static bool anyKeyDown => down.Count > 0 || downButtons.Count > 0;
        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

        static KeyCode KeyFromName(string name)
        {
            // One character maps to its lower-case code, so "1" gives Alpha1; longer names must
            // match a KeyCode member with spaces dropped and case ignored, so Unity names such as
            // "up" or "left ctrl" throw here.
            return name.Length == 1 ? (KeyCode)char.ToLowerInvariant(name[0]) : (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true);
        }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    public class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public int button { get; set; }
        public bool shift { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public static class Debug
    {
        public class Logger { public bool logEnabled = true; }
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        /// <summary>
        /// Both discard the line, unlike Unity, which shows it in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }

    public static class Application
    {
        internal static bool quitRequested;
        internal static readonly List<string> openedUrls = new List<string>();
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor => false;

        /// <summary>
        /// Only sets a flag; the process keeps running.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        /// <summary>
        /// Records and prints the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        internal static void ResetState()
        {
            quitRequested = false;
            openedUrls.Clear();
            targetFrameRate = -1;
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list, not the display's modes as in Unity.
        /// </summary>
        static readonly Resolution[] all =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions => (Resolution[])all.Clone();
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        /// <summary>
        /// Takes effect at once, unlike Unity, which switches when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int w, int h, FullScreenMode mode) { SetResolution(w, h, mode != FullScreenMode.Windowed); }

        internal static void ResetState()
        {
            SetResolution(1920, 1080, true);
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        internal static Texture2D texture;
        /// <summary>
        /// The hotspot and cursorMode arguments are ignored.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }

        internal static void ResetState()
        {
            texture = null;
            visible = true;
            lockState = CursorLockMode.None;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        internal static void ResetState() { vSyncCount = 1; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// MD5 of the machine name and user name, written as 32 hex digits, unlike Unity's
        /// per-platform device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToString("N");
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Values live only in memory and are lost when the process ends; Unity writes them to
        /// disk.
        /// </summary>
        public static void Save() { }
        internal static void ResetState() { values.Clear(); }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            // An unknown path gives a blank placeholder, unlike Unity, which returns null.
            if (loaded.TryGetValue((path, type), out Object found) && found != null) return found;
            Object placeholder = type == typeof(GameObject) ? EngineHost.Prefab(path) : (Object)Activator.CreateInstance(type, true);
            placeholder.name = path.Split('/').Last();
            return loaded[(path, type)] = placeholder;
        }

        internal static void ResetState() { loaded.Clear(); }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// Header, range, tooltip and similar arguments are dropped, unlike Unity, which keeps them in
    /// public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines = 3, int maxLines = 3) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) { this.order = order; }

        public int order { get; }
    }
}
