using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The engine stand-in is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the start does, in a fresh data folder (or a given one, to restart on a save),
/// and keeps every line it prints. Exceptions the engine catches are printed too, so each test
/// can see that none was thrown.
/// </summary>
public static class TestGame
{
    public static readonly List<string> Lines = new List<string>();

    public static Player Boot(string dataFolder = null)
    {
        Lines.Clear();
        Engine.Output = Lines.Add;
        Player player = new Player();
        player.Boot(dataFolder ?? NewFolder());
        player.Frames(3);
        return player;
    }

    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "cargame-test-" + Guid.NewGuid());
    }

    /// <summary>Typed lines, as at the start's prompt.</summary>
    public static void Do(this Player player, params string[] lines)
    {
        foreach (string line in lines)
            player.Run(line);
    }

    public static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    public static bool Printed(string text)
    {
        return Lines.Exists(l => l.Contains(text));
    }

    public static void NoException()
    {
        Assert.DoesNotContain(Lines, l => l.Contains("Exception"));
    }
}
