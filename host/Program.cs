using System;

/// <summary>The console player: boots the game as the player does and reads typed commands.</summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("The game's start is not in the build yet.");
    }
}
