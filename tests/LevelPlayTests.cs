using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing Level2 with the arrow keys: walking, notes, pickups, doors, checkpoints, death and
/// respawn, pause; and the commit/respawn rules of InteractionsManager they rest on.
/// </summary>
public class LevelPlayTests : GameTest
{
    private static PlayerController Player
    {
        get { return Find<PlayerController>(); }
    }

    private static float X
    {
        get { return Player.transform.position.x; }
    }

    private static GameManager GM
    {
        get { return Singleton<GameManager>.instance; }
    }

    private static InteractionsManager IM
    {
        get { return Singleton<InteractionsManager>.instance; }
    }

    private static float At(string name)
    {
        return GameObject.Find(name).transform.position.x;
    }

    private static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Holds the arrow key towards x until the player reaches it, then lets go.</summary>
    private static void WalkTo(float x)
    {
        bool right = x > X;
        KeyCode key = right ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Host.Hold(key);
        for (int i = 0; i < 3000 && (right ? X < x : X > x); i++)
        {
            Host.RunFrame();
        }
        Host.Release(key);
        Host.RunFrame();
    }

    private SaveData SaveFile()
    {
        string text = File.ReadAllText(Path.Combine(DataDir, "savedata.json"));
        return JsonSerializer.Deserialize<SaveData>(text, new JsonSerializerOptions { IncludeFields = true });
    }

    private static List<int> Level2(Dictionary<string, List<int>> dic)
    {
        List<int> list = null;
        if (dic != null)
        {
            dic.TryGetValue("Level2", out list);
        }
        return list ?? new List<int>();
    }

    [Fact]
    public void Walking()
    {
        StartToMenu();
        Tap("NewGame");
        Host.Wait(4);
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(2);
        Assert.Equal(0f, X, 2);
        Host.Release(KeyCode.RightArrow);
        Host.Wait(21);

        Host.Hold(KeyCode.RightArrow);
        Host.Wait(0.5f);
        Host.Release(KeyCode.RightArrow);
        Host.RunFrame();
        float stopped = X;
        Assert.InRange(stopped, 1.5f, 2.5f);
        Host.Wait(0.5f);
        Assert.Equal(stopped, X);
        Host.Hold(KeyCode.LeftArrow);
        Host.Wait(0.25f);
        Host.Release(KeyCode.LeftArrow);
        Assert.InRange(X, stopped - 1.5f, stopped - 0.5f);

        Tap("PauseButton");
        stopped = X;
        Host.Hold(KeyCode.RightArrow);
        Host.Wait(0.5f);
        Host.Release(KeyCode.RightArrow);
        Assert.Equal(stopped, X);
        NoErrors();
    }
}
