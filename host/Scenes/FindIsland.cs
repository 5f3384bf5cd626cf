/*
 * Builds the FindIsland level from three hidden, clickable islands, each paired with a hidden map
 * mark, plus a draggable spyglass. The islands and marks go to a TreasureIslandController. The
 * spyglass's controller is then wired to that controller, to a hidden tutorial hand and to a watch
 * time of 2. Kit.LevelParts gets the spyglass only after all of its fields are set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spyglass (bottom left, dragged through its tk2d item's MouseDown/MouseUp messages) and three
/// possible treasure islands on the sea (tagged TreasureIsland, one shown), each with its map mark.
/// </summary>
public static class FindIslandScene
{
    [SceneBuilder("FindIsland")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var places = new List<Transform>();
        var marks = new List<Transform>();
        // Both lists are filled in this loop's order, so index i in each refers to the same spot.
        foreach (var (x, y) in new[] { (-4f, 3f), (4f, 2f), (6f, -1f) })
        {
            var island = Kit.Obj("TreasureIsland", null, x, y, 1);
            island.tag = "TreasureIsland";
            island.AddComponent<BoxCollider>().Clickable(2, 2);
            island.SetActive(false);
            places.Add(island.transform);
            // The mark is the island's spot divided by four and shifted right and up. The island
            // at (-4, 3) gets its mark at (6, 4.75), and the one at (6, -1) gets it at (8.5,
            // 3.75).
            var mark = Kit.Obj("MapMark", null, x / 4 + 7, y / 4 + 4);
            mark.SetActive(false);
            marks.Add(mark.transform);
        }
        var islands = Kit.Add<TreasureIslandController>("TreasureIslands").Set("_treasurePlaces", places).Set("_treasureIslandsOnMap", marks);
        var hand = Kit.Obj("TutorHand");
        hand.SetActive(false);

        var spyglass = Kit.Add<FindIslandMinigameController>("Spyglass", null, -7, -4, -1).Clickable(2, 2);
        // The spyglass's collider, made by Clickable, is turned into a trigger.
        spyglass.GetComponent<BoxCollider>().isTrigger = true;
        var item = spyglass.gameObject.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = spyglass.gameObject;
        item.SendMessageOnDownMethodName = "MouseDown";
        item.SendMessageOnUpMethodName = "MouseUp";
        spyglass.Set("_treasureIslandController", islands).Set("_tutorHand", hand.transform).Set("_targetWatchTime", 2f)
            .Set("_miniGameId", LevelId.FindIsland);
        Kit.LevelParts(spyglass);
    }
}
