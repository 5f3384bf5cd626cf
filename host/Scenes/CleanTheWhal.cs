using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Whale takes the strokes; its dirt is four segments in a row (x -3, -1, 1, 3 at y 0) and two shells
/// (x -2 and 2 at y 1.2), on layer 11 where the brush's ray looks.
/// </summary>
public static class CleanTheWhalScene
{
    [SceneBuilder("CleanTheWhal")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var set = Kit.Add<WhaleCleaningWhaleSet>("WhaleSet");
        var whale = Kit.Add<tk2dUIItem>("Whale", null, 0, 0, -0.5f).Clickable(9, 4);
        var input = whale.gameObject.AddComponent<WhaleCleaningWhaleInput>().Set("_uiItem", whale)
            .Set("_clampfHorizontal", new Vector2(-6, 6)).Set("_clampfVerticlal", new Vector2(-3, 3));
        for (int i = 0; i < 6; i++)
        {
            var shell = i >= 4;
            var go = Kit.Obj((shell ? "Shell" : "Segment") + i, null, shell ? i * 4 - 18 : i * 2 - 3, shell ? 1.2f : 0);
            go.layer = 11;
            var segment = shell ? go.AddComponent<WhaleCleaningShell>() : go.AddComponent<WhaleCleaningSegment>();
            segment.Set("_whaleCleaningWhaleSet", set).Set("_sprite", go.AddComponent<tk2dSprite>().Clickable(shell ? 1 : 2, 1));
        }
        Kit.LevelParts(Kit.Add<WhaleCleaningController>("WhaleCleaningController").Set("_miniGameId", LevelId.CleanTheWhal)
            .Set("_whaleCleaningWhaleSet", set).Set("_whaleInput", input).Set("_characters", new List<Animator> { Kit.Add<Animator>("Cat", null, 6, -3) })
            .Set("_progressbar", Kit.Add<FractionProgressBar>("Progressbar", null, 0, 4.5f)));
    }
}
