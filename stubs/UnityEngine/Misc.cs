// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Debug, Application, Input, PlayerPrefs, Resources, Screen, Random, LayerMask, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(string text, LogType type)
        {
            Console.WriteLine(type == LogType.Error ? "Error: " + text : text);
            Application.Raise(text, "", type);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log);
        public static void LogWarning(object message) => Write(message?.ToString() ?? "Null", LogType.Warning);
        public static void LogError(object message) => Write(message?.ToString() ?? "Null", LogType.Error);
        public static void LogException(Exception exception)
        {
            Console.WriteLine("Error: " + exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static RuntimePlatform s_platform = RuntimePlatform.WindowsPlayer;
        internal static bool s_isEditor;

        public static event LogCallback logMessageReceived;
        public static RuntimePlatform platform => s_platform;
        public static bool isEditor => s_isEditor;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineHost.quitRequested = true;

        internal static void Raise(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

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

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null) Load();
                return s_values;
            }
        }

        internal static void Reload() => s_values = null;

        static void Load()
        {
            s_values = new Dictionary<string, object>();
            if (!File.Exists(EngineHost.prefsPath)) return;
            foreach (string line in File.ReadAllLines(EngineHost.prefsPath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": s_values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": s_values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "s": s_values[key] = value; break;
                }
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(EngineHost.prefsPath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(EngineHost.prefsPath, sb.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, value);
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
        [SerializeField] string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }

        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_files = new Dictionary<string, Object>();

        internal static void Register(string path, Object obj)
        {
            if (obj is GameObject go && go.m_inScene) Engine.MakeAsset(go);
            s_registered[path] = obj;
        }

        internal static void Clear()
        {
            s_registered.Clear();
            s_files.Clear();
        }

        // What the host registered under the path, else <appdir>/Resources/<path>.json|.txt|.bytes as a TextAsset.
        public static Object Load(string path)
        {
            if (s_registered.TryGetValue(path, out Object obj)) return obj;
            if (s_files.TryGetValue(path, out obj)) return obj;
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                obj = new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(path) };
                s_files[path] = obj;
                return obj;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static void InitState(int seed) => s_random = new System.Random(seed);
        public static float value => (float)s_random.NextDouble();

        // Max exclusive; max <= min gives min.
        public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
    }

    [Serializable]
    public struct LayerMask
    {
        static Dictionary<int, string> s_names;
        [SerializeField] int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        // Unity's built-in layers plus the project's, read from <appdir>/ProjectSettings/TagManager.txt ("index name" lines).
        static Dictionary<int, string> Names
        {
            get
            {
                if (s_names != null) return s_names;
                var names = new Dictionary<int, string> { [0] = "Default", [1] = "TransparentFX", [2] = "Ignore Raycast", [4] = "Water", [5] = "UI" };
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string l = line.Trim();
                        int sp = l.IndexOf(' ');
                        if (sp > 0 && int.TryParse(l.Substring(0, sp), out int index) && index >= 0 && index < 32)
                            names[index] = l.Substring(sp + 1).Trim();
                    }
                return s_names = names;
            }
        }

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in Names)
                if (pair.Value == layerName) return pair.Key;
            return -1;
        }

        public static string LayerToName(int layer) => Names.TryGetValue(layer, out string n) ? n : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
