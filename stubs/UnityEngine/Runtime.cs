// Stand-in for Unity's runtime services: Time (advanced only by Engine.Frame, no wall clock), Debug (to standard
// error), Application, Screen, SystemInfo, Input (set by the host), Handheld, GUI and TextEditor (no device, no drawing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;
        private static float s_DeltaTime;
        private static float s_FrameDelta;
        private static bool s_InFixed;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float smoothDeltaTime => s_DeltaTime;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            s_FrameDelta = dt * s_TimeScale;
            s_DeltaTime = s_FrameDelta;
            time += s_FrameDelta;
        }

        internal static void BeginFixed() { s_InFixed = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { s_InFixed = false; }

        internal static void Reset()
        {
            time = unscaledTime = realtimeSinceStartup = fixedTime = unscaledDeltaTime = s_DeltaTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
            s_InFixed = false;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Debug
    {
        /// <summary>Stand-in only: the lowest kind of message written to standard error (Log by default).</summary>
        public static LogType Verbosity = LogType.Log;

        private static void Write(LogType type, string text, string stack)
        {
            LogType level = type == LogType.Exception ? LogType.Error : type;
            if (level <= Verbosity) Console.Error.WriteLine("[" + type + "] " + text + (type == LogType.Exception ? "\n" + stack : string.Empty));
            Application.Raise(text, stack, type);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", string.Empty);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", string.Empty);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", Environment.StackTrace);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static bool isDebugBuild => false;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Engine.ResourcesRoot;
        public static string persistentDataPath => PlayerPrefs.Folder;
        public static string streamingAssetsPath => System.IO.Path.Combine(Engine.ResourcesRoot, "StreamingAssets");

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceModel => "Stand-in";
        public static string deviceUniqueIdentifier => "stand-in-device";
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Device input as the host sets it: axes and keys (stand-in-only setters SetAxis/SetKey).</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PressedThisFrame = new HashSet<KeyCode>();
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (s_Keys.Add(key)) s_PressedThisFrame.Add(key); }
            else s_Keys.Remove(key);
        }

        internal static void BeginFrameUpdate()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_PressedThisFrame);
            s_PressedThisFrame.Clear();
        }

        internal static void EndFrame() { }

        internal static void Reset()
        {
            s_Axes.Clear();
            s_Keys.Clear();
            s_Down.Clear();
            s_PressedThisFrame.Clear();
            s_Touches.Clear();
        }

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static int touchCount => s_Touches.Count;
        public static Touch GetTouch(int index) => s_Touches[index];
        public static Touch[] touches => s_Touches.ToArray();
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Movie: " + path);
            return true;
        }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) { }
    }

    public class TextEditor
    {
        private static string s_Clipboard = string.Empty;

        public string text { get; set; } = string.Empty;
        public void OnFocus() { }
        public void Copy() { s_Clipboard = text; }
        public void Paste() { text = s_Clipboard; }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
