/*
 * Plays the travel preparation level: choose a friend, bring each current thing to the ship by
 * drag or tap, then tap a fixed sequence through to the win. StartWith leaves the level at the
 * things step. Ready and TapWhenReady wait for a collider to be active before acting, and Drag
 * sends one pointer event per frame. The last test replaces the content service with one in which
 * paid friends are locked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PrepairingForTravelTests
{
    private static ThingsController Things => UnityEngine.Object.FindObjectOfType<ThingsController>();

    /// <summary>Loads the level and chooses the friend once the choice opens; the things step comes next.</summary>
    private static void StartWith(string friend)
    {
        TestGame.Boot();
        TestGame.Load(LevelId.PrepairingForTravel);
        TapWhenReady(friend);
        // The things step has begun once ThingsController holds a current thing whose collider is
        // active.
        TestGame.RunUntil(() => Things.CurrentThing != null && Ready(Things.CurrentThing.name), 10);
    }

    private static bool Ready(string name) => Engine.ActiveColliders().Any(c => c.name == name);

    private static void TapWhenReady(string name)
    {
        TestGame.RunUntil(() => Ready(name), 15);
        TestGame.Tap(name);
    }

    /// <summary>
    /// A frame follows each pointer event so the drag handlers see down, move and up separately.
    /// The drag starts at the thing's own position.
    /// </summary>
    private static void Drag(Component thing, float x, float y)
    {
        Engine.PointerDown(thing.transform.position.x, thing.transform.position.y);
        Engine.Frame();
        Engine.PointerMove(x, y);
        Engine.Frame();
        Engine.PointerUp();
        Engine.Frame();
    }

    [Fact]
    public void TheChainRunsFromTheFriendToTheWinAndTheVoyage()
    {
        StartWith("Shurup");
        var popups = TestGame.WatchPopups();
        // Three things are brought: the first is dragged to (6,0), the others tapped, and each
        // counts as placed once it has a parent.
        for (int i = 0; i < 3; i++)
        {
            var thing = Things.CurrentThing;
            TestGame.RunUntil(() => Ready(thing.name), 5);
            if (i == 0) Drag(thing, 6, 0);
            else TestGame.Tap(thing.name);
            TestGame.RunUntil(() => thing.transform.parent != null, 5);
        }
        // Shurup is tapped twice in this fixed sequence.
        foreach (var name in new[] { "ThreeCats", "Shurup", "Stairs", "Anchor", "Shurup", "Cat" }) TapWhenReady(name);
        TestGame.RunUntil(() => Ready("CloseButton"), 15);
        Engine.Run(1);
        TestGame.Tap("CloseButton");

        Assert.Equal(FriendCharactersId.Shurup, TestGame.Get<GameCycleController>().CurrentCycleData.SelectedCharacterId);
        // Since StartWith, the only popup shown was the win. Its close logs
        // time_to_finish_board_items and starts the InOpenSeaMinigame load.
        Assert.Equal(new[] { PopupId.PopupWin }, popups);
        Assert.Contains(AppMetrica.Events, e => e.Contains("time_to_finish_board_items"));
        Assert.Equal(LevelId.InOpenSeaMinigame, TestGame.Loading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AWrongThingIsRefusedAndAThingDroppedOffTheShipGoesHome()
    {
        StartWith("Shurup");
        var thing = Things.CurrentThing;
        var home = thing.transform.position;
        var sounds = TestGame.Get<SoundManager>();
        Assert.True(sounds.IsPlayed("v_advPrepare_thing_" + thing.name) || sounds.IsPlayed("v_treasure_" + thing.name));
        // WrongThing is not tappable at first, so TapWhenReady has to wait for it.
        Assert.False(Ready("WrongThing"));
        TapWhenReady("WrongThing");
        Assert.True(sounds.IsPlayed("s_tapWrong") && sounds.IsPlayed("v_advPrepare_wrong"));

        // Dropping at (0,3) sends the thing back to where it started, and it stays the current,
        // tappable thing.
        Drag(thing, 0, 3);
        Engine.Run(0.5f);
        Assert.Equal(home, thing.transform.position);
        Assert.Same(thing, Things.CurrentThing);
        Assert.True(Ready(thing.name));
    }

    [Fact]
    public void ALockedFriendAsksForTheFullVersion()
    {
        TestGame.Boot();
        // The binding comes after boot and before the level load, so the level resolves this
        // content service.
        HostSceneInstaller.Bind<IContentService>(new LockedContent());
        TestGame.Load(LevelId.PrepairingForTravel);
        var popups = TestGame.WatchPopups();
        TapWhenReady("Gonzo");
        // Gonzo is locked here, so tapping it only opens FullVersion and no friend is chosen.
        Assert.Equal(new[] { PopupId.FullVersion }, popups);
        Assert.Equal(FriendCharactersId.none, TestGame.Get<GameCycleController>().CurrentCycleData.SelectedCharacterId);
    }

    /// <summary>The content of an unpaid install, where friends other than the free ones are locked.</summary>
    private sealed class LockedContent : IContentService
    {
        /// <summary>
        /// The accessors ignore handlers, so OnUnlockAll never fires from this service.
        /// </summary>
        public event Action OnUnlockAll { add { } remove { } }
        public bool IsPaidVersion => false;
        public bool IsUnlockAll => false;
        public void Initialize() { }
        public void Dispose() { }
    }
}
