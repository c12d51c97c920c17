/*
 * Drives the game from text commands. Main calls Boot to reset the engine, build the boot scene
 * and run its first frames, then passes each line of standard input to Command. Command splits the
 * line into words and Run dispatches on the first word. Most commands find their target through
 * Find, which searches ActiveObjects: a depth-first walk of the visible root objects, keeping
 * those active in the hierarchy. Call, Set and Convert use reflection to turn the text words into
 * typed arguments, fields and properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part (the boot scene, frames of 1/30 s, taps) and reads commands
/// from standard input, one a line.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 30;

    public static void Main()
    {
        Boot();
        string line;
        // ReadLine returns null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Runs one command line; blank lines and lines starting with # are skipped, and a command
    /// that cannot be done prints why.
    /// </summary>
    public static void Command(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        try
        {
            // RemoveEmptyEntries keeps repeated spaces from producing empty words.
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e)
        {
            // Exceptions from method.Invoke arrive wrapped in a TargetInvocationException, so the
            // inner message is the one that names the real cause.
            Console.WriteLine("cannot " + line + ": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Makes the boot scene (GameManager, UIRoot, the main camera) and runs its first frames.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.CreateSceneObject("GameManager", typeof(GameManager));
        Engine.CreateSceneObject("UIRoot", typeof(UIRoot));
        Engine.CreateSceneObject("Main Camera", typeof(Camera));
        // At 1/30 s a frame, 0.1 s rounds to three frames.
        Wait(0.1f);
    }

    public static void Wait(float seconds)
    {
        // The frame count is the rounded number of whole frames. For example, Wait(1) runs 30
        // frames, and any time under half a frame runs none.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            Engine.RunFrame(FrameTime);
        }
    }

    static void Run(string[] words)
    {
        // A command given too few words throws IndexOutOfRangeException here or below, and Command
        // reports it.
        string[] args = words.Skip(1).ToArray();
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(args[0], CultureInfo.InvariantCulture));
                break;
            case "open":
                WindowManager.Instance.OpenWindow<WindowBase>(Enum.Parse<WindowName>(args[0]));
                break;
            case "call":
                Call(args[0], args[1], args.Skip(2).ToArray());
                break;
            case "tap":
                Tap(Find(args[0]));
                break;
            case "drag":
                // This only begins the drag; the release command ends it and runs one frame.
                Handler<IBeginDragHandler>(Find(args[0])).OnBeginDrag(new PointerEventData());
                break;
            case "release":
                Engine.ReleasePointer();
                Engine.RunFrame(FrameTime);
                break;
            case "set":
                Set(Find(args[0]), args[1], args.Skip(2).ToArray());
                break;
            case "active":
                // Any word other than "on" deactivates the object.
                Find(args[0]).SetActive(args[1] == "on");
                break;
            case "recipe":
                Recipe(args);
                break;
            case "network":
                Engine.SetNetwork(args[0] == "on");
                break;
            case "pause":
                Engine.SetApplicationPaused(args[0] == "on");
                break;
            case "show":
                Show(Find(args[0]), args[0]);
                break;
            default:
                throw new ArgumentException("no such command");
        }
    }

    /// <summary>
    /// Calls a public method of the first active component of that class, as a button or an event
    /// trigger bound in a scene does.
    /// </summary>
    static void Call(string typeName, string methodName, string[] args)
    {
        // Matches the simple type name against components of active objects, in walk order, and
        // takes the first.
        var component = ActiveObjects().SelectMany(go => go.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == typeName) ?? throw new ArgumentException("no active " + typeName);
        // The command line gives no callback: each Action parameter gets one that prints a line.
        Action callback = () => Console.WriteLine("[callback] " + typeName + "." + methodName);
        // Overloads of that name are tried in reflection order, and the first one that accepts the
        // words is invoked.
        foreach (var method in component.GetType().GetMethods().Where(m => m.Name == methodName))
        {
            var parameters = method.GetParameters();
            var given = parameters.Where(p => p.ParameterType != typeof(Action)).ToList();
            // An overload is skipped if it has more words than non-Action parameters, or if a
            // parameter left without a word is not optional. For example, Foo(int a, Action cb,
            // int b = 2) called with "5" gives [5, callback, 2].
            if (args.Length > given.Count || given.Skip(args.Length).Any(p => !p.IsOptional)) continue;
            object[] values;
            int next = 0;
            try
            {
                // The next counter moves inside Select, so ToArray must run here for the words to
                // be consumed in parameter order. A word that fails to convert sends the loop on
                // to the next overload.
                values = parameters.Select(p => p.ParameterType == typeof(Action) ? callback
                    : next < args.Length ? Convert(args[next++], p.ParameterType) : p.DefaultValue).ToArray();
            }
            catch (Exception)
            {
                continue;
            }
            method.Invoke(component, values);
            return;
        }
        throw new ArgumentException("no method " + methodName + " takes these values");
    }

    static void Tap(GameObject go)
    {
        // Only the graphics on this object are checked, not its parents or anything covering it.
        if (go.GetComponents<Graphic>().Any(g => !g.raycastTarget)) throw new ArgumentException("it takes no clicks");
        // A Button takes precedence: its onClick runs and no other click handler is called.
        var button = go.GetComponents<Button>().FirstOrDefault();
        if (button != null)
        {
            button.onClick.Invoke();
            return;
        }
        Handler<IPointerClickHandler>(go).OnPointerClick(new PointerEventData());
    }

    /// <summary>
    /// Gives the open level's scene a recipe: ITEM... = RESULT, every input used up.
    /// </summary>
    static void Recipe(string[] args)
    {
        int equals = Array.IndexOf(args, "=");
        // The "=" must have at least one item before it and exactly one after it. For example,
        // "recipe a b = c" gives equals 2 of 4 words, so inputs a and b are both used up and c is
        // the result.
        if (equals < 1 || equals != args.Length - 2) throw new ArgumentException("give ITEM... = RESULT");
        var level = WindowManager.Instance.GetWindow<Window_Game>(WindowName.Window_Game).m_LevelNow ?? throw new ArgumentException("no level is open");
        var recipe = new CombinationInfo { m_ItemName = args.Take(equals).ToArray(), m_Destroy = Enumerable.Repeat(true, equals).ToArray(), m_CombinationItemName = args[equals + 1] };
        // Append builds a new array, so the existing recipes stay and the new one comes last.
        level.m_Combinations = level.m_Combinations.Append(recipe).ToArray();
    }

    static T Handler<T>(GameObject go) where T : class
    {
        // Takes the first component that implements the interface, whatever its concrete class.
        return go.GetComponents<Component>().OfType<T>().FirstOrDefault() ?? throw new ArgumentException("no " + typeof(T).Name + " on " + go.name);
    }

    /// <summary>
    /// Sets a field or property of the object's transform or of its first component that has it.
    /// </summary>
    static void Set(GameObject go, string memberName, string[] values)
    {
        // The transform comes first, so its members, such as localPosition, win over a component
        // member of the same name.
        foreach (var target in new Component[] { go.transform }.Concat(go.GetComponents<Component>()))
        {
            // Only fields and writable properties qualify, and members that match by name but are
            // neither are passed over.
            var member = target.GetType().GetMember(memberName).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo p && p.CanWrite);
            if (member is FieldInfo field)
            {
                field.SetValue(target, Convert(values, field.FieldType));
                return;
            }
            if (member is PropertyInfo property)
            {
                property.SetValue(target, Convert(values, property.PropertyType));
                return;
            }
        }
        throw new ArgumentException("no " + memberName + " on " + go.name);
    }

    static object Convert(string[] values, Type type)
    {
        // Vectors and colours take one number per word. For example, "1 2" becomes Vector3(1, 2,
        // 0), and a colour without a fourth number gets alpha 1.
        if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
        {
            var n = values.Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
        }
        // Other types get the words joined back with spaces, so a string value can contain spaces.
        return Convert(string.Join(" ", values), type);
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        // Enum.Parse is case-sensitive and also accepts a number.
        if (type.IsEnum) return Enum.Parse(type, value);
        if (type == typeof(bool)) return bool.Parse(value);
        // Invariant culture means decimals must use a dot, as in "0.5".
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the active objects under go with their texts, sprites and sounds.
    /// </summary>
    static void Show(GameObject go, string path)
    {
        // The check is activeSelf, so an inactive object hides its whole subtree.
        if (!go.activeSelf) return;
        var line = path;
        foreach (var text in go.GetComponents<Text>()) line += " text=\"" + text.text + "\"";
        foreach (var image in go.GetComponents<Image>())
        {
            line += " sprite=" + (image.sprite == null ? "none" : image.sprite.name) + " alpha=" + image.color.a + " fill=" + image.fillAmount;
        }
        foreach (var audio in go.GetComponents<AudioSource>())
        {
            line += " audio=" + (audio.clip == null ? "none" : audio.clip.name) + " volume=" + audio.volume + " loop=" + audio.loop + " playing=" + audio.isPlaying;
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var child = go.transform.GetChild(i).gameObject;
            // The printed paths are made of names, which Find accepts, though Find picks the first
            // sibling with a given name.
            Show(child, path + "/" + child.name);
        }
    }

    /// <summary>
    /// The object at a path of names separated by /: the first is any active object's name or the
    /// class of one of its components, a number picks a child by its index.
    /// </summary>
    static GameObject Find(string path)
    {
        var names = path.Split('/');
        // The first segment matches either an object's name or one of its components' type names,
        // in walk order.
        var go = ActiveObjects().FirstOrDefault(g => g.name == names[0] || g.GetComponents<Component>().Any(c => c.GetType().Name == names[0]));
        foreach (var name in names.Skip(1))
        {
            // A missing step leaves go null, and the error is raised once after the loop.
            if (go == null) break;
            var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();
            int index;
            // A numeric segment indexes all children, inactive ones included, so a child named
            // with digits cannot be reached by its name.
            go = int.TryParse(name, out index) ? children.ElementAtOrDefault(index) : children.FirstOrDefault(c => c.name == name);
        }
        return go ?? throw new ArgumentException("no object " + path);
    }

    static IEnumerable<GameObject> ActiveObjects()
    {
        // The hideFlags check applies to root objects, which leaves out hidden ones such as the
        // "[DOTween]" tween runner.
        return Engine.RootObjects.Where(go => go.hideFlags != HideFlags.HideInHierarchy).SelectMany(Tree).Where(go => go.activeInHierarchy);
    }

    static IEnumerable<GameObject> Tree(GameObject go)
    {
        // Yields in pre-order: each object comes before its children, and children come in index
        // order.
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (var child in Tree(go.transform.GetChild(i).gameObject)) yield return child;
        }
    }
}
