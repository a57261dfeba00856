// The start: does the Unity player's part on the stand-in. It loads the first build scene, then
// reads one command a line from standard input and runs frames on it.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        // Float parsing in commands and every printed number follow the current culture, so
        // setting it to the invariant one keeps "0.5" a valid value and prints vectors with a dot
        // on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var quit = false;
        // Application.Quit raises quitting, which sets the flag. The command that quit still
        // finishes and prints its status, and the loop then stops before reading another line.
        Application.quitting += () => quit = true;
        Scenes.Register();
        Engine.Load(0);
        for (string line; !quit && (line = Console.ReadLine()) != null;) {
            Run(line);
        }
    }

    public static void Run(string command) {
        // Leading words that are exact, case-sensitive KeyCode names are held for this command;
        // the rest is a frame count, nothing, or an action. For "W D 10" the keys are W and D and
        // rest is ["10"], so ten frames run with both held. IsDefined with a string checks names
        // only, so "10" is never taken as a key.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = words.TakeWhile(w => Enum.IsDefined(typeof(KeyCode), w)).Select(Enum.Parse<KeyCode>).ToArray();
        var rest = words[keys.Length..];
        // Hold replaces the held set, so a command naming no keys releases them all, and named
        // keys stay held even when the command turns out unknown.
        Engine.Hold(keys);
        if (rest.Length == 0) {
            Frames(1);
        } else if (rest.Length == 1 && int.TryParse(rest[0], out var count)) {
            Frames(count);
        } else if (keys.Length > 0 || !Act(rest[0], rest[1..])) {
            Console.WriteLine("unknown command: " + command);
        }
        var selected = EventSystem.current?.currentSelectedGameObject;
        Console.WriteLine($"frame={Time.frameCount} scene={SceneManager.GetActiveScene().name} timeScale={Time.timeScale} selected={Format(selected)}");
    }

    static void Frames(int count) {
        for (var i = 0; i < count; i++) {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Returns false only when the verb and argument count match no known form. Once a form matches
    /// it returns true even for an unknown name, because Find has already printed that.
    /// </summary>
    static bool Act(string verb, string[] args) {
        switch (verb, args.Length) {
            // The axis name is every argument but the last, joined with spaces, so "axis Mouse X
            // -1" sets "Mouse X" to -1.
            case ("axis", > 1) when float.TryParse(args[^1], out var value):
                Engine.SetAxis(string.Join(" ", args[..^1]), value);
                return true;
            case ("click" or "show", 1):
            case ("hit" or "part" or "enter" or "exit", 2):
            case ("move" or "turn", 4) when args[1..].All(a => float.TryParse(a, out _)):
                break;
            default:
                return false;
        }
        var target = Find(args[0]);
        var other = args.Length == 2 ? Find(args[1]) : target;
        if (target == null || other == null) {
            return true;
        }
        var vector = args.Length == 4 ? new Vector3(float.Parse(args[1]), float.Parse(args[2]), float.Parse(args[3])) : Vector3.zero;
        switch (verb) {
            case "show":
                Show(target);
                return true;
            case "move":
                target.transform.position = vector;
                return true;
            case "turn":
                target.transform.Rotate(vector);
                return true;
            case "click" when !target.activeInHierarchy:
                Console.WriteLine(args[0] + " is not shown");
                return true;
            case "click":
                EventSystem.current?.SetSelectedGameObject(target);
                target.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "hit":
                Engine.Hit(target, other);
                break;
            case "part":
                Engine.Part(target, other);
                break;
            case "enter":
                Engine.Enter(target, other);
                break;
            case "exit":
                Engine.Exit(target, other);
                break;
        }
        // Hit, part, enter and exit only queue their event in Engine, and this frame delivers it;
        // click also gets one frame, while show, move and turn run none.
        Frames(1);
        return true;
    }

    public static GameObject Find(string name) {
        // OrderBy is stable and puts active objects first, so an active object beats an inactive
        // one of the same name. Two buttons are named Back, and the one on the shown panel is
        // found; among equally active objects the earlier in Engine.objects wins.
        var found = Engine.objects.OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == name);
        if (found == null) {
            Console.WriteLine("unknown object: " + name);
        }
        return found;
    }

    // The project's scripts show every field; the stand-in's components show their public state.
    static void Show(GameObject shown) {
        var t = shown.transform;
        Console.WriteLine($"{shown.name} active={shown.activeSelf} parent={Format(t.parent)} position={t.position} rotation={t.rotation}");
        foreach (var component in shown.GetComponents<Component>()) {
            var type = component.GetType();
            var flags = BindingFlags.Instance | BindingFlags.Public;
            // Engine types list public fields plus public properties declared on Component
            // subclasses, which leaves out those Component itself declares; project scripts list
            // all their instance fields except internal ones, and GetFields never returns private
            // fields of base classes.
            var state = type.Assembly == typeof(Component).Assembly
                ? type.GetFields(flags).Select(f => (f.Name, f.GetValue(component))).Concat(type.GetProperties(flags)
                    .Where(p => p.DeclaringType.IsSubclassOf(typeof(Component))).Select(p => (p.Name, p.GetValue(component))))
                : type.GetFields(flags | BindingFlags.NonPublic).Where(f => !f.IsAssembly).Select(f => (f.Name, f.GetValue(component)));
            Console.WriteLine($"  {type.Name}: " + string.Join(" ", state.Select(s => s.Name + "=" + Format(s.Item2))));
        }
    }

    /// <summary>
    /// Case order matters: Unity objects print by name before the IEnumerable case could list them,
    /// and strings are caught before being read as character lists. For example, a
    /// List&lt;LevelSelector&gt; prints as [Level1Card, Level2Card].
    /// </summary>
    static string Format(object value) => value switch {
        null => "none",
        UnityEngine.Object o => o.name,
        string or ValueType => value.ToString(),
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        _ => value.GetType().Name + "{" + string.Join(" ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}"
    };
}
