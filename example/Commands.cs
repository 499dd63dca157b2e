// The example's typed commands: what a player's finger, keys and eyes would do on the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns each typed line into a command word and arguments, acts on the scene through EngineHost,
/// input and reflection, and gathers every reply in one StringBuilder.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Set by the quit command; Program's read loop stops once it is true, and Launch clears it.
    /// </summary>
    public static bool HasQuit { get; internal set; }

    /// <summary>
    /// Runs one command line and returns what it printed.
    /// </summary>
    public static string Run(string line)
    {
        var sb = new StringBuilder();
        // A null separator array splits on any whitespace, so runs of spaces count once; a blank
        // line or one whose first word starts with # returns an empty string without running
        // anything.
        var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        try
        {
            // Bad marks a user mistake and is printed with the whole line; any other exception
            // goes to Report with the place it was thrown.
            Dispatch(words, sb);
        }
        catch (Bad e) { sb.AppendLine("bad argument: " + line + " (" + e.Message + ")"); }
        catch (Exception e) { Report(e, sb); }
        Console.Write(sb);
        return sb.ToString();
    }

    static void Dispatch(string[] w, StringBuilder sb)
    {
        // Commands that act on the game end with Frames(1) so the next command sees the result;
        // click, for example, presses mouse button 0, runs a frame, releases it and runs another.
        switch (w[0])
        {
            case "wait": EngineHost.Wait(Number(w, 1)); break;
            case "tap": Tap(w, sb); break;
            case "drag": Drag(w.Skip(1).Select(s => (int)Convert(s, typeof(int))).ToArray()); break;
            case "key": Input.PressKey((KeyCode)Convert(Arg(w, 1), typeof(KeyCode))); Frames(1); break;
            case "click": Input.PressMouse(0); Frames(1); Input.ReleaseMouse(0); Frames(1); break;
            case "pause": EngineHost.SendApplicationPause(true); Frames(1); break;
            case "resume": EngineHost.SendApplicationPause(false); Frames(1); break;
            case "alert":
                if (!PaperPlaneTools.Alert.PressButton((int)Convert(Arg(w, 1), typeof(int)))) sb.AppendLine("no alert");
                Frames(1);
                break;
            case "cloud":
                if (!File.Exists(Arg(w, 1))) throw new Bad("no file " + w[1]);
                VoxelBusters.NativePlugins.CloudServices.WriteExternally(File.ReadAllText(w[1]));
                Frames(1);
                break;
            case "show": Show(sb); break;
            // Runs no frame; setting HasQuit ends Program's loop after this reply.
            case "quit": EngineHost.SendApplicationQuit(); HasQuit = true; break;
            default: sb.AppendLine("unknown command: " + string.Join(" ", w)); break;
        }
    }

    static string Arg(string[] w, int i)
    {
        if (i >= w.Length) throw new Bad("missing argument");
        return w[i];
    }

    static float Number(string[] w, int i) { return (float)Convert(Arg(w, i), typeof(float)); }

    class Bad : Exception
    {
        public Bad(string message) : base(message) { }
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Frame();
    }

    /// <summary>
    /// Walks t and its base types matching the simple name only, so namespaces are ignored and a
    /// generic type such as ObjectPool`1 matches "ObjectPool".
    /// </summary>
    static bool IsA(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
            if (t.Name == name || (t.IsGenericType && t.Name.StartsWith(name + "`"))) return true;
        return false;
    }

    /// <summary>
    /// Live components of the named type (or a base of that name) on active objects, in scene order.
    /// </summary>
    public static List<Component> Live(string type)
    {
        var list = new List<Component>();
        foreach (var go in EngineHost.LiveObjects)
            if (go != null && go.activeInHierarchy)
                foreach (var c in go.GetComponents<Component>())
                    if (c != null && IsA(c.GetType(), type)) list.Add(c);
        return list;
    }

    // tap TYPE[#N] METHOD [ARGS]: what a button, toggle or event trigger calls.
    static void Tap(string[] w, StringBuilder sb)
    {
        var target = Arg(w, 1).Split('#');
        // The part after # is a 0-based index into the matches: "Button#2" picks the third active
        // Button, plain "Button" the first.
        int n = target.Length > 1 ? (int)Convert(target[1], typeof(int)) : 0;
        var found = Live(target[0]);
        if (n >= found.Count) throw new Bad("no active " + Arg(w, 1));
        var c = found[n];
        var args = w.Skip(3).ToArray();
        // Takes the public instance method of that name with the fewest parameters that still fit
        // the given arguments: with Foo(), Foo(int) and Foo(int, bool), one argument selects
        // Foo(int).
        var method = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == Arg(w, 2) && m.GetParameters().Length >= args.Length)
            .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
        if (method == null) throw new Bad("no method " + Arg(w, 2) + " taking " + args.Length + " arguments");
        var ps = method.GetParameters();
        var values = new object[ps.Length];
        // Parameters past the typed ones take their declared default, else zero for value types
        // and null for others; typed ones go through Convert, which only knows string, enums,
        // bool, int and float.
        for (int i = 0; i < ps.Length; i++)
            values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType)
                : ps[i].IsOptional ? ps[i].DefaultValue
                : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
        object result;
        try
        {
            // Invoke wraps an exception thrown inside the method in TargetInvocationException, so
            // the inner one is reported to show where it really came from.
            result = method.Invoke(c, values);
        }
        catch (TargetInvocationException e)
        {
            Report(e.InnerException, sb);
            result = null;
        }
        // A returned IEnumerator is started as a coroutine on the component, as a UI event would;
        // any other non-null result is printed after "=>".
        if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
        else if (result != null) sb.AppendLine("=> " + result);
        Frames(1);
    }

    /// <summary>
    /// Parse errors of the supported types and any unsupported type both end in Bad; numbers use
    /// the invariant culture, so "1.5" parses as a float but for an int gives "'1.5' is no number".
    /// </summary>
    static object Convert(string s, Type t)
    {
        try
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
        }
        throw new Bad("'" + s + "' is no " + (t == typeof(float) || t == typeof(int) ? "number" : t.Name));
    }

    /// <summary>
    /// The board's popped blocks or answer rows, in the order it gave them their letters or answers.
    /// </summary>
    public static List<T> Board<T>(string pool) where T : Component
    {
        // Reads the SolvingArea's pool field by name and copies its PopList, so later pops and
        // pushes leave the result alone; with no SolvingArea or no pool it is empty.
        var area = UnityEngine.Object.FindObjectOfType<SolvingArea>();
        var list = area == null ? null : (RenneVio.Patterns.ObjectPool<T>)SceneBuilder.Field(area, pool);
        return list == null ? new List<T>() : list.PopList.ToList();
    }

    public static List<WordBlock> Blocks() { return Board<WordBlock>("wordBlockPool"); }

    // drag I J K…: press block I, slide over J, K…, lift the finger.
    static void Drag(int[] order)
    {
        var blocks = Blocks();
        // All indexes are checked before the mouse goes down, so a bad one changes nothing.
        if (order.Length == 0 || order.Any(i => i < 0 || i >= blocks.Count)) throw new Bad("no such block");
        Input.PressMouse(0);
        blocks[order[0]].OnPointerDown();
        Frames(1);
        // Each step leaves the previous block and enters the next, with a frame between: "drag 0 2
        // 1" gives down on 0, exit 0 and enter 2, exit 2 and enter 1, then exit 1 and release.
        for (int i = 1; i < order.Length; i++)
        {
            blocks[order[i - 1]].OnPointerExit();
            blocks[order[i]].OnPointerEnter();
            blocks[order[i]].OnPointerEnter2();
            Frames(1);
        }
        blocks[order[order.Length - 1]].OnPointerExit();
        Input.ReleaseMouse(0);
        Frames(2);
    }

    static void Show(StringBuilder sb)
    {
        var scenes = UnityEngine.Object.FindObjectOfType<SceneManager>();
        sb.AppendLine("scene: " + (scenes != null ? scenes.CurrentSceneKind.ToString() : "Splash"));
        var popups = UnityEngine.Object.FindObjectOfType<PopupManager>();
        if (popups != null && popups.PopupStack != null)
            sb.AppendLine("popups: " + (popups.PopupStack.Count == 0 ? "none" : string.Join(" > ", popups.PopupStack)));
        var user = GameDataManager.userInfoCache;
        if (user != null) sb.AppendLine("coins: " + user.coin[user.currentLan]);
        // Lists enabled, non-blank texts that no CanvasGroup above them hides, one line each with
        // newlines flattened.
        foreach (Text t in Live("Text"))
            if (t.enabled && !string.IsNullOrWhiteSpace(t.text) && Visible(t.transform))
                sb.AppendLine("text: " + Path(t.transform) + " = " + t.text.Replace("\n", " "));
        var blocks = Blocks();
        if (blocks.Count > 0) sb.AppendLine("wheel: " + string.Join(" ", blocks.Select(b => b.myText)));
        var rows = Board<AnswerCellParent>("answerPool");
        for (int i = 0; i < rows.Count; i++)
            sb.AppendLine("row " + i + ": " + string.Join(" ", rows[i].cellPool.PopList.Select(c => c.IsOpen ? c.myText : "_")));
    }

    /// <summary>
    /// A CanvasGroup with alpha at or below zero on t or any ancestor hides it; active state is
    /// already filtered by Live.
    /// </summary>
    static bool Visible(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var g = t.GetComponent<CanvasGroup>();
            if (g != null && g.alpha <= 0f) return false;
        }
        return true;
    }

    static string Path(Transform t)
    {
        var s = t.name;
        // The loop stops before the topmost ancestor, so the root is left out: Label under Panel
        // under a parentless Canvas gives "Panel/Label".
        for (t = t.parent; t != null && t.parent != null; t = t.parent) s = t.name + "/" + s;
        return s;
    }

    // Prints the exception and where it was thrown in the project's files.
    static void Report(Exception e, StringBuilder sb)
    {
        // Uses the first stack frame that has a file name, which needs debug symbols; a path like
        // C:\x\src\Main.cs becomes src/Main.cs once backslashes are turned and everything before
        // the last matching folder is cut.
        var at = new StackTrace(e, true).GetFrames()?.FirstOrDefault(f => f.GetFileName() != null);
        var file = at == null ? "" : at.GetFileName().Replace('\\', '/');
        foreach (var part in new[] { "/src/", "/stubs/", "/example/" })
            if (file.Contains(part)) file = part.Substring(1) + file.Substring(file.LastIndexOf(part) + part.Length);
        sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " at " + file + ":" + at.GetFileLineNumber()));
    }
}
