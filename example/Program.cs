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
///   wait S                         S seconds of frames
///   key K                          KeyCode K pressed for one frame
///   click PATH                     invokes the Button at that scene path, then one frame
///   call PATH Type.Method [args]   what a screen or trigger outside the game's files calls
///                                  (Type.field value sets a flag, as a trigger does)
///                                  (PATH "-" for a static method; a GameObject argument is a
///                                  scene path or a prefab's Resources path)
///   show PATH Type.member[.member] prints that value (private fields too)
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

    public bool Run(string line)
    {
        List<string> words = Split(line);
        string verb = words[0];
        try
        {
            switch (verb)
            {
                case "wait":
                    EngineHost.Seconds(float.Parse(words[1], CultureInfo.InvariantCulture));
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

        foreach (MethodInfo m in type.GetMethods(All).Where(x => x.Name == name && (target != null || x.IsStatic)))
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
        // A trigger that sets a flag rather than calling a method (e.g. GameManager.beginBossMode).
        FieldInfo field = type.GetField(name, All);
        if (field != null && args.Count == 1)
        {
            field.SetValue(field.IsStatic ? null : target, Convert(args[0], field.FieldType));
            return;
        }
        throw new Exception("no " + name + " on " + type.Name + " taking (" + string.Join(", ", args) + ")");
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
                values[i] = Convert(args[i], ps[i].ParameterType);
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
        if (t == typeof(GameObject))
        {
            // A scene path, or the Resources path of a prefab.
            if (s == "null") return null;
            return GameObject.Find(s) ?? Resources.Load(s) as GameObject ?? FindObject(s);
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (s == "null") return null;
            Component c = FindObject(s).GetComponent(t);
            if (c == null) throw new Exception("no " + t.Name + " at " + s);
            return c;
        }
        if (typeof(Delegate).IsAssignableFrom(t))
        {
            return MakeCallback(t, s);
        }
        throw new Exception("cannot pass " + t.Name);
    }

    /// <summary>
    /// A delegate of type t that prints "callback NAME" and its arguments.
    /// </summary>
    static Delegate MakeCallback(Type t, string name)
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
    /// properties, or methods without arguments.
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
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(f.IsStatic ? null : obj);
            PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (p != null) return p.GetValue(p.GetMethod.IsStatic ? null : obj);
            MethodInfo m = t.GetMethod(name, All | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null) return m.Invoke(m.IsStatic ? null : obj, null);
        }
        throw new Exception("no member " + name + " on " + type.Name);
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
