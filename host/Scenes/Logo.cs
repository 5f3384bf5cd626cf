/// <summary>Scene 0: the logo, which asks for consent and loads MainMenu.</summary>
public static class LogoScene
{
    [SceneBuilder("Logo")]
    private static void Build()
    {
        Kit.Camera();
        Kit.Add<LogoLoadMainMenu>("LogoLoadMainMenu");
    }
}
