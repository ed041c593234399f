// The start: boots the game as the Unity player would and takes one typed command a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CarGame");
        Player player = new Player();
        player.Boot(folder);
        // The scene's Start runs, so the first command already sees the landing screen.
        player.Frames(1);
        string line;
        while (!player.Ended && (line = Console.ReadLine()) != null)
            player.Run(line);
    }
}
