/*
 * Builds the main menu. It places the menu controller with cheats enabled only in debug builds, a
 * play button and the menu music. It also adds a Cheats object at x 7 holding an unlock-all button
 * and an AddCycle button. AddCycle's treasure list is read from the PopupNewTreasure prefab in
 * Resources, and its label is a TextMeshPro on its own object.
 */
using TMPro;
using UnityEngine;

/// <summary>The main menu: its controller, the play button and the music; the cheat buttons, on in a development build.</summary>
public static class MainMenuScene
{
    [SceneBuilder("MainMenu")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        Kit.Add<MainMenuController>("MainMenuController").Set("_cheatEnabled", Debug.isDebugBuild);
        Kit.Add<PlayButton>("PlayButton", null, 0, -2).Clickable(3, 1.5f);
        Kit.Music("m_mainMenu");

        var cheats = Kit.Add<CheatObject>("Cheats", null, 7);
        Kit.Add<UnlockAllButton>("UnlockAllButton", cheats.transform, 0, 1).Clickable(2, 1);
        // This is the list that the PopupNewTreasure prefab holds in _treasures, loaded from
        // Resources under the path the popup builder uses.
        var treasures = Resources.Load<GameObject>("Popups/PopupNewTreasure").GetComponent<PopupNewTreasure>().Get("_treasures");
        // The same list goes into both _treasure and _treasureAfterFinal.
        var addCycle = Kit.Add<AddCycle>("AddCycle", cheats.transform, 0, -0.5f).Clickable(2, 1).Set("_treasure", treasures).Set("_treasureAfterFinal", treasures);
        addCycle.Set("_label", addCycle.gameObject.AddComponent<TextMeshPro>());
    }
}
