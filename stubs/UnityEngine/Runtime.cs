// Stand-in for the Unity engine: Time, Input, KeyCode, Screen, PlayerPrefs, Application and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float _deltaTime;
        public static float time { get; internal set; }
        public static float deltaTime { get => Engine.InFixed ? fixedDeltaTime : _deltaTime; internal set => _deltaTime = value; }
        /// <summary>
        /// Fixed at 0.02 here; Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        Mouse0,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>(), _now = new HashSet<KeyCode>(), _before = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void Set(KeyCode key, bool down) { if (down) _held.Add(key); else _held.Remove(key); }
        internal static void BeginFrame() { _before.Clear(); _before.UnionWith(_now); _now.Clear(); _now.UnionWith(_held); }
        internal static void Reset() { _held.Clear(); _now.Clear(); _before.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => _now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _now.Contains(key) && !_before.Contains(key);
        /// <summary>Takes Unity's key names: "w", "a", ...</summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
        /// <summary>
        /// Only button 0 is ever down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && GetKey(KeyCode.Mouse0);
        public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity gives the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>Kept in memory; saved to Engine.PlayerPrefsFile (one "key=value" a line) if that is set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _prefs;
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (_prefs != null) return _prefs;
                _prefs = new Dictionary<string, string>();
                if (Engine.PlayerPrefsFile != null && File.Exists(Engine.PlayerPrefsFile))
                    foreach (var line in File.ReadAllLines(Engine.PlayerPrefsFile))
                        if (line.IndexOf('=') is var i && i > 0) _prefs[Uri.UnescapeDataString(line[..i])] = Uri.UnescapeDataString(line[(i + 1)..]);
                return _prefs;
            }
        }
        internal static void Reset() => _prefs = null;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            // Each SetString rewrites the whole file here; Unity writes PlayerPrefs to disk only
            // on Save or on quitting.
            if (Engine.PlayerPrefsFile != null)
                File.WriteAllLines(Engine.PlayerPrefsFile, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
