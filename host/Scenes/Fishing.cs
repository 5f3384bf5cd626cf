/*
 * Builds the fishing minigame: a controller that needs five fish, a progress bar, a bucket, and
 * three cats made by Cat. Each cat has a clickable float, a hidden fish on that float and a hidden
 * fake fish on the cat. Every cat gets references back to the controller and the bucket. The list
 * of the three cats is set on the controller last, after LevelParts has already received it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Three cats fishing in a row (Cat0..Cat2, each with its float), the bucket below.</summary>
public static class FishingScene
{
    [SceneBuilder("FishingMinigame")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var game = Kit.Add<FishingMinigameController>("FishingMinigameController").Set("_miniGameId", LevelId.FishingMinigame)
            .Set("_delayBeforeFishPlay", 2f).Set("_targetFishCount", 5);
        Kit.LevelParts(game);
        game.Set("_goodSound", new List<string> { "v_advPrepare_good1", "v_advPrepare_good2" });
        game.Set("_progressbar", Kit.Add<FractionProgressBar>("Progressbar", null, 0, 4.5f).Set("_keyFractionLabel", "Common.Fraction"));
        var bucket = Kit.Obj("Bucket", null, 0, -4).transform;
        // Range(0, 3) calls Cat with i = 0, 1 and 2, and the list keeps that order.
        game.Set("_threeCats", Enumerable.Range(0, 3).Select(i => Cat(i, game, bucket)).ToList());
    }

    private static CatController Cat(int i, FishingMinigameController game, Transform bucket)
    {
        // x = i * 5 - 5 puts the cats at -5, 0 and 5.
        var cat = Kit.Add<CatController>("Cat" + i, null, i * 5 - 5, 0).Clickable(2, 2);
        // The float is a child of its cat, one and a half units right of it and two units down.
        var floatController = Kit.Add<FloatController>("Float" + i, cat.transform, 1.5f, -2).Set("_catController", cat).Clickable(0.8f, 0.8f);
        var fish = Kit.Obj("Fish", floatController.transform);
        var fakeFish = Kit.Obj("FakeFish", cat.transform);
        fish.SetActive(false);
        fakeFish.SetActive(false);
        // The fish path has two points: the Up point, one unit right and two up from the cat, then
        // the bucket. _fishPathPoints is an array of the same length, two.
        cat.Set("_fishingMinigameController", game).Set("_bucket", bucket).Set("_fish", fish.transform).Set("_fakeFish", fakeFish.transform)
            .Set("_catCollider", cat.GetComponent<Collider>()).Set("_floatCollider", floatController.GetComponent<Collider>()).Set("_delayBeforeFishFly", 0.5f)
            .Set("_fishPath", new[] { Kit.Obj("Up", cat.transform, 1, 2).transform, bucket }.ToList()).Set("_fishPathPoints", new Vector3[2]);
        // No fish bites yet: the colliders come on a second after a cast.
        cat.GetComponent<Collider>().enabled = floatController.GetComponent<Collider>().enabled = false;
        return cat;
    }
}
