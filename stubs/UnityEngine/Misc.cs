// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Debug, Application, Input, PlayerPrefs, Resources, Screen, Random, LayerMask, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum LogType { Error, Log = 3, Exception }

    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Error ? "Error: " + text : text);
            Application.Raise(text, "", type);
        }

        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception)
        {
            Console.WriteLine("Error: " + exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
        public static bool isEditor { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only sets a flag for EngineHost, where Unity closes the player and ignores the call in
        /// the editor.
        /// </summary>
        public static void Quit() => EngineHost.quitRequested = true;

        internal static void Raise(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public enum KeyCode { Escape = 27, Space = 32, A = 97, L = 108, P = 112 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        // True during the frame after the host pressed the key.
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);

        internal static void Press(KeyCode key) => s_pressed.Add(key);

        internal static void Latch()
        {
            s_down.Clear();
            s_down.UnionWith(s_pressed);
            s_pressed.Clear();
        }

        internal static void EndFrame() => s_down.Clear();

        internal static void Clear()
        {
            s_pressed.Clear();
            s_down.Clear();
        }
    }

    // Kept in EngineHost.prefsPath, one "type<TAB>key<TAB>value" line per key (escaped), written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static Dictionary<string, object> Values => s_values ??= Load();

        internal static void Reload() => s_values = null;

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (File.Exists(EngineHost.prefsPath))
                foreach (string line in File.ReadAllLines(EngineHost.prefsPath, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), value = Unescape(parts[2]);
                    values[key] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : value;
                }
            return values;
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
                sb.Append(pair.Value is int ? "i\t" : "s\t").Append(Escape(pair.Key)).Append('\t')
                    .Append(Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))).Append('\n');
            File.WriteAllText(EngineHost.prefsPath, sb.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s) => Regex.Replace(s, @"\\(.)",
            m => m.Groups[1].Value switch { "t" => "\t", "n" => "\n", "r" => "\r", var c => c }, RegexOptions.Singleline);

        /// <summary>
        /// Writes the file on every set, where Unity keeps changes in memory until Save or
        /// application quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        [field: SerializeField] public string text { get; private set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        internal static void Register(string path, Object obj)
        {
            if (obj is GameObject go && go.m_inScene) Engine.MakeAsset(go);
            s_loaded[path] = obj;
        }

        internal static void Clear() => s_loaded.Clear();

        // What the host registered under the path, else <appdir>/Resources/<path>.json as a TextAsset.
        public static Object Load(string path)
        {
            if (s_loaded.TryGetValue(path, out Object obj)) return obj;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            return s_loaded[path] = new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) };
        }

        // A sprite whose art is missing is a blank placeholder of that name.
        public static T Load<T>(string path) where T : Object
        {
            Object obj = Load(path);
            // A missing sprite becomes a new blank Sprite cached under the path, where Unity
            // returns null.
            if (obj == null && typeof(T) == typeof(Sprite)) obj = s_loaded[path] = new Sprite { name = Path.GetFileName(path) };
            return obj as T;
        }

        // Nothing is held that is not in use.
        public static void UnloadUnusedAssets() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, where Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        // Starts as SleepTimeout.SystemSetting (-2).
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Random
    {
        static readonly System.Random s_random = new System.Random();

        // Max exclusive; max <= min gives min.
        public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max is not reached, where Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
    }

    public static class LayerMask
    {
        static Dictionary<string, int> s_layers;

        // The layers of <appdir>/ProjectSettings/TagManager.asset, Unity's settings file: a name's
        // index in its "layers:" list, else -1.
        public static int NameToLayer(string layerName)
        {
            if (s_layers == null)
            {
                s_layers = new Dictionary<string, int>();
                int index = -1;
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
                {
                    string l = line.Trim();
                    if (l == "layers:") { index = 0; continue; }
                    if (index < 0) continue;
                    if (!l.StartsWith("-")) break;
                    string name = l.Substring(1).Trim();
                    if (name.Length > 0) s_layers.TryAdd(name, index);
                    index++;
                }
            }
            return s_layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
