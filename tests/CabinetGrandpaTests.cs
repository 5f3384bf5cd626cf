/*
 * xUnit tests that boot the game, drive it through TestGame and Engine (taps, pointer moves,
 * simulated frames and time) and check the grandpa's cabinet by which objects are shown, which
 * sounds played, which popups opened and what was written to PlayerPrefs. Each test starts with
 * TestGame.Boot. Most then set GameCycleController state or PlayerPrefs before loading the scene,
 * so the scene reads that state on load. Popups are recorded by TestGame.WatchPopups, which is
 * called before the popups under test can open.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CabinetGrandpaTests
{
    private static GameCycleController Cycles => TestGame.Get<GameCycleController>();

    [Fact]
    public void NewUserDrawsTheMapToTheWinAndGoesToPrepairingForTravel()
    {
        TestGame.Boot();
        var popups = TestGame.WatchPopups();
        TestGame.Tap("PlayButton");
        TestGame.RunUntil(() => TestGame.Scene == "CabinetGrandpa", 5);
        Engine.Run(1);
        Assert.True(TestGame.Shown("Bubble") && TestGame.Get<SoundManager>().IsPlayed("v_grandpaRoom_start1"));
        // A new user starts with an empty collection, so no treasure object is shown.
        Assert.False(TestGame.Shown("Ship") || TestGame.Shown("GreenGem"));

        TestGame.Tap("StartMapButton");
        // The pointer goes down at (30, 0) and then moves to each MapDrawingSegment's position,
        // with a frame after each move. This traces the map line in the order FindObjectsOfType
        // returns the segments.
        Engine.PointerDown(30, 0);
        foreach (var segment in Object.FindObjectsOfType<MapDrawingSegment>())
        {
            Engine.PointerMove(segment.transform.position.x, segment.transform.position.y);
            Engine.Frame();
        }
        Engine.PointerUp();
        TestGame.RunUntil(() => popups.Contains(PopupId.PopupWin), 5);
        Assert.Contains(AppMetrica.Events, e => e.Contains("finish_clear_map"));
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        Engine.Run(1);
        // Closing the win popup starts loading PrepairingForTravel, and no engine exception has
        // been logged on the way.
        Assert.Equal(LevelId.PrepairingForTravel, TestGame.Loading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CollectedTreasuresShowAndPlayTheChestOpensAndThePirateHatIsKept()
    {
        TestGame.Boot();
        Cycles.CollectedTreasures.AddRange(new[] { TreasureId.GoldAnchor, TreasureId.PirateHatKorz, TreasureId.Chest });
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.True(TestGame.Shown("GoldAnchor") && TestGame.Shown("PirateHatKorz") && TestGame.Shown("ChestTreasure"));
        Assert.False(TestGame.Shown("Ship"));

        TestGame.Tap("GoldAnchor");
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("s_grandpa_anchor"));
        TestGame.Tap("Chest");
        // Tapping the chest swaps closeCap for openCap at once. After Engine.Run(3.1f) the closed
        // cap is back.
        Assert.True(TestGame.Shown("openCap") && !TestGame.Shown("closeCap"));
        Engine.Run(3.1f);
        Assert.True(TestGame.Shown("closeCap") && !TestGame.Shown("openCap"));

        Assert.True(TestGame.Shown("korzHats.Pirate") && !TestGame.Shown("korzHats.none") && TestGame.Shown("kompotHats.none"));
        // The collected pirate hat goes on korz only, and it is saved as the HatsId value under
        // "Common.Hat.korz".
        Assert.Equal((int)HatsId.Pirate, PlayerPrefs.GetInt("Common.Hat.korz"));
    }

    [Fact]
    public void IsEnableAllShowsEveryTreasureAndOnlyTheLastCollectedFinalTreasureIsKept()
    {
        TestGame.Boot();
        Cycles.IsEnableAll = true;
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.True(TestGame.Shown("Ship") && TestGame.Shown("Flag") && TestGame.Shown("GreenGem") && TestGame.Shown("BlueGem"));

        // A second Boot starts again from a fresh game, so the IsEnableAll run above does not
        // affect this collection.
        TestGame.Boot();
        Cycles.CollectedTreasures.AddRange(new[] { TreasureId.GreenGem, TreasureId.Ship, TreasureId.RedGem });
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.True(TestGame.Shown("Ship") && TestGame.Shown("RedGem"));
        Assert.False(TestGame.Shown("GreenGem") || TestGame.Shown("BlueGem"));
        // Only two ids remain in the JSON saved under "collectedTreasure", matching the two
        // treasures still shown.
        Assert.Contains("\"_collectedTreasures\":[0,15]", PlayerPrefs.GetString("collectedTreasure"));
    }

    [Fact]
    public void ANewTreasureIsAnnouncedAnimatedAndFollowedByPopupWinThenThePushPrompt()
    {
        TestGame.Boot();
        // Finishing a cycle with the vase before loading is what makes the cabinet announce a new
        // treasure.
        Cycles.GameCycleFinish(TreasureId.Vase);
        var popups = TestGame.WatchPopups();
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.Equal(new[] { PopupId.PopupNewTreasure }, popups);
        // PopupNewTreasure is the only popup opened on load, and the flag is already cleared by
        // then.
        Assert.False(Cycles.JustGotTreasure);

        TestGame.Get<PopupManager>().ClosePopup();
        TestGame.RunUntil(() => TestGame.Get<SoundManager>().IsPlayed("s_grandpa_mole"), 5);
        TestGame.RunUntil(() => popups.Contains(PopupId.PopupWin), 8);
        // On this path the bubble is not shown when the win popup comes up. Closing that popup
        // then leads to the push prompt.
        Assert.False(TestGame.Shown("Bubble"));
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        TestGame.RunUntil(() => popups.Contains(PopupId.Push), 2);
    }

    [Theory]
    [InlineData(2, PopupId.Rate)]
    [InlineData(3, PopupId.Push)]
    public void TheCycleNumberPicksTheRateOrPushPromptBeforeTheBubble(int cycle, PopupId prompt)
    {
        // The saved cycleNumber picks the prompt: 2 gives Rate and 3 gives Push. The bubble
        // appears only after the prompt is closed and answered Yes.
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", cycle));
        var popups = TestGame.WatchPopups();
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.Equal(new[] { prompt }, popups);
        Assert.False(TestGame.Shown("Bubble"));
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        Engine.PressLabel("Yes");
        Engine.Run(1);
        Assert.True(TestGame.Shown("Bubble"));
    }
}
