using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a run: builds the fight scene as the menus would leave it, then plays the
/// player's input, one action a line, from a file (default run.txt) or stdin ("-").
///   wait S [real]                  S seconds of frames ("real": paced in real time, as a device runs them)
///   key K                          KeyCode K pressed for one frame
///   click PATH                     invokes the Button at that scene path, then one frame
///   call PATH Type.Method [args]   what a screen or trigger outside the game's files calls
///                                  (public members only; never the inventory's saved records)
///                                  (Type.field value sets a flag, as a trigger does, or a
///                                  saved setting: Type.property value, or a table entry:
///                                  Type.table key value)
///                                  (PATH "-" for a static method; a GameObject argument is a
///                                  scene path or a prefab's Resources path)
///   show PATH Type.member[.member] prints that value (private fields too; a number member
///                                  is an array/list index or a Transform's child; Method(a,b)
///                                  calls a public method that returns a value)
///   quit
/// Lines starting with # are comments.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        TextReader input = OpenInput(args.Length > 0 ? args[0] : null);
        if (input == null)
        {
            return 1;
        }

        // Each run starts as a new player: its own save file, removed at the end.
        string prefs = Path.Combine(Path.GetTempPath(), "example-prefs-" + Environment.ProcessId + ".txt");
        File.Delete(prefs);
        EngineHost.prefsPath = prefs;

        // The menus set the fight flag before they load the fight scene.
        GameScene.Build(true);
        // The pre-game menu opens the fight HUD as it hands over to the run.
        FightUIPanelMgr.SetOpenSelf();
        // The publisher's SDK finishes initialising.
        LJoymeng.Init();

        CommandRunner runner = new CommandRunner();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!runner.Run(line))
            {
                break;
            }
            if (EngineHost.quitRequested)
            {
                Console.WriteLine("(the game exited)");
                break;
            }
        }
        File.Delete(prefs);
        return 0;
    }

    static TextReader OpenInput(string arg)
    {
        if (arg == "-")
        {
            return Console.In;
        }
        string path = arg;
        if (path == null)
        {
            path = Path.Combine(AppContext.BaseDirectory, "run.txt");
            if (!File.Exists(path))
            {
                path = Path.Combine("example", "run.txt");
            }
        }
        if (!File.Exists(path))
        {
            Console.Error.WriteLine("no such input file: " + path);
            return null;
        }
        return new StringReader(File.ReadAllText(path));
    }
}

/// <summary>
/// Runs one command line. Returns false on quit.
/// </summary>
public class CommandRunner
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    // A screen or trigger reaches the game through its public members only.
    const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

    public bool Run(string line)
    {
        List<string> words = Split(line);
        string verb = words[0];
        try
        {
            switch (verb)
            {
                case "wait":
                    float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                    if (words.Count < 3)
                    {
                        EngineHost.Seconds(seconds);
                        break;
                    }
                    for (int n = (int)Math.Ceiling(seconds / EngineHost.frameStep - 1e-4); n > 0; n--)
                    {
                        EngineHost.Frame();
                        System.Threading.Thread.Sleep((int)(EngineHost.frameStep * 1000));
                    }
                    break;
                case "key":
                    EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]));
                    EngineHost.Frame();
                    break;
                case "click":
                    Click(words[1]);
                    EngineHost.Frame();
                    break;
                case "call":
                    Call(words[1], words[2], words.Skip(3).ToList());
                    break;
                case "show":
                    Console.WriteLine(words[1] + " " + words[2] + " = " + Format(Show(words[1], words[2])));
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + verb);
                    break;
            }
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("exception in the game: " + e.InnerException);
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run '" + line + "': " + e.Message);
        }
        return true;
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i])) { i++; continue; }
            if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                words.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
            }
            else
            {
                int start = i;
                while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                words.Add(line.Substring(start, i - start));
            }
        }
        return words;
    }

    static GameObject FindObject(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new Exception("no active object at " + path);
        }
        return go;
    }

    /// <summary>
    /// An object a screen passes as an argument: its own widgets, shown or hidden (a hidden one
    /// is found under its active root).
    /// </summary>
    static GameObject FindArgument(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = slash > 0 ? GameObject.Find(path.Substring(0, slash)) : null;
        Transform t = root != null ? root.transform.Find(path.Substring(slash + 1)) : null;
        return t != null ? t.gameObject : FindObject(path);
    }

    static void Click(string path)
    {
        Button button = FindObject(path).GetComponent<Button>();
        if (button == null)
        {
            throw new Exception("no Button at " + path);
        }
        button.onClick.Invoke();
    }

    /// <summary>
    /// Finds a type of the game, the engine or this example by name.
    /// </summary>
    static Type FindType(string name)
    {
        Assembly[] assemblies = { typeof(GameManager).Assembly, typeof(GameObject).Assembly, typeof(LJoymeng).Assembly, typeof(Program).Assembly };
        foreach (Assembly a in assemblies)
        {
            Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
            if (t != null) return t;
        }
        throw new Exception("no type " + name);
    }

    /// <summary>
    /// The component of that type on the object at path, or null for "-" (static members).
    /// </summary>
    static object Target(string path, Type type)
    {
        if (path == "-")
        {
            return null;
        }
        GameObject go = FindObject(path);
        if (type == typeof(GameObject)) return go;
        Component c = go.GetComponent(type);
        if (c == null)
        {
            throw new Exception("no " + type.Name + " on " + path);
        }
        return c;
    }

    static void Call(string path, string typeAndMethod, List<string> args)
    {
        int dot = typeAndMethod.LastIndexOf('.');
        Type type = FindType(typeAndMethod.Substring(0, dot));
        string name = typeAndMethod.Substring(dot + 1);
        object target = Target(path, type);
        // What the player owns changes only through the game's code, so a purchase stays behind billing.
        if ((type == typeof(PlayerPrefs) || type == typeof(LPlayerUtils)) && args.Count > 0 && args[0].StartsWith("item_"))
        {
            throw new Exception("the inventory's saved records change only through the game");
        }

        foreach (MethodInfo m in type.GetMethods(Public).Where(x => x.Name == name && (target != null || x.IsStatic)))
        {
            object[] values;
            if (!TryConvertArgs(m.GetParameters(), args, out values))
            {
                continue;
            }
            object result = m.Invoke(target, values);
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                // What a caller does with a coroutine method: runs it on that component.
                mb.StartCoroutine(routine);
            }
            else if (m.ReturnType != typeof(void))
            {
                Console.WriteLine("  returned " + Format(result));
            }
            return;
        }
        // A trigger that sets a flag rather than calling a method (e.g. GameManager.beginBossMode);
        // public fields only, so the stand-ins' test hooks stay out of reach.
        FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        if (field != null && args.Count == 1)
        {
            field.SetValue(field.IsStatic ? null : target, Convert(args[0], field.FieldType));
            return;
        }
        // An entry of a table the server sends (e.g. LBaseData.serverParams pushGift 1).
        if (field != null && args.Count == 2 && field.GetValue(target) is IDictionary table)
        {
            Type[] kv = field.FieldType.GetGenericArguments();
            table[Convert(args[0], kv[0])] = Convert(args[1], kv[1]);
            return;
        }
        // A saved setting (e.g. UImgr.guideIndex) is a property.
        PropertyInfo prop = type.GetProperty(name, Public);
        if (prop != null && prop.SetMethod != null && prop.SetMethod.IsPublic && args.Count == 1)
        {
            prop.SetValue(prop.SetMethod.IsStatic ? null : target, Convert(args[0], prop.PropertyType));
            return;
        }
        throw new Exception("no public " + name + " on " + type.Name + " taking (" + string.Join(", ", args) + ")");
    }

    static bool TryConvertArgs(ParameterInfo[] ps, List<string> args, out object[] values)
    {
        values = new object[ps.Length];
        if (args.Count > ps.Length) return false;
        for (int i = 0; i < ps.Length; i++)
        {
            if (i >= args.Count)
            {
                if (!ps[i].HasDefaultValue) return false;
                values[i] = ps[i].DefaultValue;
                continue;
            }
            try
            {
                // A ref parameter (e.g. Tools.ChangeObjectToLayer's object) takes its element type.
                Type pt = ps[i].ParameterType;
                values[i] = Convert(args[i], pt.IsByRef ? pt.GetElementType() : pt);
            }
            catch (Exception)
            {
                return false;
            }
        }
        return true;
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(double)) return double.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(Vector3))
        {
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (t == typeof(Quaternion))
        {
            // Euler angles "x,y,z".
            return Quaternion.Euler((Vector3)Convert(s, typeof(Vector3)));
        }
        if (t == typeof(GameObject))
        {
            // A scene path, or the Resources path of a prefab.
            if (s == "null") return null;
            return GameObject.Find(s) ?? Resources.Load(s) as GameObject ?? FindArgument(s);
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (s == "null") return null;
            Component c = FindArgument(s).GetComponent(t);
            if (c == null) throw new Exception("no " + t.Name + " at " + s);
            return c;
        }
        if (typeof(Delegate).IsAssignableFrom(t))
        {
            return MakeCallback(t, s);
        }
        if (t == typeof(LPayItem))
        {
            // What a shop screen passes: the configured price "itemId/DealPayReason" (null: none).
            if (s == "null") return null;
            string[] p = s.Split('/');
            return LPaymentConfigManager.GetPayConfigItem(int.Parse(p[0], CultureInfo.InvariantCulture), 0, Enum.Parse<DealPayReason>(p[1]), false);
        }
        if (t.IsArray)
        {
            // Comma-separated elements (e.g. scene paths of images).
            string[] parts = s.Split(',');
            Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
            for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(parts[i], t.GetElementType()), i);
            return a;
        }
        throw new Exception("cannot pass " + t.Name);
    }

    // The callbacks made so far by type and name, so that a Remove*Listener call gets the one added.
    static Dictionary<string, Delegate> s_callbacks = new Dictionary<string, Delegate>();

    /// <summary>
    /// A delegate of type t that prints "callback NAME" and its arguments (the same one for the
    /// same type and name).
    /// </summary>
    static Delegate MakeCallback(Type t, string name)
    {
        Delegate made;
        if (!s_callbacks.TryGetValue(t.FullName + " " + name, out made))
        {
            made = NewCallback(t, name);
            s_callbacks.Add(t.FullName + " " + name, made);
        }
        return made;
    }

    static Delegate NewCallback(Type t, string name)
    {
        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
        Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
        Expression body = Expression.Call(typeof(CommandRunner).GetMethod(nameof(PrintCallback), BindingFlags.NonPublic | BindingFlags.Static),
            Expression.Constant(name), args);
        if (invoke.ReturnType != typeof(void))
        {
            body = Expression.Block(body, Expression.Default(invoke.ReturnType));
        }
        return Expression.Lambda(t, body, ps).Compile();
    }

    static void PrintCallback(string name, object[] args)
    {
        Console.WriteLine("callback " + name + (args.Length > 0 ? " (" + string.Join(", ", args.Select(Format)) + ")" : ""));
    }

    /// <summary>
    /// Reads Type.member[.member...] from the component at path: fields (any visibility),
    /// properties, or public methods that return a value.
    /// </summary>
    static object Show(string path, string expr)
    {
        string[] parts = expr.Split('.');
        Type type = FindType(parts[0]);
        object value = Target(path, type);
        for (int i = 1; i < parts.Length; i++)
        {
            value = Member(value, type, parts[i]);
            type = value != null ? value.GetType() : null;
            if (value == null && i < parts.Length - 1)
            {
                throw new Exception(parts[i] + " is null");
            }
        }
        return value;
    }

    static object Member(object obj, Type type, string name)
    {
        // A number picks an element of an array or list (e.g. GuideMgr._guideContexts.0._talks)
        // or a child of a Transform.
        if (obj is IEnumerable items && !(obj is string) && int.TryParse(name, out int index))
        {
            return items.Cast<object>().ElementAt(index);
        }
        // A method with arguments: Name(a,b) (e.g. LItemManager.Instance.GetItem(1).Level).
        int open = name.IndexOf('(');
        if (open > 0 && name.EndsWith(")"))
        {
            List<string> args = name.Substring(open + 1, name.Length - open - 2).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (MethodInfo m in type.GetMethods(Public).Where(x => x.Name == name.Substring(0, open) && x.ReturnType != typeof(void)))
            {
                object[] values;
                if (TryConvertArgs(m.GetParameters(), args, out values)) return m.Invoke(m.IsStatic ? null : obj, values);
            }
        }
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(f.IsStatic ? null : obj);
            PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (p != null) return p.GetValue(p.GetMethod.IsStatic ? null : obj);
            MethodInfo m = t.GetMethod(name, Public | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null && m.ReturnType != typeof(void)) return m.Invoke(m.IsStatic ? null : obj, null);
        }
        throw new Exception("no member " + name + " on " + type.Name + " (show runs public methods that return a value)");
    }

    static string Format(object value)
    {
        if (value == null) return "null";
        if (value is UnityEngine.Object uo)
        {
            return uo == null ? "null (destroyed)" : uo.name + " (" + value.GetType().Name + ")";
        }
        if (value is string s) return s;
        if (value is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
        if (value is double d) return d.ToString(CultureInfo.InvariantCulture);
        if (value is IEnumerable e)
        {
            return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        }
        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
