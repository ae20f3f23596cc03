/*
 * Registers the scenes, loads the menu, runs one frame, then reads commands from standard input
 * until it ends. Run resolves the second word through Scenes.Find and turns the command into a
 * message, a reflective method call, frames of waiting or an inspector dump. Main then prints
 * every active label, even after a failed command.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part outside Unity: loads the menu, then turns each typed line into the messages that
/// NGUI and physics would send, and prints the active labels after each. Commands: see README.md.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Invariant culture makes float.Parse and Convert.ChangeType read "0.5" with a dot,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Load("Menu");
        // This first frame gives the menu's scripts their Start before any command is read.
        Engine.Frame(1 / 60f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // Any exception from a command, such as a missing word or a name Scenes.Find cannot
            // match, becomes one error line, and the loop goes on.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            // Labels under an inactive parent are left out, so a panel's labels appear only once
            // the panel is on.
            var labels = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UILabel>());
            Console.WriteLine("labels: " + string.Join(" | ", labels.Select(l => l.name + "=" + l.text)));
        }
    }

    static void Run(string[] words)
    {
        // The second word names an object for every command but wait, where it is seconds;
        // one-word commands get a null target.
        var target = words.Length > 1 && words[0] != "wait" ? Scenes.Find(words[1]) : null;
        // Only show may act on an inactive object; any other command on one is refused before it
        // runs.
        if (target != null && !target.activeInHierarchy && words[0] != "show")
        {
            Console.WriteLine(target.name + " is not active");
            return;
        }
        switch (words[0])
        {
            case "tap":
                Tap(target, words[2], words.Length > 3 ? words[3] : null);
                break;
            case "click":
                target.SendMessage("OnClick");
                break;
            case "press":
            case "release":
                target.SendMessage("OnPress", words[0] == "press");
                break;
            case "touch":
                Scenes.Touch(target);
                break;
            case "wait":
                Scenes.Wait(float.Parse(words[1]));
                break;
            case "show":
                Show(target);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// An NGUI button's click delegate: a public method of one of the object's components.
    /// </summary>
    static void Tap(GameObject target, string method, string arg)
    {
        foreach (var c in target.GetComponents<Component>())
        {
            // Components are searched in the order they were added, and the first public method
            // with the name and the right parameter count wins. The count is one when an argument
            // was typed and none when not.
            var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m != null)
            {
                var type = arg == null ? null : m.GetParameters()[0].ParameterType;
                // A GameObject parameter takes the argument as an object name; any other type is
                // converted from text, so "2" for an int gives 2, and a non-number throws
                // FormatException.
                object value = type == typeof(GameObject) ? Scenes.Find(arg) : arg == null ? null : Convert.ChangeType(arg, type);
                m.Invoke(c, arg == null ? null : new[] { value });
                return;
            }
        }
        Console.WriteLine("no method " + method + " on " + target.name);
    }

    /// <summary>
    /// What Unity's inspector shows of the object.
    /// </summary>
    static void Show(GameObject target)
    {
        var t = target.transform;
        Console.WriteLine(target.name + (target.activeInHierarchy ? " active" : " inactive") + ", tag " + target.tag);
        Console.WriteLine("  Transform: position=" + t.position + ", rotation=" + t.localRotation.eulerAngles);
        foreach (var c in target.GetComponents<Component>())
        {
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Text(f.GetValue(c)));
            var enabled = c is Behaviour b ? (b.enabled ? " (enabled)" : " (disabled)") : "";
            Console.WriteLine("  " + c.GetType().Name + enabled + ": " + string.Join(", ", fields));
        }
    }

    static string Text(object value)
    {
        if (value is UnityEngine.Object o)
        {
            // A destroyed object converts to false and so shows as None, like a null reference.
            return o ? o.name : "None";
        }
        // A string is enumerable too and must not print as characters; arrays print item by item,
        // e.g. [Icon1, Icon2].
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        }
        return value?.ToString() ?? "None";
    }
}
