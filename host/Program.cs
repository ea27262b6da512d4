// The start: stands in for the Unity player. Loads MainMenu, then reads one command a line from standard
// input, or from the file named as the argument: click <Script>.<method> [int or object name], key escape,
// wait <seconds>, move <object> <x> <y> <z>, show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Scenes.Register must run before the first LoadLevel, because with no scene loaded yet
    /// LoadLevel builds MainMenu at once through its registered builder; commands are then read
    /// until the input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadLevel("MainMenu");
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        // Runs of spaces collapse, and a blank line returns before anything is echoed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + string.Join(" ", words));
        try
        {
            switch (words[0])
            {
                case "click":
                    // The optional third word becomes the handler's argument; if it is missing, an
                    // int handler gets int.Parse(null), whose ArgumentNullException is an
                    // ArgumentException and is caught below.
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    // One frame follows each click and key so the scripts react, and any scene
                    // load the handler asked for is applied at that frame's end.
                    Engine.Frame();
                    break;
                // Only escape is known: any other key fails the guard and falls to the usage text,
                // while a bare key throws IndexOutOfRangeException.
                case "key" when words[1] == "escape":
                    Engine.Press(KeyCode.Escape);
                    Engine.Frame();
                    break;
                case "wait":
                    // Engine.Run rounds seconds by the 0.02-second frame, so wait 1 runs 50
                    // frames.
                    Engine.Run(Number(words[1]));
                    break;
                case "move":
                    // Sets the world position without running a frame.
                    Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: click <Script>.<method> [int or object name] | key escape | wait <s> | move <object> <x> <y> <z> | show");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("cannot do that: " + e.Message);
        }
    }

    // Presses a button wired to that handler of the active script.
    static void Click(string handler, string argument)
    {
        // A handler with no dot throws IndexOutOfRangeException at parts[1], which Run reports.
        string[] parts = handler.Split('.');
        Component script = Engine.Live().SelectMany(g => g.components).FirstOrDefault(c => c.GetType().Name == parts[0]);
        MethodInfo method = script == null ? null : script.GetType().GetMethod(parts[1]);
        if (method == null)
        {
            throw new ArgumentException("no active " + handler);
        }
        Type parameter = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
        // Only the first parameter is looked at: an int is parsed, a GameObject is found by name,
        // and any other type gets null.
        object value = parameter == typeof(int) ? int.Parse(argument) : parameter == typeof(GameObject) ? Find(argument) : null;
        try
        {
            method.Invoke(script, parameter == null ? null : new[] { value });
        }
        catch (TargetInvocationException e)
        {
            // The exception is printed here but not added to Engine.Errors, and Run still runs its
            // frame afterwards.
            Console.WriteLine("Exception in " + handler + ": " + e.InnerException);
        }
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return found;
    }

    static float Number(string text)
    {
        // The invariant culture reads a dot as the decimal point whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Prints the active objects, with their texts and values.
    static void Show()
    {
        foreach (GameObject g in Engine.Live())
        {
            string line = g.name;
            // Two spaces per ancestor, so a Price label under a shop tile under WeaponsShop is
            // indented four spaces.
            for (Transform t = g.transform.parent; t != null; t = t.parent)
            {
                line = "  " + line;
            }
            Text text = g.GetComponent<Text>();
            Slider slider = g.GetComponent<Slider>();
            Image image = g.GetComponent<Image>();
            Button button = g.GetComponent<Button>();
            AudioSource sound = g.GetComponent<AudioSource>();
            line += text != null ? " \"" + text.text + "\"" : "";
            line += slider != null ? " " + slider.value + "/" + slider.maxValue : "";
            line += image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "";
            line += button != null && !button.interactable ? " (not interactable)" : "";
            line += sound != null && sound.mute ? " (muted)" : "";
            // Vectors are compared by their printed form, so an offset too small to show counts as
            // zero; the value printed is the world position.
            line += g.transform.localPosition.ToString() != new Vector3().ToString() ? " at " + g.transform.position : "";
            line += g.transform.localScale.ToString() != new Vector3(1, 1, 1).ToString() ? " scale " + g.transform.localScale : "";
            Console.WriteLine(line);
        }
    }
}
