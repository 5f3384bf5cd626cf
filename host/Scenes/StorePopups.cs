/*
 * Builds three store popup prefabs with Kit. The full version popup's window holds an ads frame
 * and a buy frame, both handed to PopupFullVersion. The buy frame holds a buy button, and the ads
 * frame holds a reward button with two child graphics, one for ads on and one for ads off. The
 * sale popup has a timer and a buy button. The play without ads popup has a watch-ad button. The
 * sale and play without ads popups each get a one-sound disappointment list for closing.
 */
using System.Collections.Generic;

/// <summary>The store popups: full version (buy and reward frames), sale (with its timer), play without ads.</summary>
public static class StorePopups
{
    [PrefabBuilder]
    private static void Build()
    {
        Kit.Popup("Popups/FullVersion", root =>
        {
            var window = Kit.Window(root);
            var ads = Kit.Obj("AdsFrame", window);
            var buy = Kit.Obj("BuyFrame", window);
            root.AddComponent<PopupFullVersion>().Set("_window", window).Set("_adsFrame", ads).Set("_buyFrame", buy);
            Kit.Add<PopupFullVersionBuyButton>("BuyButton", buy.transform, 0, -1, -1).Clickable(3, 1);
            var reward = Kit.Add<PopupFullVersionRewardButton>("RewardButton", ads.transform, 0, -1, -1).Clickable(3, 1);
            // Both graphics are children of the reward button, and only their transforms are
            // passed to it.
            reward.Set("_adsEnabledGraphics", Kit.Obj("AdsEnabled", reward.transform).transform)
                .Set("_adsDisabledGraphics", Kit.Obj("AdsDisabled", reward.transform).transform);
        });
        Kit.Popup("Popups/Sale", root =>
        {
            var window = Kit.Window(root);
            root.AddComponent<PopupSale>().Set("_window", window).Set("_closeDisappointmentSounds", new List<string> { "v_popup_disappointment" });
            Kit.Add<SaleTimer>("SaleTimer", window, 0, 1);
            // This is the same buy button type as the full version popup's, so both popups start
            // the same purchase path.
            Kit.Add<PopupFullVersionBuyButton>("BuyButton", window, 0, -1, -1).Clickable(3, 1);
        });
        Kit.Popup("Popups/PlayWithoutAds", root =>
        {
            var window = Kit.Window(root);
            root.AddComponent<PopupPlayWithoutAds>().Set("_window", window).Set("_closeDisappointmentSounds", new List<string> { "v_popup_disappointment" });
            Kit.Add<ShowAdverstmentButton>("WatchAdButton", window, 0, -1, -1).Clickable(3, 1);
        });
    }
}
