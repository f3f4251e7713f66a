using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's stand-in is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game on the start's scene, in a play data folder of its own, and taps through it.
static class Play
{
    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "puzzle-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(path);
        return path;
    }

    public static MainProcessCode Start(string folder = null, bool reset = false)
    {
        Application.persistentDataPath = folder ?? NewFolder();
        MainProcessCode main = GameScene.Build();
        main.RESET_DATA = reset;
        GameScene.Frames(60);
        return main;
    }

    public static T Code<T>() where T : Component
    {
        return GameObject.Find("System/" + typeof(T).Name).GetComponent<T>();
    }

    public static void Tap(string name)
    {
        Assert.True(GameScene.Tap(name), "no active " + name);
        GameScene.Frames(60);
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        GameScene.Drag(x1, y1, x2, y2);
        GameScene.Frames(60);
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }

    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    // From the intro to the first puzzle, its tutorial closed.
    public static MainProcessCode FirstPuzzle()
    {
        MainProcessCode main = Start();
        Tap("BUTTON_GAME_START");
        Tap("STAGE_BAR_0");
        Tap("popupTuto/BUTTON_CLOSE");
        return main;
    }
}
