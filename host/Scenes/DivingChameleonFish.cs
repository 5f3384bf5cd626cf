using UnityEngine;

/// <summary>
/// Kompot looks for the chameleon fish: each hides faded on the sea floor; found, it shows itself and darts up
/// out of sight.
/// </summary>
public static class DivingChameleonFishScene
{
    [SceneBuilder("DivingChameleonFish")]
    private static void Build()
    {
        var (game, chunk) = DivingScene.Build<DivingFishesMinigameController>(LevelId.DivingChameleonFish, "_targetFishesCount", "FishChunk");
        var diver = DivingScene.Diver<DiverKompotController>(game, "_divingFishesMinigameController");
        game.Set("_diverKompotController", diver);
        var fish = Kit.Add<FishController>("Fish", chunk, 3.2f, -1).Clickable(1.5f, 1);
        var sprite = fish.gameObject.AddComponent<tk2dSprite>();
        sprite.color = new Color(1, 1, 1, 0.2f);
        fish.Set("_diverKompotController", diver).Set("_selfChunk", chunk.GetComponent<ParallaxLayerChunk>()).Set("_selfSprite", sprite)
            .Set("_startPoint", Kit.Obj("FishStart", chunk, 3.2f, -1).transform).Set("_targetPoint", Kit.Obj("FishAway", chunk, 6, 6).transform);
    }
}
