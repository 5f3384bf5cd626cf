/*
 * Tests the minigame board and the seagull minigame. The board shows one bubble for each minigame
 * left in the current cycle, and opens the way to FindIsland once none remain. In the seagull game
 * the player saves burgers, 5 to win, by tapping the seagulls that hunt them. Bubbles, Progress
 * and BurgerOnTable read the scene afresh on each call. SaveBurger plays one round and returns its
 * tap count, so the count in the win event can be checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMiniGamesTests
{
    private static readonly LevelId Seagulls = LevelId.ChasingAwaySeagullsMinigame;

    /// <summary>
    /// The names are sorted so comparisons don't depend on the order FindObjectsOfType returns.
    /// </summary>
    private static string[] Bubbles() => Object.FindObjectsOfType<MinigameDependObject>().Select(b => b.name).OrderBy(n => n).ToArray();


    private static string Progress => ((TMPro.TextMeshPro)Object.FindObjectOfType<FractionProgressBar>().Get("_fractionLabel")).text;

    /// <summary>
    /// A burger is on the table while its parent is BurgerPoint. Being reparented, to a Claw or a
    /// basket Pivot, takes it off.
    /// </summary>
    private static bool BurgerOnTable() => Object.FindObjectsOfType<BurgerController>().Any(b => b.transform.parent.name == "BurgerPoint");

    /// <summary>Waits for the next burger and taps every hunting seagull until it leaves the table (checking each frame
    /// meanwhile, when a check is given); returns the taps.</summary>
    private static int SaveBurger(System.Action eachFrame = null)
    {
        TestGame.RunUntil(BurgerOnTable, 10);
        int taps = 0;
        // The loop taps one hunter per pass and counts it, for as long as any AngrySeagull clone
        // has an active collider.
        for (; Engine.ActiveColliders().Any(c => c.name == "AngrySeagull(Clone)"); taps++) TestGame.Tap("AngrySeagull");
        // Calling the check inside the predicate applies it on every frame of the burger's flight.
        TestGame.RunUntil(() => { eachFrame?.Invoke(); return !BurgerOnTable(); }, 10);
        return taps;
    }

    [Fact]
    public void TappingABubbleLogsTheChoiceAndLoadsThatMinigame()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.MainMiniGames);
        // A fresh install is in cycle 0, whose three minigames give these bubbles. ToFindIsland
        // stays hidden while any remain.
        Assert.Equal(new[] { "ChasingAwaySeagullsMinigameBubble", "CleanTheWhalBubble", "DivingCollectCoinsBubble" }, Bubbles());
        Assert.False(TestGame.Shown("ToFindIsland"));

        TestGame.Tap("ChasingAwaySeagullsMinigameBubble");
        TestGame.RunUntil(() => TestGame.Scene == Seagulls.ToString(), 5);
        Assert.Contains("GAME {\"choose_games_in_board\":\"ChasingAwaySeagullsMinigame\"}", AppMetrica.Events);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BubblesFollowTheCycleNumberAndTheWayToFindIslandOpensWhenAllAreFinished()
    {
        // Cycle 1 is seeded before boot. Moving FishingMinigame to the finished list by hand
        // leaves the other two of its three minigames as bubbles.
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", 1));
        var cycle = TestGame.Get<GameCycleController>().CurrentCycleData;
        cycle.Minigames.Remove(LevelId.FishingMinigame);
        cycle.FinishedMinigames.Add(LevelId.FishingMinigame);
        TestGame.Load(LevelId.MainMiniGames);
        Assert.Equal(new[] { "DivingChameleonFishBubble", "PhotoWithWhaleMinigameBubble" }, Bubbles());

        // With the list emptied, the board is reloaded by way of MainMenu. It then shows no
        // bubbles, and tapping ToFindIsland starts the FindIsland load.
        cycle.Minigames.Clear();
        TestGame.Load(LevelId.MainMenu);
        TestGame.Load(LevelId.MainMiniGames);
        Assert.Empty(Bubbles());
        TestGame.Tap("ToFindIsland");
        Assert.Equal(LevelId.FindIsland, TestGame.Loading);
    }

    [Fact]
    public void ChasedSeagullsLeaveTheBurgerThatGoesToTheBasket()
    {
        TestGame.Boot();
        TestGame.Load(Seagulls);
        Assert.Equal("0/5", Progress);
        var way = GameObject.Find("BasketWay0").transform;
        // Moving the way point to z 2 lets the per-frame check catch a burger that follows the
        // way's depth instead of staying at 0.
        way.position = new Vector3(way.position.x, way.position.y, 2); // deeper than the basket
        // The burger flies at the basket's depth all the way.
        Assert.True(SaveBurger(() => Assert.All(Object.FindObjectsOfType<BurgerController>(), b => Assert.Equal(0, b.transform.position.z))) > 0);
        TestGame.RunUntil(() => Progress == "1/5", 15);
        // Afterwards exactly one burger sits under a Pivot.
        Assert.Single(Object.FindObjectsOfType<BurgerController>(), b => b.transform.parent.name.StartsWith("Pivot"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASeagullReachingTheBurgerTakesIt()
    {
        TestGame.Boot();
        TestGame.Load(Seagulls);
        TestGame.RunUntil(BurgerOnTable, 10);
        // Without taps a seagull takes the burger: it ends under a Claw, a new burger arrives, and
        // the count stays at 0.
        TestGame.RunUntil(() => !BurgerOnTable(), 10);
        Assert.Single(Object.FindObjectsOfType<BurgerController>(), b => b.transform.parent.name == "Claw");
        TestGame.RunUntil(BurgerOnTable, 10);
        Assert.Equal("0/5", Progress);
    }

    [Fact]
    public void SavingTheTargetCountWinsLogsTheTapsAndReturnsToTheBoardWithTheMinigameFinished()
    {
        TestGame.Boot();
        TestGame.Load(Seagulls);
        // Five rounds save five burgers. The taps summed here must match the tap_chayka value in
        // the logged event.
        int taps = Enumerable.Range(0, 5).Sum(i => SaveBurger());
        TestGame.RunUntil(() => TestGame.Get<PopupManager>().IsAnyPopupsOpened, 20);
        // Every seagull still in the sky holds one depth layer; the hunters that left gave theirs back.
        Assert.Equal(Object.FindObjectsOfType<SeagullController>().Length,
            ((System.Collections.Generic.List<int>)Object.FindObjectOfType<SeagullSpawner>().Get("_seagullLayersInUse")).Count);
        Assert.Contains($"GAME {{\"chayka_game\":{{\"tap_chayka\":\"{taps}\"}}}}", AppMetrica.Events);
        Assert.NotNull(Object.FindObjectOfType<PopupWin>());

        // After a short run, closing the win popup returns to MainMiniGames. One frame later the
        // seagull game is recorded as finished and its bubble is gone.
        Engine.Run(1);
        TestGame.Tap("CloseButton");
        TestGame.RunUntil(() => TestGame.Scene == "MainMiniGames", 5);
        Engine.Frame();
        Assert.Equal(new[] { Seagulls }, TestGame.Get<GameCycleController>().CurrentCycleData.FinishedMinigames);
        Assert.Equal(new[] { "CleanTheWhalBubble", "DivingCollectCoinsBubble" }, Bubbles());
    }
}
