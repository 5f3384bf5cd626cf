/*
 * Plays the treasure chain of minigames: finding the island with a spyglass, running the group to
 * the treasure, then digging and tracing it. Each test boots a fresh game, loads its level, and
 * drives it with pointer moves and taps. It then checks the game state, the win popup and the next
 * level's load. OpenTheChest and Trace are called in that order, because the chest must be open
 * before the outline can be traced.
 */
using System.Collections.Generic;
using System.Linq;
using GameMechanicsStorage.PointsConnection;
using Gameplay.Minigames.GoToTreasure;
using UnityEngine;
using Xunit;

public class TreasureTests
{
    private static GameCycleController Cycles => TestGame.Get<GameCycleController>();

    private static bool PopupOpen => TestGame.Get<PopupManager>().IsAnyPopupsOpened;


    /// <summary>
    /// A fresh Boot per test starts from a new install, with no collected treasures and a fresh
    /// cycle.
    /// </summary>
    private static void Start(LevelId level)
    {
        TestGame.Boot();
        TestGame.Load(level);
    }

    private static void MoveTo(Vector3 to, float seconds = 0)
    {
        Engine.PointerMove(to.x, to.y);
        Engine.Run(seconds);
    }

    [Fact]
    public void TheSpyglassHeldOverTheTreasureIslandWinsAndPopupWinLeadsToGoToTreasure()
    {
        Start(LevelId.FindIsland);
        var island = GameObject.FindWithTag("TreasureIsland").transform.position;
        // The press starts off the island; the spyglass then follows the pointer onto it.
        Engine.PointerDown(-7, -4);
        MoveTo(island);
        // Up to eight seconds of holding over the island are allowed for the win popup.
        TestGame.RunUntil(() => PopupOpen, 8);
        Engine.PointerUp();
        Assert.Contains(AppMetrica.Events, e => e.Contains("time_to_finish_island_search"));
        TestGame.CloseWinLoads(LevelId.GoToTreasure);
    }

    [Fact]
    public void LeavingTheIslandStartsTheWatchTimeAgain()
    {
        Start(LevelId.FindIsland);
        var game = Object.FindObjectOfType<FindIslandMinigameController>();
        var island = GameObject.FindWithTag("TreasureIsland").transform.position;
        Engine.PointerDown(-7, -4);
        // Two stays of 1.9 s each, with 2 s away between them, do not win; if the time were summed
        // (3.8 s) the game would already be finished. The win within one more second puts the hold
        // needed between 1.9 and 2.9 s.
        MoveTo(island, 1.9f);
        MoveTo(new Vector3(-7, -4), 2);
        MoveTo(island, 1.9f);
        Assert.Equal(GameControllerState.InProgress, game.State);
        TestGame.RunUntil(() => game.State == GameControllerState.Finished, 1);
    }

    [Fact]
    public void TapsRunTheGroupOverTheObstaclesToTheEndAndPopupWinLeadsToDigTreasure()
    {
        Start(LevelId.GoToTreasure);
        var locks = new List<bool>();
        GameObject.Find("Korzhik").GetComponent<GoToTreasureCharacter>().OnWayPointChange += c => locks.Add(c.SpeedConst);
        int frame = 0;
        TestGame.RunUntil(() =>
        {
            // Every tenth frame gets a tap, which keeps the group moving until the win popup
            // opens.
            if (frame++ % 10 == 0) TestGame.Tap("Clicker");
            return PopupOpen;
        }, 30);
        // SpeedConst is recorded at each of the five waypoint changes, in the order they are
        // reached.
        Assert.Equal(new[] { true, false, true, false, false }, locks);
        TestGame.CloseWinLoads(LevelId.DigTreasure);
    }

    [Fact]
    public void WithoutTapsTheGroupSlowsDownAndStops()
    {
        Start(LevelId.GoToTreasure);
        var runner = Object.FindObjectOfType<GoToTreasureRunnerGameController>();
        Engine.Run(2);
        Assert.Equal(0, runner.Speed);
        TestGame.Tap("Clicker");
        Engine.Run(0.3f);
        // Starting from 0 after two idle seconds, one tap gives a speed within 0.25–0.3 after 0.3
        // s, and the speed falls back to 0 within the next second.
        Assert.InRange(runner.Speed, 0.25f, 0.3f);
        Engine.Run(1);
        Assert.Equal(0, runner.Speed);
    }

    /// <summary>
    /// Three taps on the pit, 0.6 s apart, dig it; then 1.1 s passes before the chest takes its
    /// tap, and 3 s lets it open.
    /// </summary>
    private static void OpenTheChest()
    {
        for (int i = 0; i < 3; i++)
        {
            TestGame.Tap("Pit");
            Engine.Run(0.6f);
        }
        Engine.Run(1.1f);
        TestGame.Tap("Chest");
        Engine.Run(3);
    }

    /// <summary>
    /// The pointer is pressed at the first point and moved through all points, one frame per point.
    /// The extra frame after release lets the release be handled. An empty call fails at points[0].
    /// </summary>
    private static void Trace(params (float x, float y)[] points)
    {
        Engine.PointerDown(points[0].x, points[0].y);
        foreach (var (x, y) in points) MoveTo(new Vector3(x, y), Engine.FrameTime);
        Engine.PointerUp();
        Engine.Frame();
    }

    /// <summary>
    /// The corners are given clockwise from the top left, which is the order the outline's segments
    /// must be connected in.
    /// </summary>
    private static readonly (float, float)[] Square = { (-2, 2), (2, 2), (2, -2), (-2, -2) };

    [Fact]
    public void DiggingAndTracingShowTheTreasureWhichTheCycleKeepsAndCabinetGrandpaAnnounces()
    {
        Start(LevelId.DigTreasure);
        var popups = TestGame.WatchPopups();
        OpenTheChest();
        Trace(Square);
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("s_itemAppear"));
        Assert.Equal(new[] { TreasureId.Ship }, Cycles.CollectedTreasures);
        Assert.Contains("\"_collectedTreasures\":[0]", PlayerPrefs.GetString("collectedTreasure"));
        // Finding the first treasure advances the saved cycle number to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("cycleNumber"));
        Assert.Equal(1, Cycles.CurrentCycleData.CycleNumber);

        TestGame.RunUntil(() => popups.Count > 0, 8);
        Assert.Equal("CabinetGrandpa", TestGame.Scene);
        Assert.Equal(new[] { PopupId.PopupNewTreasure }, popups);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SegmentsConnectOnlyInTheirOrder()
    {
        Start(LevelId.DigTreasure);
        OpenTheChest();
        // This trace starts at the third corner, so only segment 0 waits for a connection and the
        // later ones stay inactive.
        Trace((2, -2), (-2, -2), (-2, 0));
        var segments = Enumerable.Range(0, 4).Select(i => GameObject.Find("Segment" + i).GetComponent<DigTreasureStrokeSegment>()).ToList();
        Assert.Equal(PointsConnectionSegmentState.waitingForConnect, segments[0].State);
        Assert.All(segments.Skip(1), s => Assert.Equal(PointsConnectionSegmentState.inactive, s.State));
        Trace(Square);
        Assert.All(segments, s => Assert.Equal(PointsConnectionSegmentState.connected, s.State));
    }

    [Fact]
    public void WithEveryTreasureCollectedTheGemsTakeTurnsByCycle()
    {
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", 4));
        // All treasures numbered below GreenGem are marked collected, leaving only the gems to be
        // found.
        Cycles.CollectedTreasures.AddRange(Enumerable.Range(0, (int)TreasureId.GreenGem).Cast<TreasureId>());
        TestGame.Load(LevelId.DigTreasure);
        OpenTheChest();
        Trace(Square);
        // With the cycle number at 4, the gem found is RedGem.
        Assert.Equal(TreasureId.RedGem, Cycles.CollectedTreasures.Last());
    }
}
