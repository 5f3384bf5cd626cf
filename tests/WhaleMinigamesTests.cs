/*
 * Plays the fishing, whale-photo and whale-cleaning minigames, plus the cleaning hint's voice
 * timing. Each test boots, loads the minigame, and feeds taps or pointer strokes through Engine.
 * Winning tests check the minigame's end voice, then close the win popup. That close must load
 * MainMiniGames and mark the minigame finished in the current cycle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WhaleMinigamesTests
{
    private static SoundManager Sounds => TestGame.Get<SoundManager>();

    /// <summary>
    /// The end voice is checked before the win popup is closed.
    /// </summary>
    private static void AssertWinReturnsToMainMiniGames(LevelId minigame, string endVoice)
    {
        Assert.True(Sounds.IsPlayed(endVoice));
        TestGame.AssertWinReturnsToMainMiniGames(minigame);
    }

    [Fact]
    public void FishingCatchesEachBiteUntilFiveWin()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.FishingMinigame);
        var cats = Object.FindObjectsOfType<CatController>();
        for (int i = 0; i < 5; i++)
        {
            // Each bite can take up to 20 s to come; the cat that is fishing is then tapped by its
            // own name.
            TestGame.RunUntil(() => cats.Any(c => c.IsFishing), 20);
            TestGame.Tap(cats.First(c => c.IsFishing).name);
        }
        TestGame.RunUntil(() => Sounds.IsPlayed("v_fishing_end"), 5);
        AssertWinReturnsToMainMiniGames(LevelId.FishingMinigame, "v_fishing_end");
    }

    [Fact]
    public void ACatWithNoFishIgnoresTheTap()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.FishingMinigame);
        var cats = Object.FindObjectsOfType<CatController>();
        TestGame.RunUntil(() => cats.Any(c => c.IsFishing), 20);
        var idle = cats.First(c => !c.IsFishing).transform.position;
        // The idle cat is tapped by position, because TestGame.Tap throws when the object takes no
        // press.
        GameHost.TapAt(idle.x, idle.y);
        Assert.False(Sounds.IsPlayed("s_tapGood1"));
        // Exactly one cat, the one already biting, is still fishing.
        Assert.Single(cats, c => c.IsFishing);
    }

    [Fact]
    public void ThreePhotosOfTheWhaleWin()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.PhotoWithWhaleMinigame);
        Engine.Run(0.5f);
        var whale = GameObject.Find("Whale").transform;
        // The press starts below the whale; the photo frame follows the pointer.
        Engine.PointerDown(0, -3);
        for (int i = 0; i < 3; i++)
        {
            var at = whale.position;
            Engine.PointerMove(at.x, at.y);
            // Each photo moves the whale, which ends the wait. The voice covers the third photo,
            // after which the whale may stay where it is.
            TestGame.RunUntil(() => whale.position != at || Sounds.IsPlayed("v_whalePhoto_done3"), 6);
        }
        Engine.PointerUp();
        AssertWinReturnsToMainMiniGames(LevelId.PhotoWithWhaleMinigame, "v_whalePhoto_done3");
    }

    [Fact]
    public void TheFrameMustStayOnTheWhaleForItsWholeTime()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.PhotoWithWhaleMinigame);
        Engine.Run(0.5f);
        var at = GameObject.Find("Whale").transform.position;
        Engine.PointerDown(0, -3);
        foreach (var (x, y) in new[] { (at.x, at.y), (at.x, -5), (at.x, at.y), (at.x, -5) })
        {
            Engine.PointerMove(x, y);
            // Each 1.2 s stay on the whale is too short, and the time is not kept across the
            // stays, so no photo is taken and the whale never moves.
            Engine.Run(1.2f);
        }
        Assert.Equal(0, Object.FindObjectOfType<FractionProgressBar>().Value);
        Assert.Equal(at, GameObject.Find("Whale").transform.position);
    }

    [Fact]
    public void RubbingTheWhaleCleansItWithASoundEachQuarter()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.CleanTheWhal);
        // A shell, three segments, the other shell, the last segment: 10%, 30, 50, 70, 80, then clean.
        var strokes = new[] { (-2f, 1.2f), (-3f, 0f), (-1f, 0f), (1f, 0f), (2f, 1.2f), (3f, 0f) };
        int filled = 0;
        Object.FindObjectOfType<WhaleCleaningWhaleSet>().OnFilled += () => filled++;
        Engine.PointerDown(-2, 1.2f);
        // Select is lazy: the strokes run only when ToList forces them, in order, before
        // PointerUp.
        var quarters = strokes.Select(p =>
        {
            Engine.PointerMove(p.Item1, p.Item2);
            Engine.Run(0.9f);
            // After each stroke, this records whether the quarter-reached sound is playing.
            return Sounds.IsPlayed("s_tapGood1");
        }).ToList();
        Engine.PointerUp();

        Assert.Equal(new[] { false, true, true, false, true, true }, quarters);
        Assert.Equal(1, filled); // the last segment passes 90% and empties the count in one call
        AssertWinReturnsToMainMiniGames(LevelId.CleanTheWhal, "v_whaleCleaning_end");
    }

    [Fact]
    public void AStrokeStartedOffTheWhaleCleansNothing()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.CleanTheWhal);
        // Because the stroke starts off the whale, the later moves across it clean nothing.
        Engine.PointerDown(0, -4);
        Engine.PointerMove(-3, 0);
        Engine.Run(1);
        Engine.PointerMove(3, 0);
        Engine.Run(1);
        Engine.PointerUp();
        Engine.Frame();

        Assert.Equal(0, Object.FindObjectOfType<WhaleCleaningWhaleSet>().GetProgress());
        Assert.False(Sounds.IsPlayed("s_whaleClean"));
    }

    [Fact]
    public void AHintVoiceEndingAfterItsHintWasHiddenDoesNotRepeatBesideTheNextHint()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.CleanTheWhal);
        TestGame.RunUntil(() => Sounds.IsPlayed("v_t_whaleCleaning"), 5);
        Engine.PointerDown(0, -4); // a press hides the hint while its voice plays
        Engine.Frame();
        Engine.PointerUp();
        int plays = 0;
        // Starting at true keeps the voice already playing from counting; only changes from silent
        // to playing are counted.
        bool was = true;
        for (float t = 0; t < 12; t += Engine.FrameTime)
        {
            Engine.Frame();
            bool now = Sounds.IsPlayed("v_t_whaleCleaning");
            if (now && !was) plays++;
            was = now;
        }
        // The next hint 1.7 s after the press, and its voice again 7 s after it ends: no other loop.
        Assert.Equal(2, plays);
    }
}
