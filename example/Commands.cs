/*
 * Reads one command line at a time and either drives input through Engine or prints game state
 * through Engine.Output. Run splits the line and dispatches it. The readers lean on reflection:
 * Find resolves a simple type name, Active picks live components of that name, and Convert turns
 * argument words into parameter values. The pointer, key, click and type commands each end with
 * one Engine.Frame call, so their effect is processed before the next line is read. Program sets
 * PrefsFile before any line is run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands of the start, one a line: what a player does (tap, hold, keys, typing) and
/// what a tester reads (the screen, a component, the prefs, a text's character positions).
/// </summary>
public static class Commands
{
    /// <summary>
    /// Program prints this once at startup, and Run prints it again after any unknown command.
    /// </summary>
    public const string Help =
        "frames N | wait SECONDS | down | up | key NAME | click TYPE[.INDEX].METHOD [ARGS] | type TEXT | show | inspect TYPE | prefs | mesh OBJECT | quit";

    /// <summary>
    /// When this is unset or the file does not exist yet, the prefs command prints a placeholder
    /// instead of failing, since File.Exists returns false in both cases.
    /// </summary>
    public static string PrefsFile;

    /// <summary>
    /// Find searches this assembly before Engine's, so a simple name declared in both resolves to
    /// the game's type.
    /// </summary>
    private static readonly Assembly GameAssembly = typeof(Launch).Assembly;

    private static void Print(string line) { Engine.Output(line); }

    /// <summary>Runs one command line; false when the run should end.</summary>
    public static bool Run(string line)
    {
        // Blank lines and lines starting with "#" are skipped and keep the run going. rest is the
        // line after the command word, trimmed but with inner spacing kept: "type  Big  Ball"
        // gives "Big  Ball".
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            // A malformed number throws out of Run, since nothing here catches it.
            case "frames": Engine.RunFrames(int.Parse(rest)); break;
            // The invariant culture makes "0.5" parse the same way under every locale.
            case "wait": Engine.RunSeconds(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "down": Engine.SetPointer(true); Engine.Frame(); break;
            case "up": Engine.SetPointer(false); Engine.Frame(); break;
            // The key name is matched case-insensitively, so "key space" and "key Space" both
            // press KeyCode.Space; an unknown name throws.
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Engine.Frame(); break;
            // Arguments come from the space-split words, so no single argument can contain a
            // space.
            case "click": Click(words.Skip(1).ToArray()); break;
            case "type": Type(rest); break;
            case "show": Show(); break;
            case "inspect": Inspect(rest); break;
            case "prefs": Print(File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile).TrimEnd() : "(no prefs yet)"); break;
            case "mesh": Mesh(rest); break;
            case "quit": return false;
            default: Print("unknown command; commands: " + Help); break;
        }
        // A recognized command can still end the run if Engine.QuitRequested became true while it
        // ran.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Only components on objects active in the hierarchy are returned. They are matched by simple
    /// type name without namespace, in Engine.Objects order, and Click's INDEX counts along this
    /// sequence.
    /// </summary>
    private static IEnumerable<MonoBehaviour> Active(string typeName)
    {
        return Engine.Objects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<MonoBehaviour>())
            .Where(mb => mb.GetType().Name == typeName);
    }

    /// <summary>
    /// Returns null when no type has that simple name.
    /// </summary>
    private static System.Type Find(string typeName)
    {
        return GameAssembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).FirstOrDefault(t => t.Name == typeName);
    }

    /// <summary>
    /// Enums parse case-insensitively. A Component parameter is found by object name: the first
    /// active object with that name, then its first component of the wanted type, or null. Anything
    /// else goes through ChangeType, so "3" for an int gives 3 and "true" for a bool gives true.
    /// </summary>
    private static object Convert(string text, System.Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == text && g.GetComponent<Component>() != null);
            return go == null ? null : go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
        }
        return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A button's handler or an animation event on an active component, or a static method.</summary>
    private static void Click(string[] words)
    {
        if (words.Length == 0)
        {
            Print("click TYPE[.INDEX].METHOD [ARGS]");
            return;
        }
        // "Player.2.Jump" gives type Player, index 2 and method Jump, while "Player.Jump" uses
        // index 0; the method is always the last part.
        string[] parts = words[0].Split('.');
        string method = parts[parts.Length - 1];
        int index = parts.Length == 3 ? int.Parse(parts[1]) : 0;
        string[] args = words.Skip(1).ToArray();
        System.Type type = Find(parts[0]);
        if (type == null)
        {
            Print("no type " + parts[0]);
            return;
        }
        // Public and non-public, instance and static methods all qualify; among overloads with the
        // same argument count, the first one GetMethods lists wins.
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null)
        {
            Print("no method " + parts[0] + "." + method + " taking " + args.Length + " arguments");
            return;
        }
        object target = null;
        // Static methods run without a live instance, so INDEX is ignored for them.
        if (!m.IsStatic)
        {
            target = Active(parts[0]).ElementAtOrDefault(index);
            if (target == null)
            {
                Print("no active " + parts[0] + (index > 0 ? " #" + index : ""));
                return;
            }
        }
        // Arguments are converted before the try block, so a bad argument throws out of Click
        // instead of being printed.
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        try
        {
            object result = m.Invoke(target, values);
            // Calling a coroutine method only builds its iterator, so the iterator is started on
            // the target component; a static method's iterator has no target and is not started.
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }
        catch (TargetInvocationException e)
        {
            // Only exceptions thrown inside the invoked method are caught here; the frame below
            // still runs.
            Print("exception in " + parts[0] + "." + method + ": " + e.InnerException);
        }
        Engine.Frame();
    }

    /// <summary>Types into the player's name field, then ends the edit as the field's event does.</summary>
    private static void Type(string text)
    {
        MainWindow main = Active("MainWindow").FirstOrDefault() as MainWindow;
        if (main == null)
        {
            Print("the name field is not on screen");
            return;
        }
        main.inPutText.text = text;
        main.OnEndEditClick();
        Engine.Frame();
    }

    /// <summary>
    /// Builds the full hierarchy path by recursion, e.g. "Game/UIMgr/MainWindow/Gold" for the gold
    /// label that Scene builds.
    /// </summary>
    private static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    /// <summary>The active windows, dialogs, tips and buttons, then every visible text.</summary>
    public static void Show()
    {
        // One snapshot of the active objects feeds every list, so all printed lines describe the
        // same moment.
        GameObject[] live = Engine.Objects.Where(go => go.activeInHierarchy).ToArray();
        Print("windows: " + string.Join(", ", live.Select(go => go.GetComponent<NewUIWindow>()).Where(w => w != null).Select(w => w.name)));
        Print("dialogs: " + string.Join(", ", live.Select(go => go.GetComponent<NewUIDlg>()).Where(d => d != null).Select(d => d.dlg.ToString())));
        Print("tips: " + string.Join(", ", live.Select(go => go.GetComponent<NewUITip>()).Where(t => t != null).Select(t => t.tip.ToString())));
        // Buttons are found by a name suffix rather than by a component, e.g. "FreeGiftButton" or
        // "ReviveButton".
        Print("buttons: " + string.Join(", ", live.Where(go => go.name.EndsWith("Button")).Select(go => go.name)));
        foreach (GameObject go in live)
        {
            Text text = go.GetComponent<Text>();
            // Empty texts are left out; every other text prints with its full path.
            if (text != null && text.text.Length > 0) Print("  " + Path(go.transform) + ": " + text.text);
        }
    }

    /// <summary>The fields and properties of an active component, or of a singleton's Instance.</summary>
    private static void Inspect(string typeName)
    {
        System.Type type = Find(typeName);
        // A live component is preferred; failing that, a public static Instance property, then a
        // public static Instance field, supplies the object.
        object target = Active(typeName).FirstOrDefault();
        if (target == null && type != null)
        {
            PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
            FieldInfo field = type.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
            target = instance != null ? instance.GetValue(null) : field != null ? field.GetValue(null) : null;
        }
        if (target == null)
        {
            Print("nothing to inspect: " + typeName);
            return;
        }
        if (target is Component c) Print("  position = " + c.transform.position);
        // DeclaredOnly limits the listing to members of the object's own class, leaving out
        // inherited ones such as those of MonoBehaviour.
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (FieldInfo f in target.GetType().GetFields(all)) Print("  " + f.Name + " = " + Describe(f.GetValue(target)));
        foreach (PropertyInfo p in target.GetType().GetProperties(all))
        {
            // Indexers and write-only properties are skipped because they cannot be read without
            // arguments.
            if (p.GetIndexParameters().Length == 0 && p.CanRead) Print("  " + p.Name + " = " + Describe(p.GetValue(target)));
        }
    }

    private static string Describe(object value)
    {
        // Material is tested before UnityEngine.Object so that it shows its texture and colour,
        // not only its name.
        if (value == null) return "null";
        if (value is Material m && m) return m.name + " (" + Describe(m.mainTexture) + ", " + m.color + ")";
        // Unity's bool conversion makes a destroyed object print "null", the same as a real null.
        if (value is UnityEngine.Object o) return o ? o.name : "null";
        // Strings and dictionaries are tested before IEnumerable, which both implement; otherwise
        // a string would print as a list of characters. A List<int> holding 1 and 2 prints "[1,
        // 2]".
        if (value is string s) return "\"" + s + "\"";
        if (value is IDictionary dict) return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => k + ": " + Describe(dict[k]))) + "}";
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        return value.ToString();
    }

    /// <summary>Where each character of an active object's text stands.</summary>
    private static void Mesh(string name)
    {
        // The name may be a plain object name or the tail of the object's path, e.g. "Gold" or
        // "MainWindow/Gold"; the first active Text object that matches is used.
        GameObject go = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Text>() != null && (g.name == name || Path(g.transform).EndsWith("/" + name)));
        if (go == null)
        {
            Print("no active text " + name);
            return;
        }
        Text text = go.GetComponent<Text>();
        Vector3[] at = text.characterPositions;
        // Each character is paired with the position at the same index, and only that position's x
        // is printed.
        for (int i = 0; i < at.Length; i++) Print("  '" + text.text[i] + "' x = " + at[i].x);
    }
}
