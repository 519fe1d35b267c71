using System;
using System.Collections.Generic;
using System.IO;
using Cat.SaveLoadSystem;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example starts it: a fresh engine, the example's scenes, a data folder of
/// the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir;
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Host.Logged += Log.Add;
        Host.Reset();
        Scenes.RegisterAll();
    }

    public void Dispose()
    {
        Host.Reset();
        Host.Logged -= Log.Add;
        Directory.Delete(DataDir, true);
    }

    /// <summary>Splash, then the main menu, settled.</summary>
    protected void StartToMenu()
    {
        Host.Start("Splash");
        Host.Wait(8);
    }

    /// <summary>Quits the engine's run and starts again on the same data folder.</summary>
    protected void Restart()
    {
        Host.Reset();
        Scenes.RegisterAll();
        StartToMenu();
    }

    /// <summary>New game from a fresh menu, through the intro slides, into play.</summary>
    protected void NewGameToPlay()
    {
        StartToMenu();
        Tap("NewGame");
        Host.Wait(4);
        Host.Wait(7);
        Host.Wait(7);
        Host.Wait(7);
    }

    /// <summary>A save file as the game writes it, through its own save/load.</summary>
    protected static void WriteSave(SaveData data)
    {
        var io = new SaveLoad();
        io.Save(data, null);
        io.RunUpdate();
    }

    protected static SaveData ReadSave()
    {
        SaveData data = null;
        var io = new SaveLoad();
        io.Load(loaded => data = loaded);
        io.RunUpdate();
        return data;
    }

    protected static void Tap(string name)
    {
        Assert.True(Host.Tap(name), "no active button " + name);
    }

    protected static string Screen()
    {
        return Host.Describe();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected void NoErrors()
    {
        Assert.DoesNotContain(Log, l => l.StartsWith("[Error]"));
    }
}
