using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The engine stand-in is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as the start does, in a fresh data folder (or a given one, to restart on a save),
// and keeps every line it prints. Exceptions the engine catches are printed too, so each test
// can see that none was thrown.
public static class TestGame
{
    public static readonly List<string> Lines = new List<string>();

    // beforeStart changes the scene (a setting, the server) before the scripts' Start runs.
    public static Player Boot(string dataFolder = null, Action beforeStart = null)
    {
        Lines.Clear();
        Engine.Output = Lines.Add;
        Player player = new Player();
        player.Boot(dataFolder ?? NewFolder());
        beforeStart?.Invoke();
        player.Frames(3);
        return player;
    }

    // Quick play in MODE: no room is open, so ours is made and a map loads with our car; then LINES.
    public static Player QuickPlay(ModeType mode, params string[] lines)
    {
        Player player = Boot();
        player.Do("tap Managers ChangeServerMode " + mode, "tap Lobby QuickPlay", "wait 3");
        player.Do(lines);
        return player;
    }

    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "cargame-test-" + Guid.NewGuid());
    }

    // Typed lines, as at the start's prompt.
    public static void Do(this Player player, params string[] lines)
    {
        foreach (string line in lines)
            player.Run(line);
    }

    public static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    public static string Note(string label)
    {
        return Label("Notification/" + label);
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
