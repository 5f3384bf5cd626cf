using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The burger minigame: the mother cooks on the table at the bottom, seagulls fly in the sky above, the basket is
/// on the right. The burger and seagull prefabs are inactive objects of the scene (they point at its controller),
/// copied by the spawners' pools.
/// </summary>
public static class ChasingAwaySeagullsScene
{
    [SceneBuilder("ChasingAwaySeagullsMinigame")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var game = Kit.Add<ChasingAwaySeagullsMinigameController>("ChasingAwaySeagullsMinigameController")
            .Set("_miniGameId", LevelId.ChasingAwaySeagullsMinigame).Set("_targetFoodCount", 5);
        Kit.LevelParts(game);
        game.Set("_progressbar", Kit.Add<FractionProgressBar>("Progressbar", null, 0, 4.5f).Set("_keyFractionLabel", "Common.Fraction"));
        game.Set("_foodChunks", Enumerable.Range(0, 2).Select(i => Kit.Add<FoodChunkController>("FoodChunk" + i, null, -4 + i, -3).Set("_chasingAwaySeagullsMinigameController", game)).ToList());
        Kit.Add<SeagullMissClick>("Sky", null, 0, 0, 5).Set("_chasingAwaySeagullsMinigame", game).Clickable(20, 12);

        var basket = Kit.Add<BurgerBasketController>("Basket", null, 6, -3);
        basket.Set("_burgerPivots", Enumerable.Range(0, 6).Select(i => Kit.Obj("Pivot" + i, basket.transform, i * 0.3f - 0.75f)).Select(o => o.transform).ToList());
        var table = Kit.Add<BurgerTable>("Table", null, 0, -3).Set("_basketController", basket)
            .Set("_burgerPoint", Kit.Obj("BurgerPoint", null, 0, -2).transform).Set("_moveToBasketPath", Points("BasketWay", (2, -0.5f), (4.5f, -1.5f)));
        var burger = Kit.Add<BurgerController>("Burger").Set("_chasingAwaySeagullsMinigameController", game).Set("_burgerFlySpeed", 6f).Clickable(1, 0.6f);
        game.Set("_burgerSpawner", Kit.Add<BurgerSpawner>("BurgerSpawner").Set("_burgerControllerPrefab", burger).Set("_burgerTable", table));

        // The seagulls come to a point above the burger, wait, then dive through it (paths drawn for a seagull from the right).
        var angry = Kit.Add<AngrySeagullController>("AngrySeagull").Clickable(1.2f, 0.8f).Set("_awaySeagullsMinigameController", game)
            .Set("_prepeareGrabBurgerPath", Points("Approach", (3, 1.5f), (1.8f, -0.3f))).Set("_grabBurgerPath", Points("Dive", (0.8f, -1.2f), (0, -1.7f)));
        angry.Set("_burgerInClawParent", Kit.Obj("Claw", angry.transform, 0, -0.3f).transform);
        var peaceful = Kit.Add<PeacefullSeagullController>("PeacefulSeagull").Clickable(1.2f, 0.8f);
        game.Set("_seagullSpawner", Kit.Add<SeagullSpawner>("SeagullSpawner").Set("_leftTopPoint", Kit.Obj("LeftTop", null, -9, 4.5f).transform)
            .Set("_rightBottomPoint", Kit.Obj("RightBottom", null, 9, 1).transform)
            .Set("_angrySeagullControllerPrefab", angry).Set("_peacefullSeagullControllerPrefab", peaceful));
        foreach (var prefab in new Component[] { burger, angry, peaceful }) prefab.gameObject.SetActive(false);
    }

    private static List<Transform> Points(string name, params (float x, float y)[] points) =>
        points.Select((p, i) => Kit.Obj(name + i, null, p.x, p.y).transform).ToList();
}
