/*
 * Builds the travel preparation scene as a chain of step controllers driven by StepListSwitcher.
 * Build stores the switcher in a static field before any Step call, because Step hands it to every
 * step. Things, cats, stairs, anchor and friends are created and wired to a shared bubble, camera
 * controller and wrong-thing buttons. The chain is then set on the switcher, and the scene
 * controller gets the switcher and camera controller last. Point makes a fresh named Point object
 * for every path or target spot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// PrepairingForTravel: the pier, the ship and the steps in StepListSwitcher's order: choose a friend, load
/// the things, the three cats board, the friend goes aboard, the stairs, the anchor, the friend takes the
/// wheel, a cat raises the flag.
/// </summary>
public static class PrepairingForTravelScene
{
    /// <summary>
    /// Set by Build and read by Step, so it refers to the last scene built.
    /// </summary>
    private static StepListSwitcher _switcher;

    [SceneBuilder("PrepairingForTravel")]
    private static void Build()
    {
        var camera = Kit.Camera();
        Kit.Tutorial();
        // Must come before the first Step call, which copies this field into the step.
        _switcher = Kit.Add<StepListSwitcher>("StepListSwitcher");
        var bubble = Kit.Add<BubbleController>("Bubble", null, 0, 4);
        bubble.gameObject.AddComponent<PulsBubble>();
        // The ship's trigger collider becomes the target place that things are dragged onto.
        var ship = Kit.Add<ThingDragTarget>("Ship", null, 6, 0, 5).Clickable(8, 4);
        ship.tag = "Ship";
        ship.GetComponent<Collider>().isTrigger = true;
        // The pier's wrong-thing button starts with its collider off and goes only to the things
        // step.
        var wrongThing = Kit.Add<WrongThingButton>("WrongThing", null, -1, -3).Clickable().Set("_wrongThingSound", new List<string> { "v_advPrepare_wrong" });
        wrongThing.GetComponent<Collider>().enabled = false;
        // The ship's wrong-thing button starts inactive and is shared by the cats, stairs and
        // anchor.
        var wrongOnShip = Kit.Add<WrongThingButton>("WrongThing", null, 8, -1.5f).Clickable().Set("_wrongThingSound", new List<string> { "v_advPrepare_wrong" });
        wrongOnShip.gameObject.SetActive(false);
        // The three camera stops at x -4, 2 and 6 pair by index with the left edges -12, -6 and -2
        // and with the three sounds, the first of which is empty.
        var cam = Kit.Add<CamController>("CamController").Set("_tk2dCamera", camera).Set("_moveCamTime", 1f).Set("_zoomCamTime", 0.5f)
            .Set("_mainCamPath", new List<Transform> { Point(-4, 0), Point(2, 0), Point(6, 0) })
            .Set("_leftFrameEdges", new List<Transform> { Point(-12, 0), Point(-6, 0), Point(-2, 0) })
            .Set("_soundsBetweenMoveCam", new List<string> { "", "v_t_advPrepare", "v_t_shipStart" })
            .Set("_voiceBeforeChooseFriend", new List<string> { "v_t_catChoose" });

        // Width 0 makes Step skip the collider, so this step takes no press itself.
        var things = Step<ThingsController>("Things", 0, 0, 0).Set("_bubble", bubble).Set("_wrongThingButton", wrongThing)
            .Set("_targetPlaceCollider", ship.GetComponent<Collider>()).Set("_targetRandomThingsCount", 1);
        // Things stand at x -7, -5.5, -4 and -2.5 on the pier, with on-ship places at x 4, 5.5, 7
        // and 8.5.
        var thingList = new[] { "Suitcase", "Lifebuoy", "Spyglass", "Compass" }.Select((name, i) =>
        {
            // Each thing gets a tk2dUIItem and a collider that starts disabled.
            var thing = Kit.Add<OneThingController>(name, null, -7 + i * 1.5f, -3).Clickable();
            thing.gameObject.AddComponent<tk2dUIItem>();
            thing.GetComponent<Collider>().enabled = false;
            return thing.Set("_thingsController", things).Set("_thingMoveSpeed", 10f)
                .Set("_soundThingName", name == "Spyglass" ? "v_treasure_Spyglass" : "v_advPrepare_thing_" + name)
                .Set("_targetPlaceOnShip", Point(4 + i * 1.5f, 0)).Set("_targetPlaceAboveShip", Point(6, 3))
                .Set("_goodChildSounds", new List<string> { "v_advPrepare_good1", "v_advPrepare_good2", "v_advPrepare_good3" });
        }).ToList();
        // Suitcase and Lifebuoy are required. Spyglass and Compass form the random pool, of which
        // the target count is 1.
        things.Set("_recuiredThings", thingList.Take(2).ToList()).Set("_randomizedThings", thingList.Skip(2).ToList());

        var flag = Kit.Add<ShipFlagController>("Flag", null, 7, 3).Set("_flagTargetPoint", Point(7, 4.5f));
        // ThreeCats takes a 2 x 1.5 press at (-1, 1).
        var cats = Step<ThreeCatsController>("ThreeCats", -1, 1, 2, 1.5f).Set("_bubble", bubble).Set("_shipFlagController", flag)
            .Set("_navPointOnShip", Point(4.5f, -1));
        cats.Set("_threeCatsButton", cats.gameObject.AddComponent<ThreeCatsButton>());
        // The cats sit at local x -0.6, 0 and 0.6. Each has a one-point path on the ship at x 3.5,
        // 4.5 or 5.5, which is also its last path point.
        cats.Set("_everyOfThreeCats", Enumerable.Range(0, 3).Select(i =>
        {
            var cat = Kit.Add<OneCatOfThree>("Cat", cats.transform, i * 0.6f - 0.6f, 0).Clickable(0.5f, 1);
            cat.GetComponent<Collider>().enabled = false;
            cat.gameObject.AddComponent<Anima2D.SkinnedMeshCombiner>();
            var spot = Point(3.5f + i, -1);
            return cat.Set("_threeCatsController", cats).Set("_shipFlagController", flag).Set("_wrongThingButton", wrongOnShip)
                .Set("_catPathPointsOnShip", new[] { spot }).Set("_lastPathPoint", spot)
                .Set("_navPointBehindTheCabin", Point(7, 2)).Set("_navPointOnFlag", Point(7, 2.5f));
        }).ToList());

        // The stairs take a 1 x 2 press at (1.5, -1).
        var stairs = Step<StairsController>("Stairs", 1.5f, -1, 1, 2);
        stairs.gameObject.AddComponent<StairsButton>();
        stairs.Set("_camController", cam).Set("_bubble", bubble).Set("_wrongThingButton", wrongOnShip);
        var anchor = Step<ShipAnchorController>("Anchor", 9.5f, -1.5f);
        anchor.gameObject.AddComponent<ShipAnchorButton>();
        anchor.Set("_bubble", bubble).Set("_wrongThingButton", wrongOnShip).Set("_anchorTargetPoint", Point(9.5f, -4));

        // Width 0 again: the friends step takes presses only through the three friend objects
        // below.
        var friends = Step<AllFriendsController>("AllFriends", 0, 0, 0).Set("_bubble", bubble);
        cam.Set("_stepChainController", friends);
        // One list instance is shared by all three friends.
        var friendPath = new List<Transform> { Point(1, 1), Point(4, 1.5f), Point(9, 1.5f) };
        var types = new[] { ContentType.Free, ContentType.Inapp, ContentType.Ads };
        // Shurup, Gonzo and Mustard stand at x -7, -5 and -3. They get Free, Inapp and Ads content
        // by index.
        foreach (var (id, i) in new[] { FriendCharactersId.Shurup, FriendCharactersId.Gonzo, FriendCharactersId.Mustard }.Select((id, i) => (id, i)))
        {
            var friend = Kit.Add<OneCatFriendController>(id.ToString(), null, -7 + i * 2, 1).Clickable(1.2f, 2);
            friend.GetComponent<Collider>().enabled = false;
            friend.Set("_friendCharacterId", id).Set("_contentType", types[i]).Set("_mainCamController", cam).Set("_stepChainController", friends)
                .Set("_allFriendsController", friends).Set("_pathOfCatFriend", friendPath).Set("_waitTime", 300)
                .Set("_selfSound", "v_advPrepare_good5").Set("_voiceAfterFriendChoosen", new List<string> { "v_advPrepare_good4" });
        }

        // The chain has eight entries: friends at positions 1, 4 and 7, and cats at 3 and 8. These
        // controllers each serve more than one step.
        _switcher.Set("_sceneStepChain", new List<StepChainController> { friends, things, cats, friends, stairs, anchor, friends, cats });
        Kit.LevelParts(Kit.Add<PrepairingForTravelSceneController>("PrepairingForTravelSceneController")
            .Set("_camController", cam).Set("_stepListSwitcher", _switcher));
    }

    /// <summary>A step of the chain handing on to the switcher; with a size, it takes a press (off until its step).</summary>
    private static T Step<T>(string name, float x, float y, float width = 1, float height = 1) where T : StepChainController
    {
        var step = Kit.Add<T>(name, null, x, y).Set("_stepListSwitcher", _switcher);
        // With a width, the step gets a collider that starts disabled. Stairs, for example, gets 1
        // x 2.
        if (width > 0) step.Clickable(width, height).GetComponent<Collider>().enabled = false;
        return step;
    }

    /// <summary>
    /// Each call creates a new root object named Point, even for repeated coordinates such as (7,
    /// 2).
    /// </summary>
    private static Transform Point(float x, float y) => Kit.Obj("Point", null, x, y).transform;
}
