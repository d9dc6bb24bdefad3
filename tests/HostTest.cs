using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new session of the console host on its own PlayerPrefs file, with its output captured.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        SaveData.isNewGame = SaveData.adSeen = SaveData.logoSeen = SaveData.muteSound = SaveData.muteSfx = false;
        Application.isMobilePlatform = false;
        Engine.Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
    }

    /// <summary>Starts the host at the main menu, seeded, and plays the commands.</summary>
    protected void Start(params string[] commands)
    {
        Host.Start(1);
        Play(commands);
    }

    /// <summary>Starts the host and enters the game from the main menu's start button.</summary>
    protected void StartGame(params string[] commands) => Start(new[] { "click startGameButton" }.Concat(commands).ToArray());

    protected void Play(params string[] commands)
    {
        foreach (var c in commands) Host.Run(c);
    }

    protected static string Text(string name) =>
        Engine.Components<Text>().Last(t => t.name == name && t.gameObject.activeInHierarchy).text;

    protected static Button Button(string name) => Engine.Components<Button>().Last(b => b.name == name);

    protected static Vector3 Hero => Scenes.hero.transform.position;

    /// <summary>Walks from the hub's start to its entrance; wall10 is down from level 1 on.</summary>
    protected void EnterDungeon() => Play("left", "left", "left", "left", "left", "left");

    /// <summary>The live objects with that tag under the active level.</summary>
    protected static GameObject[] Tagged(string tag) =>
        (Scenes.hub.activeSelf ? Scenes.hub : Scenes.dungeon).GetComponentsInChildren<Transform>()
            .Select(t => t.gameObject).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    protected static void Place(GameObject g, float x, float y) => g.transform.position = new Vector3(x, y, 0);

    /// <summary>Takes the walls inside the board away, so that enemies walk straight.</summary>
    protected static void ClearWalls()
    {
        foreach (var g in Tagged("DestructibleWall").Concat(Tagged("Untagged").Where(g => g.name == "innerWall"))) g.SetActive(false);
    }

    /// <summary>Puts the enemy next to the hero at (0,0) and attacks it until it dies.</summary>
    protected void Fight(Enemy enemy)
    {
        Place(enemy.gameObject, 1, 0);
        for (int i = 0; i < 50 && !enemy.imDead; i++) Play("right");
    }

    protected static bool Green(Button b) => b.colors.normalColor == new Color(0.7f, 0.9f, 0.7f);
}
