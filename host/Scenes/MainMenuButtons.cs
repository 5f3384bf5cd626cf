/*
 * Adds the top row of main-menu buttons along y 4.5, every 1.5 units from x -7. It also adds the
 * version label and the push-id label in the bottom corners, each writing to a TextMeshPro on its
 * own object. The feedback button opens the Rate popup and is given the transition lost-internet
 * message.
 */
using TMPro;

/// <summary>The main menu's rate, other-apps, link and feedback buttons, the version and push id labels.</summary>
public static class MainMenuButtons
{
    [SceneBuilder("MainMenu")]
    private static void Build()
    {
        Kit.Add<RateButton>("RateButton", null, -7, 4.5f).Clickable();
        Kit.Add<AnotherAppsButton>("AnotherAppsButton", null, -5.5f, 4.5f).Clickable();
        Kit.Add<OpenUrlButton>("UrlButton", null, -4, 4.5f).Clickable().Set("_url", "https://example.com/privacy");
        Kit.Add<ButtonOpenPopupWithEthernetCheck>("FeedbackButton", null, -2.5f, 4.5f).Clickable()
            .Set("_popupId", PopupId.Rate).Set("_nativeMessage", LostInternetMessage.transition);
        var version = Kit.Add<BuildVersionLabel>("VersionLabel", null, -7, -4.5f);
        // The label component and the TextMeshPro it writes to are on the same object.
        version.Set("_textMesh", version.gameObject.AddComponent<TextMeshPro>());
        var pushId = Kit.Add<MainMenu.OneSignalUserID>("OneSignalUserID", null, 7, -4.5f);
        pushId.Set("_label", pushId.gameObject.AddComponent<TextMeshPro>());
    }
}
