/*
 * Drives the game from standard input. Main registers the scene builders, loads the first scene,
 * and then hands each input line to Run, which dispatches on the first word. Commands that act on
 * objects find them by name through Host.Find, call public members by reflection, and turn their
 * text arguments into values with Conv. Show and its helpers Members, Pair and Fmt turn objects,
 * components and static state back into one line of text. Main catches and prints every error a
 * command throws, so one bad line never ends the run.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host: builds the scenes, loads "main", then runs typed commands (one a line) against the frame loop.
public static class Program
{
    /// <summary>
    /// Invariant culture makes "1.5" parse and print the same way on any machine locale.
    /// </summary>
    static readonly CultureInfo IC = CultureInfo.InvariantCulture;
    /// <summary>
    /// Types are found by simple name, searching the game's assembly before the engine's.
    /// </summary>
    static readonly Assembly[] Asms = { typeof(GameManager).Assembly, typeof(GameObject).Assembly };
    const BindingFlags Pub = BindingFlags.Public | BindingFlags.Instance;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("main");
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Tokens are separated by spaces, so no argument can hold a space, except the value of
            // set, which Set joins back together.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped as comments.
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            if (a[0] == "quit") break;
            try { Run(a); }
            catch (Exception e)
            {
                // Invoke wraps whatever the called method throws, so the wrapper is removed to
                // show the game's own error.
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // Need and Conv throw plain Exception for failed lookups, so only their message is
                // printed, such as "no object: Foo". Other types keep their name, such as
                // "IndexOutOfRangeException: ..." when a command is missing an argument.
                Console.WriteLine(e.GetType() == typeof(Exception) ? e.Message : e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static void Run(string[] a)
    {
        switch (a[0])
        {
            case "scene": SceneManager.LoadScene(a[1]); Host.Frame(); break;
            case "wait": Host.RunSeconds(F(a[1])); break;
            case "hold":
                // Key names match case-insensitively, so "space" becomes KeyCode.Space. The key
                // stays held for the given seconds of frames and is released afterwards.
                KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Host.HoldKey(k); Host.RunSeconds(F(a[2])); Host.ReleaseKey(k); break;
            case "axis": CnControls.CnInputManager.SetAxis(a[1], F(a[2])); break;
            // One frame runs after the teleport so scripts and physics see the new world position.
            case "move": Need(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); Host.Frame(); break;
            case "click": Click(a); break;
            case "set": Set(a); break;
            case "show": Show(a[1]); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    /// <summary>
    /// A malformed number throws FormatException, which Main reports.
    /// </summary>
    static float F(string s) => float.Parse(s, IC);

    static GameObject Need(string name) => Host.Find(name) ?? throw new Exception("no object: " + name);

    /// <summary>
    /// GetTypes runs again on every lookup. When two namespaces share a simple name, the first type
    /// found wins.
    /// </summary>
    static Type FindType(string name) =>
        Asms.SelectMany(x => x.GetTypes()).FirstOrDefault(t => t.Name == name);

    static Component[] Comps(GameObject g) => g.GetComponents<Component>();

    // click OBJECT METHOD [ARG...]: the first component with a public method of that name and arity.
    static void Click(string[] a)
    {
        // For "click AIPerson AssignTarget AICarBeforeDoor AICarFront AICarBack", args holds three
        // names, so only AssignTarget overloads with three parameters are tried.
        GameObject g = Need(a[1]);
        if (!g.activeInHierarchy) { Console.WriteLine("not active: " + a[1]); return; }
        string[] args = a.Skip(3).ToArray();
        Exception bad = null;
        foreach (Component c in Comps(g))
            foreach (MethodInfo m in c.GetType().GetMethods(Pub).Where(x => x.Name == a[2] && x.GetParameters().Length == args.Length))
            {
                object[] vals;
                // When any argument fails to convert for this candidate, the error is kept and the
                // next candidate is tried. The first candidate whose arguments all convert is
                // invoked.
                try { vals = m.GetParameters().Select((p, i) => Conv(args[i], p.ParameterType)).ToArray(); }
                catch (Exception e) { bad = e; continue; }
                object r = m.Invoke(c, vals);
                // One frame runs after the call so its effects settle before any return value is
                // printed.
                Host.Frame();
                if (m.ReturnType != typeof(void)) Console.WriteLine(Fmt(r));
                return;
            }
        // When candidates existed but none of them converted, the last conversion error is
        // reported instead of "no method".
        if (bad != null) throw bad;
        Console.WriteLine("no method: " + a[1] + " " + a[2]);
    }

    // set TYPE.FIELD VALUE (static) or set OBJECT COMPONENT.FIELD VALUE (instance).
    static void Set(string[] a)
    {
        // "set GameManager.score 5" takes the text before the last dot as a type name. When no
        // type has that name, the whole token is treated as an object name. The dot > 0 test keeps
        // a leading dot from ever naming a type.
        int dot = a[1].LastIndexOf('.');
        Type st = dot > 0 ? FindType(a[1].Substring(0, dot)) : null;
        // The value is every remaining token joined by single spaces, so a string value may
        // contain spaces, but runs of spaces shrink to one.
        if (st != null) { Assign(st, null, a[1].Substring(dot + 1), string.Join(" ", a.Skip(2)), BindingFlags.Public | BindingFlags.Static); return; }
        GameObject g = Need(a[1]);
        // The second token must contain a dot, because a bare component name leaves cf[1] out of
        // range.
        string[] cf = a[2].Split('.');
        // Components are matched by simple type name, and the first one on the object wins.
        Component c = Comps(g).FirstOrDefault(x => x.GetType().Name == cf[0]);
        if (c == null) { Console.WriteLine("no component: " + cf[0]); return; }
        Assign(c.GetType(), c, cf[1], string.Join(" ", a.Skip(3)), Pub);
    }

    static void Assign(Type t, object target, string name, string value, BindingFlags f)
    {
        // A public field takes precedence over a property with the same name.
        FieldInfo fi = t.GetField(name, f);
        PropertyInfo pi = fi == null ? t.GetProperty(name, f) : null;
        if (fi != null) fi.SetValue(target, Conv(value, fi.FieldType));
        else if (pi != null) pi.SetValue(target, Conv(value, pi.PropertyType));
        else Console.WriteLine("no field: " + t.Name + "." + name);
    }

    // Text to a parameter or field value; objects by name (scene objects, or the scenes' named assets).
    static object Conv(string s, Type t)
    {
        // Strings are checked first, so the text "null" assigned to a string stays the literal
        // word.
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        // A Vector3 is written as "x,y,z" without spaces, such as "1,0,2.5".
        if (t == typeof(Vector3)) { float[] v = s.Split(',').Select(F).ToArray(); return new Vector3(v[0], v[1], v[2]); }
        // "null" only means null for reference types. For value types it reaches ChangeType and
        // fails there.
        if (s == "null" && !t.IsValueType) return null;
        if (t == typeof(GameObject)) return Need(s);
        if (t == typeof(Transform)) return Need(s).transform;
        if (typeof(Component).IsAssignableFrom(t)) return Need(s).GetComponent(t) ?? throw new Exception("no " + t.Name + " on " + s);
        // Other engine objects, such as materials, sprites and audio clips, come from the names
        // registered by Scenes.Named.
        if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return Scenes.Asset(s) ?? throw new Exception("no asset: " + s);
        // Everything else goes through ChangeType with invariant culture, so "90" becomes 90f for
        // a float field.
        return System.Convert.ChangeType(s, t, IC);
    }

    static void Show(string name)
    {
        GameObject g = Host.Find(name);
        // The implicit bool conversion treats a destroyed object as not found.
        if (g)
        {
            Vector3 p = g.transform.position;
            Vector3 r = g.transform.eulerAngles;
            // Rotation is printed only when some Euler angle is away from zero (squared length
            // above 1e-6), and the tag only when it is not the default.
            Console.WriteLine(g.name + " active=" + g.activeInHierarchy + " pos=" + Fmt(p) + (r.sqrMagnitude > 1e-6f ? " rot=" + Fmt(r) : "") + (g.tag != "Untagged" ? " tag=" + g.tag : ""));
            foreach (Component c in Comps(g))
                if (!(c is Transform)) Console.WriteLine("  " + c.GetType().Name + ":" + Members(c, c.GetType().Assembly == typeof(GameObject).Assembly));
            return;
        }
        // When no object has this name, the name is tried as a type, and its public static state
        // is printed.
        Type t = FindType(name);
        const BindingFlags S = BindingFlags.Public | BindingFlags.Static;
        // Static fields go through Pair, and the ones Pair cannot print drop out. Static
        // properties are read only when their type is Simple.
        string st = t == null ? "" : string.Concat(t.GetFields(S).Select(f => Pair(f.Name, f.GetValue(null), f.FieldType))
            .Concat(t.GetProperties(S).Where(pr => Simple(pr.PropertyType)).Select(pr => Pair(pr.Name, pr.GetValue(null), pr.PropertyType))).Where(x => x != null));
        // A type with nothing printable is also reported as "no object".
        Console.WriteLine(st == "" ? "no object: " + name : t.Name + ":" + st);
    }

    // Public fields of a component (engine types: their simple properties too); enabled only when off.
    static string Members(object o, bool engine)
    {
        Type t = o.GetType();
        // Game types also list their simple static fields; engine types never do.
        var parts = t.GetFields(Pub).Select(f => Pair(f.Name, f.GetValue(o), f.FieldType, engine))
            .Concat(t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !engine && Simple(f.FieldType)).Select(f => Pair(f.Name, f.GetValue(null), f.FieldType)));
        // Engine components add indexer-free simple properties not declared on Component or
        // Object, which leaves out name, tag and the like. A getter that throws is dropped. Game
        // behaviours instead get enabled put first.
        if (engine)
            parts = parts.Concat(t.GetProperties(Pub).Where(p => p.GetIndexParameters().Length == 0 && Simple(p.PropertyType) && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
                .Select(p => { try { return Pair(p.Name, p.GetValue(o), p.PropertyType); } catch { return null; } }));
        else if (o is Behaviour b) parts = parts.Prepend(" enabled=" + b.enabled);
        // Filtering " enabled=True" means enabled only appears when it is false. hideFlags is
        // never shown.
        return string.Concat(parts.Where(x => x != null && !x.StartsWith(" hideFlags=") && x != " enabled=True"));
    }

    static bool Simple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3);

    static string Pair(string n, object v, Type t, bool engine = false)
    {
        // Simple values always print inline. For engine components, Color values and engine object
        // references print inline as well.
        if (Simple(t) || engine && (t == typeof(Color) || typeof(UnityEngine.Object).IsAssignableFrom(t))) return " " + n + "=" + Fmt(v);
        // Collections print only their count, such as " checkpoints[3]" for a Transform array. The
        // one exception is a non-empty array of simple elements, which the next line lists in
        // full. An empty array prints "[0]".
        if (v is ICollection col && !(v is Array arr && arr.Length > 0 && Simple(t.GetElementType()))) return " " + n + "[" + col.Count + "]";
        if (v is Array a) return " " + n + "=[" + string.Join(",", a.Cast<object>().Select(Fmt)) + "]";
        // Non-engine class instances from the game's assembly nest their own public fields inside
        // braces.
        if (v != null && !(v is UnityEngine.Object) && t.IsClass && t.Assembly == typeof(GameManager).Assembly) return " " + n + "={" + Members(v, false).Trim() + "}";
        // Anything else, such as other structs and non-game classes, is left out of the output.
        return null;
    }

    /// <summary>
    /// Floats keep up to three decimals, so 2.75f prints "2.75" and 1f/3 prints "0.333". Engine
    /// objects print their name, or "null" once destroyed. Strings are quoted with newlines
    /// escaped.
    /// </summary>
    static string Fmt(object v) => v switch
    {
        null => "null",
        float f => f.ToString("0.###", IC),
        Vector3 p => "(" + Fmt(p.x) + "," + Fmt(p.y) + "," + Fmt(p.z) + ")",
        Color c => "(" + Fmt(c.r) + "," + Fmt(c.g) + "," + Fmt(c.b) + "," + Fmt(c.a) + ")",
        UnityEngine.Object u => u ? u.name : "null",
        string s => "\"" + s.Replace("\n", "\\n") + "\"",
        _ when v.GetType().IsClass && v.GetType().Assembly == typeof(GameManager).Assembly => "{" + Members(v, false).Trim() + "}",
        _ => Convert.ToString(v, IC),
    };
}
