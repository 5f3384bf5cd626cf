/*
 * Lays out the minigame board. Each listed minigame gets a bubble along y 1, which is both a
 * level-changer button and a minigame selector for that id. A button to FindIsland sits below.
 * MainMiniGamesController receives the bubbles in list order and the FindIsland button. Every
 * FriendCharactersId except the first gets a friend at the same spot. The whale gets three spout
 * sprites.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The minigame board: a bubble per minigame (shown while the cycle lists it), the way to FindIsland, friends and the whale.</summary>
public static class MainMiniGamesScene
{
    /// <summary>
    /// Position in this array fixes the bubble's x, via i * 2 - 6: -6 for the first entry, up to 6
    /// for the seventh.
    /// </summary>
    private static readonly LevelId[] Minigames =
    {
        LevelId.CleanTheWhal, LevelId.PhotoWithWhaleMinigame, LevelId.DivingCollectCoins, LevelId.DivingChameleonFish,
        LevelId.DivingСollectSeashells, LevelId.ChasingAwaySeagullsMinigame, LevelId.FishingMinigame
    };

    [SceneBuilder("MainMiniGames")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        var bubbles = new List<Transform>();
        for (int i = 0; i < Minigames.Length; i++)
        {
            // Named in plain Latin letters, so a player can type the name.
            var bubble = Kit.Add<MinigameDependObject>(Minigames[i].ToString().Replace('С', 'C') + "Bubble", null, i * 2 - 6, 1)
                .Set("_miniGameScene", Minigames[i]).Set("_activeNotFinishMinigame", true);
            bubble.gameObject.AddComponent<LevelChangerButton>().Set("_levelId", Minigames[i]).Clickable(1.5f, 1.5f);
            bubble.gameObject.AddComponent<MinigameSelectGame>().Set("_levelId", Minigames[i]);
            bubbles.Add(bubble.transform);
        }
        // The FindIsland button sits centred below the bubble row, at (0, -3).
        var toIsland = Kit.Add<MinigameAllMinigameFinished>("ToFindIsland", null, 0, -3);
        toIsland.gameObject.AddComponent<LevelChangerButton>().Set("_levelId", LevelId.FindIsland).Clickable(2, 1.5f);
        // Unlike the other scenes, LevelParts is called here with no controller.
        Kit.LevelParts();
        Kit.Add<MainMiniGamesController>("MainMiniGamesController").Set("_miniGamesBubbles", bubbles).Set("_toFindIslandMiniGame", toIsland.transform);
        // Skip(1) leaves out the enum's first value. All the friends are placed at (5, -3).
        foreach (var id in System.Enum.GetValues(typeof(FriendCharactersId)).Cast<FriendCharactersId>().Skip(1))
            Kit.Add<MainMinigameCatFriend>(id + "Friend", null, 5, -3).Set("_id", id);
        var whale = Kit.Add<MainMinigameWhaleFontain>("WhaleFontain", null, -5, -3);
        // The cast makes the list one of tk2dBaseSprite rather than tk2dSprite.
        whale.Set("_sprites", Enumerable.Range(0, 3).Select(i => (tk2dBaseSprite)Kit.Add<tk2dSprite>("Spout" + i, whale.transform)).ToList());
    }
}
