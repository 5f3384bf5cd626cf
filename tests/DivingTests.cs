/*
 * Plays the three diving collect levels by tapping screen positions, checking the diver's swim,
 * the count voices, the fraction label and the win. Two edge cases are also covered: a thing that
 * drifts past untapped, and a tap while the diver is still descending. Load and Coming give every
 * level test the same start: boot, load, let the level settle, then wait for a tappable thing
 * within reach. The last test builds a parallax layer with a negative speed modifier and runs its
 * Init on a worker thread, so a chunk layout that never ends fails instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using Xunit;

public class DivingTests
{
    /// <summary>
    /// After a collect, any one of these voices is accepted.
    /// </summary>
    private static readonly string[] GoodVoices = { "v_advPrepare_good1", "v_advPrepare_good2", "v_advPrepare_good3" };

    /// <summary>
    /// Returns the label held in FractionProgressBar's private _fractionLabel field, after a short
    /// run so the level is built.
    /// </summary>
    private static TextMeshPro Load(LevelId level)
    {
        TestGame.Boot();
        TestGame.Load(level);
        Engine.Run(3);
        return (TextMeshPro)Object.FindObjectOfType<FractionProgressBar>().Get("_fractionLabel");
    }

    /// <summary>Waits for a thing of that name on screen, in front of the diver, that takes a tap.</summary>
    private static Collider Coming(string thing)
    {
        Collider target = null;
        // The x window from -5 to 9 keeps to things that are on screen and not yet past the diver.
        // The assignment inside the predicate keeps the collider matched on the poll that ended
        // the wait.
        TestGame.RunUntil(() => (target = Engine.ActiveColliders().FirstOrDefault(c => c.name == thing && c.bounds.center.x is > -5 and < 9)) != null, 20);
        return target;
    }

    [Theory]
    [InlineData(LevelId.DivingCollectCoins, "Coin")]
    [InlineData(LevelId.DivingСollectSeashells, "Seashell")]
    [InlineData(LevelId.DivingChameleonFish, "Fish")]
    public void TappedThingsAreCollectedByTheDiverUntilTheTargetWins(LevelId level, string thing)
    {
        var label = Load(level);
        var sounds = TestGame.Get<SoundManager>();
        var diver = GameObject.Find("DiverCat").transform;
        // Counting from 1 lets i name both the count voice (v_diving_count1 upward) and the label
        // expected after the collect.
        for (int i = 1; i <= DivingScene.Target; i++)
        {
            var at = Coming(thing).bounds.center;
            GameHost.TapAt(at.x, at.y);
            Assert.True(sounds.IsPlayed("s_diving_swim") && sounds.IsPlayed("v_diving_count" + i));
            // Right after the tap the label still shows i-1. It only reaches i once the collect
            // completes, which is why the following lines wait for it.
            Assert.Equal($"{i - 1}/{DivingScene.Target}", label.text);
            if (i < DivingScene.Target) TestGame.RunUntil(() => GoodVoices.Any(sounds.IsPlayed), 2); // the last gives way to the win's voice
            TestGame.RunUntil(() => label.text == $"{i}/{DivingScene.Target}", 5);
            // The diver must have come within 2 of the spot where the thing was tapped.
            Assert.True(Vector3.Distance(diver.position, at) < 2);
            // The run lets the scene settle before the next thing is awaited.
            Engine.Run(5);
        }
        TestGame.AssertWinReturnsToMainMiniGames(level);
    }

    [Fact]
    public void AShellPassedByWithoutATapIsNotCollected()
    {
        var label = Load(LevelId.DivingСollectSeashells);
        var shell = Coming("Seashell");
        var x = shell.transform.position.x;
        // Waits for the shell's collider to switch off as it drifts by. Its x must have decreased,
        // and a tap at its spot afterwards must neither count nor start a swim.
        TestGame.RunUntil(() => !shell.enabled, 10);
        Assert.True(shell.transform.position.x < x);
        GameHost.TapAt(shell.bounds.center.x, shell.bounds.center.y);
        Engine.Run(3);
        Assert.Equal($"0/{DivingScene.Target}", label.text);
        Assert.False(TestGame.Get<SoundManager>().IsPlayed("s_diving_swim"));
    }

    [Fact]
    public void AFishTappedWhileTheDiverComesDownIsFollowedByTheSwimBackToHisHome()
    {
        TestGame.Boot();
        TestGame.Load(LevelId.DivingChameleonFish);
        var at = Coming("Fish").bounds.center;
        Assert.True(GameObject.Find("Diver").transform.position.y > 2.5f); // still coming down
        GameHost.TapAt(at.x, at.y);
        Engine.Run(10);
        // Ten seconds after the tap during the descent, the cat must be back within 0.01 of
        // DiverHome.
        Assert.True(Vector3.Distance(GameObject.Find("DiverCat").transform.position, GameObject.Find("DiverHome").transform.position) < 0.01f);
    }

    [Fact]
    public void ALayerWithANegativeModifierLaysItsChunksLeftwardAndStops()
    {
        Load(LevelId.DivingCollectCoins);
        var floor = GameObject.Find("SeaFloor").GetComponent<ParallaxBaseLayer>();
        // The new layer copies the sea floor's chunk prefabs, spawn point and camera, differing
        // only by its -0.5 speed modifier. It is injected through the floor's own container so it
        // gets the same dependencies.
        var layer = Kit.Add<ParallaxBaseLayer>("Reversed").Set("_chunkPrefabs", floor.Get("_chunkPrefabs"))
            .Set("_startSpawnPoint", floor.Get("_startSpawnPoint")).Set("_layerCamera", floor.LayerCamera).Set("_speedModifier", -0.5f);
        ((Zenject.DiContainer)floor.Get("_container")).Inject(layer);
        // The thread is a background thread so a stuck Init does not keep the test process alive
        // after the join times out.
        var init = new Thread(() => layer.Init(1)) { IsBackground = true };
        init.Start();
        Assert.True(init.Join(2000)); // without an end it would never return
        var last = ((List<ParallaxLayerChunk>)layer.Get("_spawnedObjectsInLayer")).Last();
        // The last chunk's right edge (its x plus Lenght) must be at or left of -9.6, showing the
        // chunks were laid leftward at least that far.
        Assert.True(last.transform.position.x + last.Lenght <= -9.6f);
    }
}
