/*
 * Builds the DigTreasure scene and one stroke-set prefab per TreasureId. The scene loads those
 * prefabs by path, in enum order, and splits them at GreenGem into ordinary and final treasures
 * for the inactive stroke controller. The prefabs already exist at that point because
 * GameHost.Start runs every prefab builder before any scene loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The pit (tapped three times) over the buried chest, which rises to y -1 and opens; then the
/// StrokeArea takes the pointer to trace the treasure's shape, whose sets are prefabs.
/// </summary>
public static class DigTreasureScene
{
    [SceneBuilder("DigTreasure")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var hand = Kit.Obj("TutorHand", null, 0, -3, -3);
        hand.SetActive(false);
        // Bound under the id tutorHand for the scene code that asks for it by that id.
        HostSceneInstaller.BindId("tutorHand", hand.transform);
        var chestHand = Kit.Obj("ChestHand", null, 0, -1, -3);
        chestHand.SetActive(false);
        // Both the chest and the pit are centred at (0, -3), but the chest at z 1 lies farther
        // from the camera (z -10) than the pit. ChestUp at (0, -1) marks where the chest rises to.
        var chest = Kit.Add<DigTreasureChest>("Chest", null, 0, -3, 1).Clickable(2, 1.5f);
        chest.Set("_uiItem", chest.gameObject.AddComponent<tk2dUIItem>()).Set("_wp", Kit.Obj("ChestUp", null, 0, -1, -1).transform).Set("_hand", chestHand.transform);
        var pit = Kit.Add<DigTreasurePit>("Pit", null, 0, -3).Clickable(3, 2);
        pit.Set("_uiItem", pit.gameObject.AddComponent<tk2dUIItem>()).Set("_collider", pit.GetComponent<Collider>()).Set("_timeWaiting", 0.5f)
            .Set("_digTreasureChest", chest);

        var stroke = Kit.Add<DigTreasureStrokeController>("TreasureStroke");
        var area = Kit.Add<tk2dUIItem>("StrokeArea", stroke.transform, 0, 0, -2).Clickable(12, 8);
        // A missing prefab makes GetComponent throw a NullReferenceException here.
        var sets = Enum.GetValues<TreasureId>().Select(id => Resources.Load<GameObject>("DigTreasure/" + id).GetComponent<DigTreasureStrokeSet>()).ToList();
        // Ids below GreenGem become the ordinary treasures, and GreenGem and the ids after it
        // become the final ones.
        stroke.Set("_input", area.gameObject.AddComponent<DigTreasureStrokeInput>().Set("_uiItem", area))
            .Set("_treasures", sets.Take((int)TreasureId.GreenGem).ToList()).Set("_finalTreasure", sets.Skip((int)TreasureId.GreenGem).ToList());
        stroke.gameObject.SetActive(false);
        Kit.LevelParts(Kit.Add<DigTreasureController>("DigTreasureController").Set("_handTransform", hand.transform).Set("_treasureChest", chest)
            .Set("_strokeController", stroke).Set("_pit", pit));
    }

    /// <summary>A stroke set per treasure: a square of four segments (layer 8) traced clockwise from the top left corner (-2, 2).</summary>
    [PrefabBuilder]
    private static void StrokeSets()
    {
        foreach (var id in Enum.GetValues<TreasureId>())
        {
            Kit.Prefab("DigTreasure/" + id, root =>
            {
                var parent = Kit.Obj("Segments", root.transform);
                var segments = new List<DigTreasureStrokeSegment>();
                // The bars are top, right, bottom and left, in that order, of a square with
                // corners at ±2. The colliders are 4 long, so neighbouring bars overlap at the
                // corners.
                foreach (var (x, y, w, h) in new[] { (0f, 2f, 4f, 1f), (2f, 0f, 1f, 4f), (0f, -2f, 4f, 1f), (-2f, 0f, 1f, 4f) })
                {
                    var sprite = Kit.Add<tk2dSprite>("Segment" + segments.Count, parent.transform, x, y).Clickable(w, h);
                    sprite.gameObject.layer = 8;
                    segments.Add(sprite.gameObject.AddComponent<DigTreasureStrokeSegment>().Set("_sprite", sprite));
                }
                var pen = Kit.Obj("Pen", root.transform, 0, 0, -1);
                pen.SetActive(false);
                root.AddComponent<DigTreasureStrokeSet>().Set("_treasureId", id).Set("_segmentsParent", parent).Set("_segments", segments)
                    .Set("_pen", pen.transform).Set("_treasureParent", Kit.Obj(id.ToString(), root.transform).transform)
                    .Set("_treasureShadowSprites", Kit.Add<tk2dSprite>("Shadow", root.transform));
            });
        }
    }
}
