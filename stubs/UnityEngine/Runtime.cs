// Engine stand-in (not Unity): time, input, application, prefs, resources and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time advances a fixed 1/60 s times timeScale per frame, and input lives in sets that the
    /// host fills and EndFrame clears. Prefs live in a JSON file. Unlike Unity, no value is
    /// measured from a real clock or device.
    /// </summary>
    public static class Time
    {
        const float FrameTime = 1f / 60f;
        static float _deltaTime;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get { return FrameTime; } }

        internal static void BeginFrame()
        {
            _deltaTime = FrameTime * timeScale;
            time += _deltaTime;
        }

        internal static void Reset() { time = 0; _deltaTime = 0; timeScale = 1; }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape }

    /// <summary>
    /// Unlike Unity, there is no Canceled phase.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The host presses keys for one frame, holds buttons and moves one finger.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<string> _held = new HashSet<string>();
        static readonly HashSet<string> _released = new HashSet<string>();
        static readonly List<Touch> _touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetButton(string name) { return _held.Contains(name); }
        public static bool GetButtonUp(string name) { return _released.Contains(name); }
        public static int touchCount { get { return _touches.Count; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        public static void PressKey(KeyCode key) { _down.Add(key); }
        public static void HoldButton(string name) { _held.Add(name); }
        public static void ReleaseButton(string name) { if (_held.Remove(name)) _released.Add(name); }

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Touch last = _touches.Count > 0 ? _touches[0] : new Touch { position = position };
            _touches.Clear();
            _touches.Add(new Touch { position = position, deltaPosition = new Vector2(position.x - last.position.x, position.y - last.position.y), phase = phase });
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _released.Clear();
            if (_touches.Count == 0) return;
            Touch t = _touches[0];
            if (t.phase == TouchPhase.Ended) { _touches.Clear(); return; }
            t.phase = TouchPhase.Stationary;
            t.deltaPosition = new Vector2(0, 0);
            _touches[0] = t;
        }

        internal static void Reset() { _down.Clear(); _held.Clear(); _released.Clear(); _touches.Clear(); }
    }

    public enum RuntimePlatform { Android }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        /// <summary>
        /// This is always Android here, whatever the machine. Unity reports the platform that is
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate = 60;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

        /// <summary>From the environment variable GAME_DATA_PATH, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data") : path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/') + "/Data"; } }

        public static void LoadLevel(string name) { Host.RequestLoad(name, false, new AsyncOperation()); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.RequestLoad(name, false, operation);
            return operation;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.RequestLoad(name, true, operation);
            return operation;
        }

        public static float GetStreamProgressForLevel(string name) { return 1f; }
        /// <summary>
        /// These calls are only reported to the host. No browser opens, and no screenshot file is
        /// written, unlike in Unity.
        /// </summary>
        public static void OpenURL(string url) { Host.Report("OpenURL " + url); }
        public static void CaptureScreenshot(string fileName) { Host.Report("CaptureScreenshot " + fileName); }
    }

    /// <summary>A key store kept in memory, read from persistentDataPath/PlayerPrefs.json at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement v;
            int i;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        /// <summary>
        /// Nothing reaches the file unless Save is called. Unity also writes prefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        /// <summary>Forgets the keys in memory; the next use reads the file again.</summary>
        internal static void Reload() { _values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Output("[log] " + message); }
        public static void LogError(object message) { Host.Output("[error] " + message); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AnimationClip : Object { }

    /// <summary>Loads files from the Resources folder beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".txt")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            // Any file that is not .txt comes back as an empty AnimationClip, whatever it holds.
            // Unity returns the asset's real type.
            return new AnimationClip { name = Path.GetFileName(path) };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
