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
    }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stack, LogType type) => logMessageReceived?.Invoke(condition, stack, type);

        /// <summary>
        /// Always reports a Linux player in this stub, whatever the host runs on, unlike Unity,
        /// which reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>As in Unity, the folder that holds the Resources folder, with no separator at its end.</summary>
        public static string dataPath => System.IO.Path.GetDirectoryName(Engine.ResourcesRoot);
        public static string persistentDataPath => PlayerPrefs.Folder;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which reports the real screen or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public enum DeviceType { Desktop = 3 }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceModel => "Stand-in";
        public static string deviceUniqueIdentifier => "stand-in-device";
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public enum TouchPhase { Began, Canceled = 4 }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>Device input as the host sets it: axes and the keys held (stand-in-only setters SetAxis and SetKey).</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        /// <summary>Stand-in only: the key is held down until it is set back.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) s_Keys.Add(key);
            else s_Keys.Remove(key);
        }

        internal static void Reset()
        {
            s_Axes.Clear();
            s_Keys.Clear();
        }

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>
        /// A button counts as held whenever an axis of the same name is set to a non-zero value,
        /// unlike Unity, which reads buttons from the Input Manager settings.
        /// </summary>
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            // No movie is played here: the path is only logged and true is returned at once,
            // unlike Unity, which plays the movie on the device.
            Debug.Log("Movie: " + path);
            return true;
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws a box with the text.
        /// </summary>
        public static void Box(Rect position, string text) { }
    }

    /// <summary>The device has no clipboard: text is kept, Copy does nothing.</summary>
    public class TextEditor
    {
        public string text { get; set; } = string.Empty;
        public void OnFocus() { }
        public void Copy() { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
