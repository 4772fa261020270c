// Stand-ins for Unity's static services: Time, Input, Screen, Application, Debug and SceneManager,
// with the values a host or a test sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Gives the sum of the per-frame steps that Advance receives, not the wall-clock time that
        /// Unity reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get { return Host.frameCount; } }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), nextDown = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        /// <summary>The host presses a key: GetKeyDown is true during the next frame, GetKey until ReleaseKey.</summary>
        public static void PressKey(KeyCode key) { nextDown.Add(key); held.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        /// <summary>The host touches the screen during the next frame.</summary>
        public static void AddTouch(Touch t) { nextTouches.Add(t); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        /// <summary>
        /// Always gives false in this stub, unlike Unity, which reports the frame in which a key is
        /// released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        /// <summary>
        /// Only button 0 is modelled; any other button number gives false here, while Unity reports
        /// the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down.Contains(KeyCode.Mouse0); }
        public static bool GetMouseButton(int button) { return button == 0 && held.Contains(KeyCode.Mouse0); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        /// <summary>
        /// Gives the same stored value as GetAxis, so nothing is smoothed in either; in Unity,
        /// GetAxis is smoothed and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(nextDown); nextDown.Clear();
            touches.Clear(); touches.AddRange(nextTouches); nextTouches.Clear();
        }
        /// <summary>
        /// A held Mouse0 is let go at the end of the frame in which it went down, so a click lasts
        /// one frame without a ReleaseKey call; in Unity, the button stays held until it is
        /// released.
        /// </summary>
        internal static void EndFrame() { foreach (KeyCode k in down) if (k == KeyCode.Mouse0) held.Remove(k); }
        internal static void Reset() { held.Clear(); down.Clear(); nextDown.Clear(); touches.Clear(); nextTouches.Clear(); axes.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        internal static void Reset() { width = 1080; height = 1920; }
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 42 }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string persistentDataPath = System.IO.Path.GetTempPath();
        public static int targetFrameRate = -1;
        /// <summary>Set once the game has asked to quit.</summary>
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Always gives true in this stub, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static bool isMobilePlatform { get { return true; } }
    }

    public static class Debug
    {
        public static readonly List<string> logged = new List<string>();
        /// <summary>
        /// Log, LogWarning and LogError add to the same list, so the severity is not kept; Unity
        /// writes each one to the console at its own level.
        /// </summary>
        public static void Log(object message) { logged.Add(message?.ToString()); }
        public static void LogWarning(object message) { logged.Add(message?.ToString()); }
        public static void LogError(object message) { logged.Add(message?.ToString()); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: the scene's objects go and the registered builder makes the new ones.</summary>
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        /// <summary>
        /// buildIndex is always 0 here, unlike Unity, which gives the scene's index in the build
        /// settings.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
    }
}
