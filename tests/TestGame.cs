using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>Boots the game through the host as the player does, and drives it.</summary>
public static class TestGame
{
    /// <summary>A fresh start (new install unless prefs are given), run until MainMenu is up.</summary>
    public static void Boot(Action prefs = null)
    {
        Engine.Reset();
        prefs?.Invoke();
        GameHost.Start();
        RunUntil(() => Scene == "MainMenu", 5);
        Engine.Frame();
        Loading = null;
        Get<LevelChanger>().OnStartLoad += level => Loading = level;
    }

    /// <summary>The last level whose load was asked for since MainMenu came up.</summary>
    public static LevelId? Loading { get; private set; }

    /// <summary>Quits and starts again, keeping the saved PlayerPrefs as the host's file does.</summary>
    public static void Restart()
    {
        var file = System.IO.Path.GetTempFileName();
        PlayerPrefs.FilePath = file;
        Engine.Quit();
        Boot(() =>
        {
            PlayerPrefs.FilePath = file;
            PlayerPrefs.Load();
            PlayerPrefs.FilePath = null;
        });
        System.IO.File.Delete(file);
    }

    public static T Get<T>() => ProjectContext.Instance.Container.Resolve<T>();

    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
    public static void RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; !condition(); t += Engine.FrameTime)
        {
            if (t > seconds) throw new TimeoutException($"Not reached in {seconds} s (scene {Scene})");
            Engine.Frame();
        }
    }

    public static void Tap(string name)
    {
        if (!GameHost.Tap(name)) throw new InvalidOperationException($"Nothing named {name} takes a press");
    }

    /// <summary>Whether an active object of that name is on screen.</summary>
    public static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>The popups shown from now on.</summary>
    public static List<PopupId> WatchPopups()
    {
        var shown = new List<PopupId>();
        Get<PopupManager>().OnPopupShow += shown.Add;
        return shown;
    }

    /// <summary>Closes the open win popup once it is up, and checks that the next level's load starts.</summary>
    public static void CloseWinLoads(LevelId next)
    {
        Engine.Run(1);
        Tap("CloseButton");
        Xunit.Assert.Equal(next, Loading);
        Xunit.Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The minigame's win popup comes up; its close goes back to the board with the minigame finished.</summary>
    public static void AssertWinReturnsToMainMiniGames(LevelId minigame)
    {
        RunUntil(() => UnityEngine.Object.FindObjectOfType<PopupWin>() != null, 5);
        CloseWinLoads(LevelId.MainMiniGames);
        Xunit.Assert.Contains(minigame, Get<GameCycleController>().CurrentCycleData.FinishedMinigames);
    }

    /// <summary>Loads a level as the game does, and waits for its scene.</summary>
    public static void Load(LevelId level)
    {
        Get<LevelChanger>().StartLoadLevel(level, false);
        RunUntil(() => Scene == level.ToString(), 5);
        Engine.Frame();
    }
}
