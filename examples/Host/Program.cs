/*
 * Drives the game with no screen: EngineHost.Start brings it up, and then each input line is split
 * into words and sent to its command. Click finds a component by type name among all loaded roots
 * and calls one of its public methods through reflection. Show prints the UI tree and then, for
 * each hittable collider the main camera can see, its viewport position and distance. Any command
 * that fails is caught and printed, so the loop goes on reading.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Round.Swarm;
using UnityEngine;
using UnityEngine.UI;

// The engine host's part: starts the engine stand-in (which runs the game's start), then reads
// commands from standard input until it ends:
//   click <Component>.<Method> [args]   invoke a public method, as a button bound to it would
//   click <Component>#<N>.<Method> ...  the same on the N-th of that type on active objects
//   wait <seconds>                      run frames
//   show                                print the active UI as a tree of names and texts, then
//                                       what the game camera sees of the hittable colliders
internal static class Program
{
    private static void Main()
    {
        EngineHost.Start();
        string line;
        // The loop ends when the game asks to quit or when standard input closes, where ReadLine
        // returns null.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                switch (words[0])
                {
                    case "click": Click(words[1], words.Skip(2).ToArray()); break;
                    case "wait": EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "show": Show(); break;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                // method.Invoke wraps an exception thrown by the invoked game method in an outer
                // one, so the inner message is the one printed.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    private static void Click(string target, string[] args)
    {
        var dot = target.LastIndexOf('.');
        var typeName = target.Substring(0, dot);
        var methodName = target.Substring(dot + 1);
        var hashIndex = typeName.IndexOf('#');
        // The number after '#' counts from 1: Enemy#2 gives index 1, and no '#' gives 0.
        var index = hashIndex < 0 ? 0 : int.Parse(typeName.Substring(hashIndex + 1), CultureInfo.InvariantCulture) - 1;
        typeName = hashIndex < 0 ? typeName : typeName.Substring(0, hashIndex);
        var all = GameStart.LoadedRoots()
            .SelectMany(root => root.GetComponentsInChildren<Component>(true))
            .Where(c => c.GetType().Name == typeName).ToList();
        var active = all.Where(c => c.gameObject.activeInHierarchy).ToList();
        // With '#', only an active match counts, and an index past the active matches gives null.
        // Without '#', the first active match wins, and if there is none, the first inactive one.
        var component = index < active.Count ? active[index] : hashIndex < 0 ? all.FirstOrDefault() : null;
        if (component == null)
        {
            Console.WriteLine("No component " + target.Substring(0, dot));
            return;
        }
        // Overloads are told apart only by argument count; among overloads with the same count,
        // the one reflection lists first is used.
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            Console.WriteLine("No method " + target + " with " + args.Length + " arguments");
            return;
        }
        var parameters = method.GetParameters();
        var values = new object[args.Length];
        for (var i = 0; i < args.Length; i++)
        {
            var type = parameters[i].ParameterType;
            // Enum arguments are matched by name, ignoring case. Other arguments are converted
            // with the invariant culture, so decimals use a dot, as in 0.5.
            values[i] = type.IsEnum ? Enum.Parse(type, args[i], true) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
        }
        method.Invoke(component, values);
    }

    private static void Show()
    {
        foreach (var root in GameStart.LoadedRoots())
            Show(root.transform, 0);
        var camera = Camera.main;
        if (camera == null)
            return;
        var hittables = GameStart.LoadedRoots().SelectMany(root => root.GetComponentsInChildren<Hittable>());
        foreach (var collider in hittables.Select(h => h.HittableCollider).Where(c => c != null && c.enabled && c.gameObject.activeInHierarchy))
        {
            var center = collider.transform.TransformPoint(collider is SphereCollider sphere ? sphere.center
                : collider is BoxCollider box ? box.center : Vector3.zero);
            var point = camera.WorldToViewportPoint(center);
            // A point whose z is zero or less is behind the camera. Points beside the screen,
            // outside 0 to 1, are still printed.
            if (point.z <= 0f)
                continue;
            var owner = collider.transform;
            // The nearest ancestor with an Animator, the collider itself included, names the
            // object hit; with none, the collider's own name is printed in both places.
            while (owner != null && owner.GetComponent<Animator>() == null)
                owner = owner.parent;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Seen: {0} {1} at ({2:0.000}, {3:0.000}) {4:0.0} m",
                (owner ?? collider.transform).name, collider.name, point.x, point.y,
                Vector3.Distance(camera.transform.position, center)));
        }
    }

    private static void Show(Transform transform, int depth)
    {
        if (!transform.gameObject.activeSelf)
            return;
        var isUI = transform is RectTransform;
        // Only RectTransforms are printed. Other objects are passed through at the same depth, so
        // UI under them still appears, indented from the nearest printed parent.
        if (isUI)
        {
            var texts = transform.GetComponents<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
            var textPart = string.Join(" | ", texts);
            Console.WriteLine(new string(' ', depth * 2) + transform.name + (textPart.Length > 0 ? ": " + textPart : ""));
        }
        for (var i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), isUI ? depth + 1 : depth);
    }
}
