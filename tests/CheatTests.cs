/*
 * Exercises the cheat panel through its labelled buttons and checks each effect on the running
 * game: the console log, level loading, popups opened by id, toggles kept in PlayerPrefs, a store
 * that lets no purchase through, and the in-level cheat buttons. Each test boots a fresh game
 * first. The cheat buttons inside a level only exist while cheats were enabled when the level
 * started.
 */
using Store;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CheatTests
{
    /// <summary>
    /// Asserting on GameHost.Press's result makes a missing or renamed button fail the test, with
    /// the label as the failure message, instead of silently doing nothing.
    /// </summary>
    private static void Press(string label) => Assert.True(GameHost.Press(label), label);

    [Fact]
    public void ConsoleShowsTheAppLinesAndChangeLevelStartsTheLevelsLoad()
    {
        TestGame.Boot();
        Press("Console");
        var log = Object.FindObjectOfType<CheatPanel>().Log;
        Assert.Contains("Game v 1.0(1.0.0)", log);
        Assert.Contains("Device language: en", log);

        // Choosing a level only has to start its load, so TestGame.Loading is checked rather than
        // the finished scene.
        Press("Change level");
        Press("FishingMinigame");
        Assert.Equal(LevelId.FishingMinigame, TestGame.Loading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpenPopupOpensThePopupOfThatNameOrOtherId()
    {
        TestGame.Boot();
        Press("Open popup");
        Press("Settings");
        // The short run lets the popup appear before it is looked up. The run after the close tap
        // lets it leave before the next Open popup is pressed.
        Engine.Run(1);
        Assert.NotNull(Object.FindObjectOfType<PopupSettings>());
        TestGame.Tap("CloseButton");
        Engine.Run(1);

        // The push and rate popups' other ids open the same popups.
        Press("Open popup");
        Press("Push1");
        Engine.Run(1);
        Assert.NotNull(Object.FindObjectOfType<PopupPushRequest>());
        TestGame.Tap("CloseButton");
        Engine.Run(1);
        Press("Open popup");
        Press("Rate1");
        Engine.Run(1);
        Assert.NotNull(Object.FindObjectOfType<PopupRate>());
    }

    [Fact]
    public void TogglesAreRememberedAcrossARestartWithoutLettingAPurchasePassAndKillEmptiesThePrefs()
    {
        TestGame.Boot();
        Press("Settings");
        Press("HideBanner");
        Press("iPhoneX = OFF");
        Press("Inject cheat store");
        Press("OK");

        // After the restart the opposite labels must be present, which only holds if the first
        // session's toggles were saved. Pressing them also switches each setting back.
        TestGame.Restart();
        Press("Settings");
        Press("ShowBanner");
        Press("iPhoneX = ON");
        Press("Inject real store");
        // With the real store injected again, a FullVersion purchase must not report success
        // during the run.
        var store = TestGame.Get<IInAppManager>();
        bool paid = false;
        store.OnPurchaseSuccesses += _ => paid = true;
        store.PurchaseProduct(InAppProduct.FullVersion);
        Engine.Run(1);
        Assert.False(paid);

        // The banner toggle's PlayerPrefs key is used to show that Kill PlayerPrefs emptied the
        // saved settings.
        Press("Kill PlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("Cheat.IsDrawBanner"));
    }

    [Fact]
    public void CheatButtonsUnlockAllAddACycleAndWinTheLevel()
    {
        TestGame.Boot();
        // Unlock All sets IsEnableAll. Add Cycle moves CycleNumber from 0 to 1 and records Ship as
        // the only collected treasure.
        TestGame.Tap("UnlockAllButton");
        TestGame.Tap("AddCycle");
        var cycles = TestGame.Get<GameCycleController>();
        Assert.True(cycles.IsEnableAll);
        Assert.Equal(1, cycles.CycleNumber);
        Assert.Equal(new[] { TreasureId.Ship }, cycles.CollectedTreasures);

        TestGame.Load(LevelId.FishingMinigame);
        // CompleteGameButton lives inside a level, so the minigame is loaded first. After the run
        // its controller must be Finished and the win popup shown.
        TestGame.Tap("CompleteGameButton");
        Engine.Run(4);
        Assert.Equal(GameControllerState.Finished, Object.FindObjectOfType<FishingMinigameController>().State);
        Assert.NotNull(Object.FindObjectOfType<PopupWin>());
    }

    [Fact]
    public void CheatButtonsStayHiddenWhenCheatsAreOffAtTheirStart()
    {
        TestGame.Boot();
        // With CheatEnabled off before the level loads, its cheat buttons never appear, so
        // GameHost.Tap finds nothing and returns false.
        TestGame.Get<CheatsController>().CheatEnabled = false;
        TestGame.Load(LevelId.FishingMinigame);
        Assert.False(GameHost.Tap("CompleteGameButton"));
    }
}
