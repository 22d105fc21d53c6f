using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Brarorix.Concept.Global.Start;
using UnityEngine;
using UnityEngine.UI;

// The engine host's part: starts the engine stand-in (which runs the game's start), then reads
// commands from standard input until it ends:
//   click <Component>.<Method> [args]   invoke a public method, as a button bound to it would
//   wait <seconds>                      run frames
//   show                                print the active UI as a tree of names and texts
internal static class Program
{
    private static void Main()
    {
        EngineHost.Start();
        string line;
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
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    private static void Click(string target, string[] args)
    {
        var dot = target.LastIndexOf('.');
        var typeName = target.Substring(0, dot);
        var methodName = target.Substring(dot + 1);
        var component = GameStart.LoadedRoots()
            .SelectMany(root => root.GetComponentsInChildren<Component>(true))
            .FirstOrDefault(c => c.GetType().Name == typeName);
        if (component == null)
        {
            Console.WriteLine("No component " + typeName);
            return;
        }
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
            values[i] = type.IsEnum ? Enum.Parse(type, args[i], true) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
        }
        method.Invoke(component, values);
    }

    private static void Show()
    {
        foreach (var root in GameStart.LoadedRoots())
            Show(root.transform, 0);
    }

    private static void Show(Transform transform, int depth)
    {
        if (!transform.gameObject.activeSelf)
            return;
        var isUI = transform is RectTransform;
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
