/*
 * Assembles the open-sea voyage. It places the minigame controller, the ship with its anchor
 * chain, friend creator and wave, the father and rescue ring, and the storm with two balance
 * buttons. It adds a parallax of a sea layer and a barriers layer. Chunk templates are built under
 * an inactive parent and listed as the layers' chunk prefabs. The barrier and anchor-point
 * templates each carry a BarrierController whose trigger starts disabled. The ship, anchor, father
 * and ring are created before their references to one another are set. The controller receives its
 * stage chain and targets last.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Anima2D;

/// <summary>
/// The voyage: the ship at the centre, the barriers layer (barrier and anchor chunks, pooled from
/// inactive templates) coming from the right, the storm's balance buttons, the father and the ring.
/// Units: the camera's zoom makes the view 19.2 x 10.8.
/// </summary>
public static class InOpenSeaMinigameScene
{
    [SceneBuilder("InOpenSeaMinigame")]
    private static void Build()
    {
        var camera = Kit.Camera();
        camera.ZoomFactor = 100;
        Kit.Tutorial();
        var hand = Kit.Obj("TutorHand");
        hand.SetActive(false);
        var game = Kit.Add<InOpenSeaMinigameController>("InOpenSeaMinigameController");
        Kit.LevelParts(game);
        // The ship, father, ring and anchor chain get colliders through Clickable. The bubble is
        // shared later by the ship, father and ring.
        var ship = Kit.Add<ShipCharacter>("Ship").Clickable(4, 2);
        var father = Kit.Add<FatherCatController>("Father", null, -1, 1, -1).Clickable(1.5f, 2);
        father.gameObject.AddComponent<SkinnedMeshCombiner>();
        var ring = Kit.Add<RescueRingController>("RescueRing", null, 2, 1, -1).Clickable();
        var bubble = Kit.Add<BubbleController>("Bubble", null, 0, 3);
        var anchor = Kit.Add<AnchorController>("AnchorChain", ship.transform, 1, -2, -1).Clickable(1, 2);
        // The button group is inactive, and each button is also deactivated on its own, so
        // activating only the group does not show them.
        var buttons = Kit.Obj("BalanceButtons");
        buttons.SetActive(false);
        var left = Kit.Add<BalanceButtonsController>("LeftBalanceButton", buttons.transform, -5, 3, -1).Clickable(1.5f, 1.5f).Set("_shipCharacter", ship);
        var right = Kit.Add<BalanceButtonsController>("RightBalanceButton", buttons.transform, 5, 3, -1).Clickable(1.5f, 1.5f).Set("_shipCharacter", ship);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
        // Clickable gave each of these three a collider; all three start disabled.
        foreach (var c in new Component[] { father, ring, anchor }) c.GetComponent<Collider>().enabled = false;

        // Chunk templates: inactive, so the pools hand out copies whose OnEnable runs when shown.
        var templates = Kit.Obj("Templates");
        templates.SetActive(false);
        // The barriers layer starts inactive. Its GameObject goes to the layer controller as
        // _barriersBaseLayer.
        var barriersLayer = Kit.Add<ParallaxBaseLayer>("BarriersLayer");
        barriersLayer.gameObject.SetActive(false);
        var layerController = Kit.Add<BarriersBaseLayerController>("BarriersLayerController")
            .Set("_inOpenSeaMinigameController", game).Set("_barriersBaseLayer", barriersLayer.gameObject);
        // Makes an inactive chunk of the given length under the inactive Templates object.
        ParallaxLayerChunk Chunk(string name, float length)
        {
            var chunk = Kit.Add<ParallaxLayerChunk>(name, templates.transform).Set("_lenght", length);
            chunk.gameObject.SetActive(false);
            return chunk;
        }
        // The barrier's trigger (off until the barrier takes its turn) sits in the chunk's middle;
        // the anchor point's behind the ship, so that a tap there hits the ship.
        ParallaxLayerChunk Obstacle(string name, bool isBarrier)
        {
            // Both obstacle chunks are 8 units long, so the trigger's x of 4 below falls at that
            // length's middle.
            var chunk = Chunk(name, 8);
            chunk.gameObject.AddComponent<Animator>();
            // Clickable adds the collider that is fetched at the end of this chain and reshaped
            // below. The barrier and the anchor point differ only in _isBarrier, their sound and
            // the collider's z.
            var box = chunk.gameObject.AddComponent<BarrierController>().Clickable(1, 2).Set("_isBarrier", isBarrier)
                .Set("_barrierTypeSound", isBarrier ? "v_shipSwim_barrier" : "v_t_shipSwim_anchorFall")
                .Set("_barriersBaseLayerController", layerController).Set("_shipCharacter", ship).Set("_tutorHand", hand.transform)
                .GetComponent<BoxCollider>();
            box.center = new Vector3(4, 0, isBarrier ? -2 : 1);
            box.isTrigger = true;
            box.enabled = false;
            return chunk;
        }
        // The anchor point is kept in a variable because the anchor chain needs its
        // BarrierController further down.
        var anchorPoint = Obstacle("AnchorPoint", false);
        // The barriers start spawning at x -9.6, half of the 19.2-wide view to the left of centre.
        barriersLayer.Set("_chunkPrefabs", new List<ParallaxLayerChunk> { Obstacle("Barrier", true), anchorPoint })
            .Set("_startSpawnPoint", Kit.Obj("BarriersStart", null, -9.6f).transform).Set("_layerCamera", camera);
        // Sea chunks are 6 long, start at (-9.6, -3, 1) and move with a speed modifier of 0.5. The
        // barriers layer sets no modifier here.
        var sea = Kit.Add<ParallaxBaseLayer>("SeaLayer").Set("_chunkPrefabs", new List<ParallaxLayerChunk> { Chunk("SeaChunk", 6) })
            .Set("_startSpawnPoint", Kit.Obj("SeaStart", null, -9.6f, -3, 1).transform).Set("_layerCamera", camera).Set("_speedModifier", 0.5f);
        // The parallax controller receives the sea layer first, then the barriers layer.
        var parallax = Kit.Add<ParallaxController>("Parallax").Set("_layers", new List<ParallaxBaseLayer> { sea, barriersLayer });

        anchor.Set("_barrierController", anchorPoint.GetComponent<BarrierController>()).Set("_tutorHand", hand.transform)
            .Set("_defaultPos", Kit.Obj("AnchorDefault", anchor.transform).transform)
            .Set("_fallingPos", Kit.Obj("AnchorFalling", anchor.transform, 0, -3).transform);
        ship.Set("_inOpenSeaMinigameController", game).Set("_bubbleController", bubble).Set("_anchorController", anchor)
            .Set("_anchorCollider", anchor.GetComponent<Collider>()).Set("_tutorHand", hand.transform).Set("_timeBetweenWaves", 1f)
            .Set("_leftBalanceButton", left.transform).Set("_rightBalanceButton", right.transform)
            .Set("_shipBalanceButtons", buttons.transform).Set("_rescueRing", ring.transform);
        // Five points lead from beside the father at (-1, 1) down to (-5, -3), the same spot where
        // the ring's path ends.
        var flyPoints = new[] { (-1f, 1f), (-2, 2.5f), (-3.5f, 1.5f), (-4.5f, -1), (-5, -3) };
        father.Set("_inOpenSeaMinigameController", game).Set("_rescueRingController", ring).Set("_bubbleController", bubble)
            .Set("_tutorHand", hand.transform).Set("_delayBeforeFatherFall", 2f)
            .Set("_fathersFlyPoints", flyPoints.Select(p => Kit.Obj("FlyPoint", null, p.Item1, p.Item2).transform).ToArray());
        // The ring path starts at the ring's own position (2, 1), rises to (-1, 3) and ends at the
        // father's last fly point (-5, -3).
        ring.Set("_bubble", bubble).Set("_fatherCatController", father).Set("_delayBeforeFatherTurnBack", 0.5f)
            .Set("_rescueRingPathPoints", new[] { Kit.Obj("RingStart", null, 2, 1).transform, Kit.Obj("RingUp", null, -1, 3).transform, Kit.Obj("RingAtFather", null, -5, -3).transform });
        Kit.Add<CharAnimationController>("ShipCats", ship.transform).Set("_shipCharacter", ship);
        var wave = Kit.Add<tk2dSprite>("StormWave", null, 0, -4);
        wave.gameObject.SetActive(false);
        Kit.Add<StormController>("Storm").Set("_inOpenSeaMinigameController", game).Set("_shipCharacter", ship).Set("_stormWave", wave.transform);
        Kit.Add<WaveSpriteController>("ShipWave", ship.transform, 0, -1).Set("_inOpenSeaMinigameController", game);
        Kit.Add<SeaWaveAnimation>("SeaWaves", null, 0, -4);
        // The clouds' y offset of -19.2 equals the view's width.
        Kit.Add<SimpleDecoParallax>("Clouds", null, 0, 4).Set("_speed", 0.3f).Set("_offsetY", -19.2f);
        // Seven friend objects, named from FriendCharactersId values 0 to 6, sit under the
        // inactive Templates, so they stay hidden as the creator's prefabs.
        var friends = Enumerable.Range(0, 7).Select(i => Kit.Obj(((FriendCharactersId)i).ToString(), templates.transform).transform).ToList();
        var friendCreator = Kit.Add<CatFriendCreator>("CatFriend", ship.transform, 1, 1).Set("_catFriendsPrefabs", friends);

        // The label's key is not in the texts, so it is its own format.
        var bar = Kit.Add<FractionProgressBar>("ProgressBar", null, 0, 4.5f).Set("_keyFractionLabel", "{0}/{1}");
        // The label is a child of the bar, so it moves with it.
        bar.Set("_fractionLabel", Kit.Add<TextMeshPro>("ProgressLabel", bar.transform));
        // The stage chain runs barriers, storm, then barriers again. Each target count is 2, and
        // the normal parallax speed is 4.
        game.Set("_progressbar", bar).Set("_catFriendCreator", friendCreator).Set("_fatherCatController", father).Set("_shipCharacter", ship)
            .Set("_parallaxController", parallax).Set("_normalParallaxSpeed", 4f).Set("_targetBarriersCount", 2)
            .Set("_targetWavesCount", 2).Set("_targetFallsCount", 2)
            .Set("_gameStagesChain", new List<InOpenSeaStages> { InOpenSeaStages.SwimWithBarriers, InOpenSeaStages.Storm, InOpenSeaStages.SwimWithBarriers });
    }
}
