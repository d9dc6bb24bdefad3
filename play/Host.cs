using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host that plays the engine's part: it builds the scenes, runs frames at a fixed
/// step and turns typed commands into keys, clicks and time.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        int seed = Array.IndexOf(args, "--seed");
        Start(seed >= 0 ? int.Parse(args[seed + 1]) : (int?)null);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line);
        Engine.Quit();
    }

    /// <summary>A new world at scene 0, the main menu, after its first frame.</summary>
    public static void Start(int? seed = null)
    {
        Engine.Reset();
        Engine.sceneBuilder = Scenes.Build;
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Engine.LoadScene(0);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "up": Key("Vertical", 1); break;
            case "down": Key("Vertical", -1); break;
            case "left": Key("Horizontal", -1); break;
            case "right": Key("Horizontal", 1); break;
            case "click": Click(words[1]); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            case "": break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Engine.step); i > 0; i--) Engine.Frame();
    }

    /// <summary>Holds an arrow key for one frame, then 1 s passes.</summary>
    static void Key(string axis, float value)
    {
        Input.axes[axis] = value;
        Engine.Frame();
        Input.axes[axis] = 0;
        Wait(1);
    }

    /// <summary>Clicks the active button of that name (an on-screen arrow: press, one frame, release), then 1 s passes.</summary>
    static void Click(string name)
    {
        var button = Engine.Components<Button>().FirstOrDefault(b => b.name == name && b.gameObject.activeInHierarchy);
        if (button == null) Console.WriteLine("no active button " + name);
        else if (!button.interactable) Console.WriteLine(name + " is not interactable");
        else if (Scenes.arrows.TryGetValue(name, out var arrow))
        {
            arrow.press();
            Engine.Frame();
            arrow.release();
        }
        else button.onClick.Invoke();
        Wait(1);
    }

    /// <summary>The active texts and buttons, the hero's position and the tagged objects of the active level.</summary>
    static void Show()
    {
        foreach (var t in Engine.Components<Text>().Where(t => t.gameObject.activeInHierarchy))
            Console.WriteLine("text " + t.name + ": " + t.text.Replace("\n", " | "));
        foreach (var b in Engine.Components<Button>().Where(b => b.gameObject.activeInHierarchy))
            Console.WriteLine("button " + b.name + (b.interactable ? "" : " (not interactable)") +
                (b.colors.normalColor != Color.white ? " tint " + b.colors.normalColor : ""));
        if (Scenes.hero == null) return;
        var p = Scenes.hero.transform.position;
        Console.WriteLine("hero: (" + p.x + ", " + p.y + ")");
        var level = Scenes.hub.activeSelf ? Scenes.hub : Scenes.dungeon;
        Console.WriteLine("level: " + level.name);
        foreach (var g in level.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
            if (g.tag != "Untagged" && g.activeInHierarchy)
                Console.WriteLine("  " + g.tag + " " + g.name + " (" + g.transform.position.x + ", " + g.transform.position.y + ")");
    }
}
