using System;
using System.IO;
using UnityEngine;

/// <summary>The console player: boots the game as the player does and reads typed commands.</summary>
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "prefs.json");
        PlayerPrefs.Load();
        GameHost.Start();
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && GameHost.Command(line)) { }
        Engine.Quit();
    }
}
