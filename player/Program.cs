using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does Unity's part: loads MenuScene (or the scene named) and reads commands, one a line, from
/// standard input until quit or the input ends.
/// Usage: dotnet run --project player [-- [SceneName] [--data DIR]]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = "MenuScene";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) Host.DataPath = Path.GetFullPath(args[++i]);
            else scene = args[i];
        }
        Scenes.RegisterAll();
        Host.LoadScene(scene);
        Host.Frame();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
