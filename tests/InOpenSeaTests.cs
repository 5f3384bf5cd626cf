/*
 * Plays the open-sea minigame by tapping obstacles as they arrive, and checks the stage order, the
 * ship's speed read from ParallaxController, and the ProgressLabel count out of 6. Start can
 * finish cycles beforehand with GoldAnchor, so a later cycle's variant appears. PlayUntil is the
 * shared driver: on each poll it taps at most one matching obstacle, then tests the goal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class InOpenSeaTests
{
    /// <summary>
    /// These are name prefixes of the tappable obstacles across all stages. PlayUntil matches with
    /// StartsWith, so names with a suffix still match.
    /// </summary>
    private static readonly string[] Obstacles = { "Barrier", "AnchorChain", "LeftBalanceButton", "RightBalanceButton", "RescueRing" };

    private static float Speed => UnityEngine.Object.FindObjectOfType<ParallaxController>().Speed;

    private static string Progress => GameObject.Find("ProgressLabel").GetComponent<TextMeshPro>().text;

    private static InOpenSeaMinigameController Start(int cycle = 0)
    {
        TestGame.Boot();
        // Each GameCycleFinish advances the cycle number by one before the level loads, so cycle 1
        // gives the odd-cycle stage.
        for (int i = 0; i < cycle; i++) TestGame.Get<GameCycleController>().GameCycleFinish(TreasureId.GoldAnchor);
        TestGame.Load(LevelId.InOpenSeaMinigame);
        return UnityEngine.Object.FindObjectOfType<InOpenSeaMinigameController>();
    }

    /// <summary>Taps every obstacle on screen, as a player does, until the condition holds.</summary>
    private static void PlayUntil(Func<bool> done, params string[] taps)
    {
        TestGame.RunUntil(() =>
        {
            // Only obstacles left of x 9, that is on screen, are tapped, one per poll, within the
            // 120 limit.
            var obstacle = Engine.ActiveColliders().FirstOrDefault(c => c.bounds.center.x < 9 && taps.Any(c.name.StartsWith));
            if (obstacle != null) GameHost.Tap(obstacle.name);
            return done();
        }, 120);
    }

    [Fact]
    public void StagesRunInOrderToTheWinWhoseCloseLoadsMainMiniGames()
    {
        var game = Start();
        var stages = new List<string>();
        // Log skips repeats, so the list records stage changes rather than every event.
        void Log(string stage) { if (stages.LastOrDefault() != stage) stages.Add(stage); }
        game.OnBarriersStageBegin += () => Log("barriers");
        game.OnStormWavesStageBegin += () => Log("storm");
        game.OnFatherFallsStageBegin += () => Log("father");

        PlayUntil(() => TestGame.Get<PopupManager>().IsAnyPopupsOpened, Obstacles);
        // In cycle 0 a storm stage lies between two barrier stages, and the father stage never
        // starts.
        Assert.Equal(new[] { "barriers", "storm", "barriers" }, stages);
        Assert.Equal("6/6", Progress);
        TestGame.CloseWinLoads(LevelId.MainMiniGames);
    }

    [Fact]
    public void AnObstacleStopsTheShipUntilItIsTapped()
    {
        Start();
        // The ship stops at its first obstacle. Running three more seconds at speed 0 shows it
        // waits for a tap rather than passing through.
        TestGame.RunUntil(() => Speed == 0, 20);
        Engine.Run(3);
        Assert.Equal(0, Speed);
        Assert.Equal("0/6", Progress);

        // Clearing a barrier or chain restores speed 4 and moves the progress to 1/6.
        PlayUntil(() => Speed == 4, "Barrier", "AnchorChain");
        Assert.Equal("1/6", Progress);
    }

    [Fact]
    public void InAnOddCycleTheFatherFallsOutAndTappingTheRingOrHimBringsHimBack()
    {
        var game = Start(cycle: 1);
        bool falls = false;
        game.OnFatherFallsStageBegin += () => falls = true;
        PlayUntil(() => falls, "Barrier", "AnchorChain");
        // The ring's collider turns on only once it can be tapped, and the ship stays stopped
        // meanwhile. The ring tap brings progress to 3/6, the father tap to 4/6, and then the ship
        // moves again.
        TestGame.RunUntil(() => GameObject.Find("RescueRing").GetComponent<Collider>().enabled, 20);
        Assert.Equal(0, Speed);
        TestGame.Tap("RescueRing");
        TestGame.RunUntil(() => Progress == "3/6", 10);

        TestGame.RunUntil(() => GameObject.Find("Father").GetComponent<Collider>().enabled, 20);
        TestGame.Tap("Father");
        TestGame.RunUntil(() => Progress == "4/6", 10);
        TestGame.RunUntil(() => Speed == 4, 10);
    }
}
