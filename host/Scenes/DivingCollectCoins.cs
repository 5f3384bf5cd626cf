using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// What the three diving scenes share. The camera's zoom makes the view 19.2 x 10.8. The sea floor is a layer
/// of copies of one inactive chunk (6.4 wide, holding one thing), scrolling in from the right; the diver comes
/// down to (-6, 2); what has passed him enters the PassedZone trigger and can no longer be tapped.
/// </summary>
public static class DivingScene
{
    public const int Target = 3;

    public static (T game, Transform chunk) Build<T>(LevelId level, string targetField, string chunkName) where T : BaseMinigameController
    {
        var camera = Kit.Camera();
        camera.ZoomFactor = 100;
        Kit.Tutorial();
        var hand = Kit.Obj("TutorHand");
        hand.SetActive(false);
        Kit.Obj("PassedZone", null, -13.5f, 0, 5).AddComponent<BoxCollider>().Clickable(13, 12).isTrigger = true;
        var chunk = Kit.Add<ParallaxLayerChunk>(chunkName).Set("_lenght", 6.4f);
        chunk.gameObject.SetActive(false);
        var layer = Kit.Add<ParallaxBaseLayer>("SeaFloor").Set("_chunkPrefabs", new List<ParallaxLayerChunk> { chunk })
            .Set("_startSpawnPoint", Kit.Obj("SeaFloorStart", null, -9.6f).transform).Set("_layerCamera", camera);
        var bar = Kit.Add<FractionProgressBar>("Progressbar", null, 0, 4.5f).Set("_keyFractionLabel", "{0}/{1}");
        bar.Set("_fractionLabel", Kit.Add<TextMeshPro>("ProgressLabel", bar.transform));
        var game = HostSceneInstaller.Bind(Kit.Add<T>(typeof(T).Name)).Set("_miniGameId", level).Set(targetField, Target)
            .Set("_progressbar", bar).Set("_hand", hand.transform).Set("_voiceCount", Enumerable.Range(1, Target).Select(i => "v_diving_count" + i).ToList())
            .Set("_parallaxController", Kit.Add<ParallaxController>("Parallax").Set("_layers", new List<ParallaxBaseLayer> { layer }))
            .Set("_normalParallaxSpeed", 2f).Set("_fasterParallaxSpeed", 4f)
            .Set("_goodSound", new List<string> { "v_advPrepare_good1", "v_advPrepare_good2" });
        Kit.LevelParts(game);
        return (game, chunk.transform);
    }

    public static T Diver<T>(BaseMinigameController game, string gameField) where T : MonoBehaviour
    {
        var diver = Kit.Add<T>("Diver", null, -6, 13.55f);
        var cat = Kit.Obj("DiverCat", diver.transform);
        return diver.Set(gameField, game).Set("_diverCat", cat.transform).Set("_diverHand", Kit.Obj("DiverHand", cat.transform, 0.5f, -0.5f).transform)
            .Set("_originalPositionPoint", Kit.Obj("DiverHome", null, -6, 2).transform).Set("_diverMovingSpeed", 4f)
            .Set("_delayBeforeSwimmingBack", 0.5f).Set("_targetPositionOffset", new Vector3(-0.5f, 0.5f));
    }
}

/// <summary>Korzhik collects the coins lying on the sea floor.</summary>
public static class DivingCollectCoinsScene
{
    [SceneBuilder("DivingCollectCoins")]
    private static void Build()
    {
        var (game, chunk) = DivingScene.Build<DivingCoinsMinigameController>(LevelId.DivingCollectCoins, "_targetCoinsCount", "CoinChunk");
        var diver = DivingScene.Diver<DiverKorzhikController>(game, "_divingCoinsMinigameController");
        game.Set("_diverKorzhikController", diver);
        Kit.Add<CoinController>("Coin", chunk, 3.2f, -2).Clickable().Set("_diverKorzhikController", diver).Set("_customVoice", "v_advPrepare_good3");
    }
}
