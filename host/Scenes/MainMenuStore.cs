using System.Collections.Generic;

/// <summary>
/// The main menu's store buttons: the full version (pulsing, with the sale shield) and play without ads, whose
/// closing the watcher answers with a voice.
/// </summary>
public static class MainMenuStore
{
    [SceneBuilder("MainMenu")]
    private static void Build()
    {
        var fullVersion = Kit.Add<ButtonFullVersion>("FullVersionButton", null, 6, 3).Clickable(2, 1.5f);
        fullVersion.gameObject.AddComponent<PulsingFullverButton>();
        Kit.Add<ButtonOpenPopupWithEthernetCheck>("PlayWithoutAdsButton", null, -6, 3).Clickable(2, 1.5f)
            .Set("_popupId", PopupId.PlayWithoutAds).Set("_nativeMessage", LostInternetMessage.watchAds);
        Kit.Add<ClosePopupWatcher>("ClosePopupWatcher").Set("_closeDisappointmentSounds", new List<string> { "v_popup_disappointment" });
    }
}
