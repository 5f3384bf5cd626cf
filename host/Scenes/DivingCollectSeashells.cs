/*
 * Builds the seashell diving level: DivingScene.Build returns the minigame controller and the
 * seashell chunk, the Karamel diver and the controller are linked to each other, and one clickable
 * seashell in that chunk is given the diver.
 */
using UnityEngine;

/// <summary>Karamel collects the seashells lying on the sea floor.</summary>
public static class DivingCollectSeashellsScene
{
    [SceneBuilder(nameof(LevelId.DivingСollectSeashells))]
    private static void Build()
    {
        var (game, chunk) = DivingScene.Build<DivingSeashellsMinigameController>(LevelId.DivingСollectSeashells, "_targetSeashellsCount", "SeashellChunk");
        var diver = DivingScene.Diver<DiverKaramelController>(game, "_divingSeashellsMinigameController");
        game.Set("_diverKaramelController", diver);
        Kit.Add<SeashellController>("Seashell", chunk, 3.2f, -3).Clickable().Set("_diverKaramelController", diver);
    }
}
