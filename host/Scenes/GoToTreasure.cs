using System.Linq;
using Gameplay.Minigames.GoToTreasure;
using UnityEngine;

/// <summary>
/// The runner: three cats on a way of 30 units from x -6 with two obstacles, the ground in chunks of
/// 6 pooled from the prefab, a camera following the first cat (view 19.2 x 10.8), and the Clicker
/// under the camera that takes the taps.
/// </summary>
public static class GoToTreasureScene
{
    [SceneBuilder("GoToTreasure")]
    private static void Build()
    {
        var camera = Kit.Camera();
        camera.ZoomFactor = 100;
        Kit.Tutorial();
        var hand = Kit.Obj("TutorHand", camera.transform, 0, -2, 9);
        hand.SetActive(false);
        var clicker = Kit.Add<tk2dUIItem>("Clicker", camera.transform, 0, -1, 10).Clickable(19.2f, 8);
        var cats = new[] { "Korzhik", "Karamelka", "Kompot" }.Select((name, i) => Kit.Add<GoToTreasureCharacter>(name, null, -6 - 1.2f * i, -3)).ToList();
        var following = camera.gameObject.AddComponent<GoToTreasureCameraFollowing>().Set("_camera", camera)
            .Set("_followingPoint", cats[0].transform).Set("_leftOffset", 4f);
        HostSceneInstaller.BindId("MainCamera", following);

        var chunks = Kit.Add<GoToTreasureChunksController>("Chunks").Set("_beginPoint", Kit.Obj("BeginPoint", null, -6, -3).transform)
            .Set("_beginChunk", Kit.Add<GoToTreasureBaseChunk>("BeginChunk", null, -9.6f, -4).Set("_lenght", 6f))
            .Set("_defaultChunk", Resources.Load<GameObject>("GoToTreasure/Chunk").GetComponent<GoToTreasureBaseChunk>())
            .Set("_obstacles", new[] { "Bush", "Stone" }.Select(name => Resources.Load<GameObject>("GoToTreasure/" + name).GetComponent<GoToTreasureBaseObstacle>()).ToList());
        var source = Kit.Add<AudioSource>("Melody");
        source.clip = new AudioClip("m_runner", 30);
        var melody = source.gameObject.AddComponent<GoToTreasureRunnerMelodyController>().Set("_endGameMelody", source);
        Kit.LevelParts(Kit.Add<GoToTreasureRunnerGameController>("Runner").Set("_melodyController", melody).Set("_lenght", 30f).Set("_obstacleCount", 2)
            .Set("_chunksController", chunks).Set("_characters", cats).Set("_clicker", clicker).Set("_fadeSpeed", 0.5f).Set("_tutorHand", hand.transform));
    }

    /// <summary>The ground chunk, and the obstacles: a bush or a stone, its in and out points a unit before and after it, crossed to the cats' run sound.</summary>
    [PrefabBuilder]
    private static void Prefabs()
    {
        Kit.Prefab("GoToTreasure/Chunk", root => root.AddComponent<GoToTreasureBaseChunk>().Set("_lenght", 6f));
        foreach (var (name, type) in new[] { ("Bush", GoToTreasureObstacleType.bush), ("Stone", GoToTreasureObstacleType.stone) })
        {
            Kit.Prefab("GoToTreasure/" + name, root =>
            {
                var obstacle = type == GoToTreasureObstacleType.bush ? root.AddComponent<GoToTreasureBushObstacle>() : root.AddComponent<GoToTreasureBaseObstacle>();
                obstacle.Set("_obstacleType", type).Set("_speedProportionCrossing", 1f).Set("_sfx", "s_advPrepare_catRun")
                    .Set("_inWaypoint", Kit.Obj("In", root.transform, -1).transform).Set("_outWaypoint", Kit.Obj("Out", root.transform, 1).transform);
            });
        }
    }
}
