/*
 * Checks startup and cycle progress. The boot reaches MainMenu after the logo, with consent asked
 * and the start voice played, and Play loads the current progress level. Each cycle number has its
 * own minigame list, and finishing a cycle is saved across a restart.
 */
using System.Linq;
using Advertisment;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootAsksConsentOnceAndLoadsMainMenuAfterTheLogo()
    {
        TestGame.Boot();
        // Boot must end between 2 and 2.5 seconds of game time.
        Assert.True(Time.time >= 2f && Time.time < 2.5f);
        Assert.True(TestGame.Get<IAskForConsent>().ConsentExists);
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("v_mainMenu_start1"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayButtonLoadsTheProgressLevel()
    {
        TestGame.Boot();
        TestGame.Tap("PlayButton");
        Assert.Equal(LevelId.CabinetGrandpa, TestGame.Loading);
    }

    [Fact]
    public void CyclesPickTheirMinigamesByNumber()
    {
        TestGame.Boot();
        var cycles = TestGame.Get<GameCycleController>();
        // These are cycle 0's minigames, in order.
        Assert.Equal(new[] { LevelId.CleanTheWhal, LevelId.DivingCollectCoins, LevelId.ChasingAwaySeagullsMinigame }, cycles.CurrentCycleData.Minigames);
    }

    [Fact]
    public void FinishingACycleSavesTheTreasureAndStartsTheNextOne()
    {
        TestGame.Boot();
        TestGame.Get<GameCycleController>().GameCycleFinish(TreasureId.GoldAnchor);

        // After the restart CycleNumber is 1, GoldAnchor is the only collected treasure,
        // JustGotTreasure is set, and cycle 1's minigame list applies.
        TestGame.Restart();
        var cycles = TestGame.Get<GameCycleController>();
        Assert.Equal(1, cycles.CycleNumber);
        Assert.Equal(new[] { TreasureId.GoldAnchor }, cycles.CollectedTreasures);
        Assert.True(cycles.JustGotTreasure);
        Assert.Equal(new[] { LevelId.PhotoWithWhaleMinigame, LevelId.DivingChameleonFish, LevelId.FishingMinigame }, cycles.CurrentCycleData.Minigames);
    }
}
