/*
 * Drives the game from standard input. Main builds and starts a scene through Scenes.Load, then
 * hands each line to Shell.Run. Run parses the line, acts on scene objects through reflection, the
 * Input calls or button listeners, and then advances one frame with Host.Frame. Errors are caught,
 * kept in Host.errors and printed, so one bad command does not end the loop. End of input quits
 * the host, and so does the quit command.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts a scene (main or thumbGenerator) with dataPath src and persistentDataPath .persistent, then
// reads the user's commands, one a line, until quit or the end of input.
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Load(args.Length > 0 ? args[0] : "main", "src", ".persistent");
        string line;
        while ((line = Console.ReadLine()) != null && Shell.Run(line)) { }
        // A null line means input ended. After the quit command, Host.Quit has already run, so
        // this test keeps it from being called twice.
        if (line == null) Host.Quit();
    }
}

public static class Shell
{
    // Runs one command; false after quit.
    public static bool Run(string line)
    {
        // The count of 4 lets the last word keep the rest of the line, spaces included. For
        // example, "send Canvas/X SetName two words" passes "two words" as the argument.
        string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                // Returns before the shared Host.Frame below. So "frame" runs 1 frame, "frame 3"
                // runs 3, and "frame 0" runs none.
                case "frame": for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0; i--) Host.Frame(); return true;
                case "send": Send(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "click": Find(w[1]).GetComponent<Button>().onClick.Invoke(); break;
                case "key": UnityEngine.Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
                case "wheel": UnityEngine.Input.SetAxis("Mouse ScrollWheel", Float(w[1])); break;
                case "mouse": UnityEngine.Input.HoldMouseButton(int.Parse(w[1]), new Vector3(Float(w[2]), Float(w[3]))); break;
                // The read-only commands tree and get return early, so they never advance a frame.
                case "tree": Tree(Find(w[1]).transform, ""); return true;
                case "get": Console.WriteLine(Get(Find(w[1]), w[2], w[3])); return true;
                case "quit": Host.Quit(); return false;
                default: Console.WriteLine("unknown command: " + w[0]); return true;
            }
        }
        catch (Exception e)
        {
            // A method called through MethodInfo.Invoke has its exception wrapped, so the inner
            // one is reported instead.
            e = e is TargetInvocationException ? e.InnerException : e;
            Host.errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // Reached after every acting command, and after every failed one, so its effects show in
        // the next frame.
        Host.Frame();
        return true;
    }

    // The object at a path from a root of the scene, inactive ones too.
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(o => o.name == parts[0]);
        // The first segment is matched among the scene roots, including inactive ones. The rest
        // goes to Transform.Find, as in "Canvas/MainMenu/PlayBtn". A missing root becomes null
        // here and ends in the exception below.
        GameObject found = parts.Length == 1 ? root : root?.transform.Find(parts[1])?.gameObject;
        return found ?? throw new ArgumentException("no object at " + path);
    }

    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // As a persistent call, an animation event or UnitySendMessage: the method on each component that has it.
    static void Send(GameObject target, string method, string argument)
    {
        bool sent = false;
        foreach (Component c in target.GetComponents<Component>())
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == method && m.GetParameters().Length <= 1))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(argument, ps[0].ParameterType) };
                // A parameterless method fits only when no argument was given. A one-parameter
                // method fits only when Convert produced a value, so "send X Foo 5" can reach
                // Foo(int) but not Foo(). Each component gets at most one call, but every
                // component with a fitting method gets one.
                if (ps.Length == 0 ? argument != null : args[0] == null) continue;
                m.Invoke(c, args);
                sent = true;
                break;
            }
        if (!sent) Console.WriteLine("no method " + method + " at " + target.name);
    }

    static object Convert(string s, Type type)
    {
        if (type == typeof(string)) return s;
        if (type == typeof(int)) return int.TryParse(s, out int i) ? i : null;
        if (type == typeof(float)) return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : null;
        if (type == typeof(bool)) return bool.TryParse(s, out bool b) ? b : null;
        // dragging is true only when the argument is the word "dragging".
        if (type == typeof(PointerEventData)) return new PointerEventData(null) { dragging = s == "dragging" };
        if (type == typeof(GameObject)) return Find(s);
        // Find throws if the path is wrong. A missing component gives null, and Send then skips
        // the method.
        if (typeof(Component).IsAssignableFrom(type)) return Find(s).GetComponent(type);
        return null;
    }

    static void Tree(Transform t, string indent)
    {
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
        foreach (Transform child in t) Tree(child, indent + "  ");
    }

    static string Get(GameObject target, string component, string member)
    {
        // The component is matched by its short type name. First throws if no component matches.
        Component c = target.GetComponents<Component>().First(c => c.GetType().Name == component);
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // A property is tried before a field. If neither exists, GetField returns null and the
        // call throws, which Run reports.
        object value = c.GetType().GetProperty(member, all) is PropertyInfo p ? p.GetValue(c) : c.GetType().GetField(member, all).GetValue(c);
        // Collections print as their items joined by commas. A string is left out of this because
        // it is also IEnumerable of chars.
        return value is IEnumerable list && !(value is string) ? string.Join(", ", list.Cast<object>()) : "" + value;
    }
}
