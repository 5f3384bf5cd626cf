/// <summary>The main menu: its controller and the play button.</summary>
public static class MainMenuScene
{
    [SceneBuilder("MainMenu")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Tutorial();
        Kit.Add<MainMenuController>("MainMenuController");
        Kit.Add<PlayButton>("PlayButton", null, 0, -2).Clickable(3, 1.5f);
    }
}
