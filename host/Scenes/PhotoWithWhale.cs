/*
 * Builds the whale photo minigame: a controller that needs three photos, a progress bar, three
 * islands with a character each, and a clickable whale. The whale gets the islands, a hidden
 * smiling face, three spout sprites and a win point at (0, -1). A trigger Frame tagged "Frame" is
 * handed to a full-screen Sea FrameController that acts on press. The whale is set on the
 * controller only after it is fully built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The whale surfaces by one of three islands; pressing the Sea drags the Frame after the pointer.
/// </summary>
public static class PhotoWithWhaleScene
{
    [SceneBuilder("PhotoWithWhaleMinigame")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var game = Kit.Add<PhotoWithWhaleMinigameController>("PhotoWithWhaleMinigameController")
            .Set("_miniGameId", LevelId.PhotoWithWhaleMinigame).Set("_targetPhotosCount", 3);
        Kit.LevelParts(game);
        game.Set("_goodSound", new List<string> { "v_advPrepare_good1", "v_advPrepare_good2" });
        game.Set("_progressbar", Kit.Add<FractionProgressBar>("Progressbar", null, 0, 4.5f).Set("_keyFractionLabel", "Common.Fraction"));

        // Islands stand at (-5, 0), (0, 2) and (5, 0), named Island0 to Island2 in that order.
        var islands = new[] { (-5f, 0f), (0f, 2f), (5f, 0f) }.Select((p, i) => Kit.Obj("Island" + i, null, p.Item1, p.Item2).transform).ToList();
        islands.ForEach(island => Kit.Add<IslandCharacter>("Character", island));
        // The whale's delay before the frame appears is 1.5.
        var whale = Kit.Add<WhaleController>("Whale").Clickable(2, 1).Set("_photoWithWhaleMinigameController", game).Set("_hidingIslands", islands)
            .Set("_delayBeforeFrameExist", 1.5f).Set("_onWinWhalePositionPoint", Kit.Obj("WinPoint", null, 0, -1).transform);
        var smiling = Kit.Obj("SmilingWhale", whale.transform);
        smiling.SetActive(false);
        // The whale's own transform serves as its head. The spout sprites are children of the
        // whale, so they move with it.
        whale.Set("_whalesHead", whale.transform).Set("_smilingWhale", smiling.transform)
            .Set("_fountainSprites", Enumerable.Range(0, 3).Select(i => Kit.Add<tk2dSprite>("Spout" + i, whale.transform)).ToList());
        game.Set("_whaleController", whale);

        // The frame is clickable over 3 x 2, sits at z -2 and has a trigger collider; the Sea
        // below sits at z -3.
        var frame = Kit.Add<tk2dSprite>("Frame", null, 0, -3, -2).Clickable(3, 2);
        frame.gameObject.tag = "Frame";
        frame.GetComponent<BoxCollider>().isTrigger = true;
        // The Sea's 20 x 12 collider is the press area, and it receives the frame both as a sprite
        // and as a transform.
        Kit.Add<FrameController>("Sea", null, 0, 0, -3).Clickable(20, 12).Set("_actionOnPress", true)
            .Set("_photoWithWhaleMinigameController", game).Set("_whaleController", whale).Set("_frameSprite", frame).Set("_frame", frame.transform);
    }
}
