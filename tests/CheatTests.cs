using System.Collections.Generic;
using Store;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

public class CheatTests
{
    /// <summary>Presses an IMGUI button by its label, as the host's `press` does.</summary>
    private static void Press(string label)
    {
        Engine.PressLabel(label);
        Engine.Frame();
        Assert.True(Engine.LabelPressed, label);
    }

    [Fact]
    public void ConsoleShowsTheAppLinesAndChangeLevelStartsTheLevelsLoad()
    {
        TestGame.Boot();
        Press("Console");
        var log = Object.FindObjectOfType<CheatPanel>().Log;
        Assert.Contains("Game v 1.0(1.0.0)", log);
        Assert.Contains("Device language: en", log);

        Press("Change level");
        Press("FishingMinigame");
        Assert.Equal(LevelId.FishingMinigame, TestGame.Loading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpenPopupOpensThePopupOfThatName()
    {
        TestGame.Boot();
        Press("Open popup");
        Press("Settings");
        Engine.Run(1);
        Assert.NotNull(Object.FindObjectOfType<PopupSettings>());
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

        TestGame.Restart();
        Press("Settings");
        Press("ShowBanner");
        Press("iPhoneX = ON");
        Press("Inject real store");
        var store = TestGame.Get<IInAppManager>();
        bool paid = false;
        store.OnPurchaseSuccesses += _ => paid = true;
        store.PurchaseProduct(InAppProduct.FullVersion);
        Engine.Run(1);
        Assert.False(paid);

        Press("Kill PlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("Cheat.IsDrawBanner"));
    }

    private static GameObject CheatButtons(bool cheats)
    {
        TestGame.Get<CheatsController>().CheatEnabled = cheats;
        var treasures = (List<PopupNewTreasureTreasure>)Resources.Load<GameObject>("Popups/PopupNewTreasure").GetComponent<PopupNewTreasure>().Get("_treasures");
        GameObject root;
        using (Engine.PrefabScope())
        {
            root = new GameObject("Cheats");
            Kit.Add<UnlockAllButton>("UnlockAllButton", root.transform, -3).Clickable();
            Kit.Add<AddCycle>("AddCycle", root.transform).Clickable().Set("_treasure", treasures).Set("_treasureAfterFinal", treasures);
            var game = Kit.Add<BaseGameController>("Game", root.transform);
            Kit.Add<CompleteGameControllerButton>("CompleteGameButton", root.transform, 3).Clickable().Set("_baseGameController", game);
            Kit.FillBlanks(root);
        }
        root = ProjectContext.Instance.Container.InstantiatePrefab(root);
        Engine.Frame();
        return root;
    }

    [Fact]
    public void CheatButtonsUnlockAllAddACycleAndWinTheGame()
    {
        TestGame.Boot();
        var cheats = CheatButtons(true);
        TestGame.Tap("UnlockAllButton");
        TestGame.Tap("AddCycle");
        TestGame.Tap("CompleteGameButton");

        var cycles = TestGame.Get<GameCycleController>();
        Assert.True(cycles.IsEnableAll);
        Assert.Equal(1, cycles.CycleNumber);
        Assert.Equal(new[] { TreasureId.Ship }, cycles.CollectedTreasures);
        Assert.Equal(GameControllerState.Finished, cheats.GetComponentInChildren<BaseGameController>().State);
    }

    [Fact]
    public void CheatButtonsHideWhenCheatsAreOff()
    {
        TestGame.Boot();
        var cheats = CheatButtons(false);
        Assert.Empty(cheats.GetComponentsInChildren<AbstractButton>());
    }
}
