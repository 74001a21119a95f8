using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SolvaRel.SimpleFileBrowser.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game from scene 0 (or the given scene) and feeds it an input script: one action a
/// line, "seconds command arguments", each waiting until the loaded scene has run that long.
/// </summary>
public static class Program
{
    private const float maxSeconds = 600f;

    private static GameObject hovered;

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project examples/Play -- <input file> [scene index]");
            return 2;
        }
        Run(File.ReadAllLines(args[0]), args.Length > 1 ? int.Parse(args[1]) : 0);
        return 0;
    }

    /// <summary>
    /// A line whose time is lower than the line before waits for the next scene to load. Runs
    /// until Quit or the given seconds of game time.
    /// </summary>
    public static void Run(IEnumerable<string> script, int sceneIndex, float seconds = maxSeconds)
    {
        Queue<string[]> lines = new Queue<string[]>(script
            .Select(line => line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(words => words.Length > 1));
        hovered = null;
        Scenes.Register();
        Engine.Start(sceneIndex);
        float lastSeconds = 0;
        bool waitForLoad = false;
        while (!Engine.quitRequested && Time.time < seconds)
        {
            while (lines.Count > 0)
            {
                float lineSeconds = float.Parse(lines.Peek()[0], CultureInfo.InvariantCulture);
                waitForLoad |= lineSeconds < lastSeconds;
                if (waitForLoad || Time.timeSinceLevelLoad + 1e-4f < lineSeconds)
                {
                    break;
                }
                lastSeconds = lineSeconds;
                Execute(lines.Dequeue());
            }
            float before = Time.timeSinceLevelLoad;
            Engine.RunFrame();
            if (Time.timeSinceLevelLoad < before)
            {
                waitForLoad = false;
                lastSeconds = 0;
            }
        }
    }

    private static void Execute(string[] words)
    {
        string argument = string.Join(" ", words.Skip(2));
        switch (words[1])
        {
            case "click":
                Button button = Find<Button>(argument);
                if (button != null && button.interactable)
                {
                    button.onClick.Invoke();
                }
                break;
            case "slide":
                Find<Slider>(words[2]).value = float.Parse(words[3], CultureInfo.InvariantCulture);
                break;
            case "pick":
                Find<FileBrowser>(null).SelectFile(argument);
                break;
            case "hover":
                hovered?.GetComponent<IPointerExitHandler>()?.OnPointerExit(new PointerEventData());
                hovered = Find<Transform>(argument).gameObject;
                hovered.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
                break;
            case "press":
                Input.Press(argument);
                break;
            case "axis":
                Input.SetAxis(words[2], float.Parse(words[3], CultureInfo.InvariantCulture));
                break;
            case "mouse":
                Input.ReleaseMouse(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[1]);
                break;
        }
    }

    // The first component of that type on an active object of that name (any name when null).
    private static T Find<T>(string name)
    {
        foreach (GameObject gameObject in Engine.LiveObjects())
        {
            T component = gameObject.GetComponent<T>();
            if (component != null && gameObject.activeInHierarchy && (name == null || gameObject.name == name))
            {
                return component;
            }
        }
        Console.WriteLine("not found: " + typeof(T).Name + " " + name);
        return default(T);
    }

    /// <summary>
    /// Prints what the stand-in draws and plays: texts, images, buttons and audio sources of
    /// active objects, in hierarchy order.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("-- screen at " + Time.timeSinceLevelLoad.ToString("F2", CultureInfo.InvariantCulture) + " s");
        foreach (GameObject root in Engine.LiveObjects().Where(o => o.transform.parent == null))
        {
            Show(root);
        }
    }

    private static void Show(GameObject gameObject)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Text text = gameObject.GetComponent<Text>();
        if (text != null)
        {
            Console.WriteLine("Text " + gameObject.name + ": " + text.text);
        }
        Image image = gameObject.GetComponent<Image>();
        Button button = gameObject.GetComponent<Button>();
        if (button != null)
        {
            Console.WriteLine("Button " + gameObject.name + ": " + (button.interactable ? "clickable" : "not clickable") + (image != null && image.color.a < 1 ? ", dimmed" : ""));
        }
        else if (image != null)
        {
            Console.WriteLine("Image " + gameObject.name + ": fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
        }
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying)
        {
            Console.WriteLine("Audio " + gameObject.name + ": " + audio.time.ToString("F2", CultureInfo.InvariantCulture) + " s, volume " + audio.volume.ToString("F2", CultureInfo.InvariantCulture));
        }
        foreach (Transform child in gameObject.transform)
        {
            Show(child.gameObject);
        }
    }
}
