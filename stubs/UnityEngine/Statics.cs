// Stand-in for Unity's Time, Input, Screen, Application, SystemInfo, QualitySettings, Handheld and Debug: plain state.
// The host sets Input and Application.persistentDataPath; Debug writes to standard output; OpenURL and Quit are logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        static float frameDelta;
        internal static bool inFixedStep;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            frameCount++;
        }
        internal static void Reset() { time = unscaledTime = realtimeSinceStartup = frameDelta = 0f; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode { None, A, D, E, L, Q, R, S, W, X, Z, Space, Escape, LeftShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        internal int frame;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedAt = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasedAt = new HashSet<KeyCode>();
        static int pressFrame = -1;
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition { get; set; }
        public static bool[] mouseButtons = new bool[3];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The host presses or releases a key; GetKeyDown answers true in the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (pressFrame != Time.frameCount) { pressedAt.Clear(); releasedAt.Clear(); pressFrame = Time.frameCount; }
            if (down && held.Add(key)) pressedAt.Add(key);
            if (!down && held.Remove(key)) releasedAt.Add(key);
        }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressFrame == Time.frameCount - 1 && pressedAt.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtons[button]; }
        public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        /// <summary>A touch's deltaPosition holds in the frame after the host moved it, as Unity's does in the frame it moved.</summary>
        public static Touch GetTouch(int index)
        {
            Touch touch = touches[index];
            if (touch.frame != Time.frameCount - 1) touch.deltaPosition = Vector2.zero;
            return touch;
        }
        /// <summary>The host puts a finger down at position, or moves it there.</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = i < 0 ? new Touch { fingerId = fingerId, position = position } : touches[i];
            touch.deltaPosition = position - touch.position;
            touch.position = position;
            touch.frame = Time.frameCount;
            if (i < 0) touches.Add(touch);
            else touches[i] = touch;
        }
        public static void EndTouch(int fingerId) { touches.RemoveAll(t => t.fingerId == fingerId); }
        internal static void Reset() { held.Clear(); pressedAt.Clear(); releasedAt.Clear(); touches.Clear(); axes.Clear(); mouseButtons = new bool[3]; acceleration = new Vector3(0f, 0f, -1f); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() { SetResolution(1920, 1080, true); }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { English, French, German, Italian, Portuguese, Spanish, Unknown }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "data");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; }
        /// <summary>Called by Quit; the host ends its run here.</summary>
        public static Action quitting;
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); quitting?.Invoke(); }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; set; } = 4096;
        public static int graphicsMemorySize { get; set; } = 2048;
        public static int graphicsShaderLevel { get; set; } = 50;
    }

    public static class QualitySettings
    {
        public static int currentLevel { get; private set; }
        public static void SetQualityLevel(int index) { currentLevel = index; }
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where the log goes: standard output, unless a test points it elsewhere.</summary>
        public static Action<string, LogType> sink = (m, t) => Console.WriteLine(t == LogType.Log ? m : t + ": " + m);
        public static void Log(object message) { sink(message == null ? "Null" : message.ToString(), LogType.Log); }
        public static void LogWarning(object message) { sink(message?.ToString(), LogType.Warning); }
        public static void LogError(object message) { sink(message?.ToString(), LogType.Error); }
        public static void LogException(Exception e) { sink(e.ToString(), LogType.Exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
