/// <summary>The main menu's store buttons: the full version (pulsing, with the sale shield) and play without ads.</summary>
public static class MainMenuStore
{
    [SceneBuilder("MainMenu")]
    private static void Build()
    {
        var fullVersion = Kit.Add<ButtonFullVersion>("FullVersionButton", null, 6, 3).Clickable(2, 1.5f);
        fullVersion.gameObject.AddComponent<PulsingFullverButton>();
        Kit.Add<ButtonOpenPopupWithEthernetCheck>("PlayWithoutAdsButton", null, -6, 3).Clickable(2, 1.5f)
            .Set("_popupId", PopupId.PlayWithoutAds).Set("_nativeMessage", LostInternetMessage.watchAds);
    }
}
