using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CabinetGrandpaTests
{
    private static GameCycleController Cycles => TestGame.Get<GameCycleController>();

    private static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>The popups shown from now on.</summary>
    private static List<PopupId> WatchPopups()
    {
        var shown = new List<PopupId>();
        TestGame.Get<PopupManager>().OnPopupShow += shown.Add;
        return shown;
    }

    [Fact]
    public void NewUserDrawsTheMapToTheWinAndGoesToPrepairingForTravel()
    {
        TestGame.Boot();
        var popups = WatchPopups();
        TestGame.Tap("PlayButton");
        TestGame.RunUntil(() => TestGame.Scene == "CabinetGrandpa", 5);
        Engine.Run(1);
        Assert.True(Shown("Bubble") && TestGame.Get<SoundManager>().IsPlayed("v_grandpaRoom_start1"));
        Assert.False(Shown("Ship") || Shown("GreenGem"));

        TestGame.Tap("StartMapButton");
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
        Assert.Equal(LevelId.PrepairingForTravel, TestGame.Loading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CollectedTreasuresShowAndPlayTheChestOpensAndThePirateHatIsKept()
    {
        TestGame.Boot();
        Cycles.CollectedTreasures.AddRange(new[] { TreasureId.GoldAnchor, TreasureId.PirateHatKorz, TreasureId.Chest });
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.True(Shown("GoldAnchor") && Shown("PirateHatKorz") && Shown("ChestTreasure"));
        Assert.False(Shown("Ship"));

        TestGame.Tap("GoldAnchor");
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("s_grandpa_anchor"));
        TestGame.Tap("Chest");
        Assert.True(Shown("openCap") && !Shown("closeCap"));
        Engine.Run(3.1f);
        Assert.True(Shown("closeCap") && !Shown("openCap"));

        Assert.True(Shown("korzHats.Pirate") && !Shown("korzHats.none") && Shown("kompotHats.none"));
        Assert.Equal((int)HatsId.Pirate, PlayerPrefs.GetInt("Common.Hat.korz"));
    }

    [Fact]
    public void IsEnableAllShowsEveryTreasureAndOnlyTheLastCollectedFinalTreasureIsKept()
    {
        TestGame.Boot();
        Cycles.IsEnableAll = true;
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.True(Shown("Ship") && Shown("Flag") && Shown("GreenGem") && Shown("BlueGem"));

        TestGame.Boot();
        Cycles.CollectedTreasures.AddRange(new[] { TreasureId.GreenGem, TreasureId.Ship, TreasureId.RedGem });
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.True(Shown("Ship") && Shown("RedGem"));
        Assert.False(Shown("GreenGem") || Shown("BlueGem"));
        Assert.Contains("\"_collectedTreasures\":[0,15]", PlayerPrefs.GetString("collectedTreasure"));
    }

    [Fact]
    public void ANewTreasureIsAnnouncedAnimatedAndFollowedByPopupWinThenThePushPrompt()
    {
        TestGame.Boot();
        Cycles.GameCycleFinish(TreasureId.Vase);
        var popups = WatchPopups();
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.Equal(new[] { PopupId.PopupNewTreasure }, popups);
        Assert.False(Cycles.JustGotTreasure);

        TestGame.Get<PopupManager>().ClosePopup();
        TestGame.RunUntil(() => TestGame.Get<SoundManager>().IsPlayed("s_grandpa_mole"), 5);
        TestGame.RunUntil(() => popups.Contains(PopupId.PopupWin), 8);
        Assert.False(Shown("Bubble"));
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        TestGame.RunUntil(() => popups.Contains(PopupId.Push), 2);
    }

    [Theory]
    [InlineData(2, PopupId.Rate)]
    [InlineData(3, PopupId.Push)]
    public void TheCycleNumberPicksTheRateOrPushPromptBeforeTheBubble(int cycle, PopupId prompt)
    {
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", cycle));
        var popups = WatchPopups();
        TestGame.Load(LevelId.CabinetGrandpa);
        Assert.Equal(new[] { prompt }, popups);
        Assert.False(Shown("Bubble"));
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        Engine.PressLabel("Yes");
        Engine.Run(1);
        Assert.True(Shown("Bubble"));
    }
}
