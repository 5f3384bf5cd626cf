/*
 * Checks the full-version store popup, the timed sale, the rewarded-ad button and the
 * play-without-ads popup by driving a booted game. Each test starts through TestGame.Boot, taps
 * named objects, and runs frames with Engine.Run so popups can open and close. The tests then
 * check three things: the popups recorded by WatchPopups, the analytics strings collected in
 * AppMetrica.Events, and the PopupManager's open state.
 */
using System;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Substring match over every recorded event, so a fragment such as "useless_player" is enough,
    /// while a full JSON fragment pins both key and value.
    /// </summary>
    private static bool Logged(string text) => AppMetrica.Events.Exists(e => e.Contains(text));

    [Fact]
    public void FullVersionButtonOpensThePopupAndTheBuyEndsUnpaid()
    {
        TestGame.Boot();
        // Subscribed after Boot so only popups opened by the taps below are recorded.
        var shown = TestGame.WatchPopups();
        TestGame.Tap("FullVersionButton");
        // One second of frames lets the popup finish opening before its buttons are tapped.
        Engine.Run(1);
        TestGame.Tap("BuyButton");
        TestGame.Tap("CloseButton");
        Engine.Run(1);

        Assert.Equal(new[] { PopupId.FullVersion }, shown);
        // The close after an unpaid buy is logged with the buy's failure as its reason.
        Assert.True(Logged("{\"popup_full_version_close\":\"tap_buy_fail\"}"));
        Assert.False(TestGame.Get<PopupManager>().IsAnyPopupsOpened);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APurchasePaidByTheTestUnlocksAllAndClosesThePopup()
    {
        TestGame.Boot();
        bool unlocked = false;
        // Subscribed before the tap so the unlock raised by the purchase is seen.
        TestGame.Get<IContentService>().OnUnlockAll += () => unlocked = true;
        TestGame.Tap("FullVersionButton");
        Engine.Run(1);
        // Called before BuyButton so the purchase the tap starts is the one that gets paid.
        StandInStore.PayNextPurchase();
        TestGame.Tap("BuyButton");
        Engine.Run(1);

        Assert.True(unlocked);
        Assert.True(Logged("tap_buy_succsses"));
        Assert.True(Logged("useless_player"));
        Assert.False(TestGame.Get<PopupManager>().IsAnyPopupsOpened);
    }

    [Fact]
    public void TheSaleStartsFromTheCheatKeepsItsDateAndEndsAfterItsTime()
    {
        TestGame.Boot();
        Engine.PressLabel("Active sale");
        Engine.Frame();
        // Restart reboots with the PlayerPrefs saved so far, so the sale popup below proves the
        // started sale survived a restart.
        TestGame.Restart();
        // Taken after Restart so it subscribes to the PopupManager resolved in the rebooted game.
        var shown = TestGame.WatchPopups();
        TestGame.Tap("FullVersionButton");
        Engine.Run(1);

        Assert.Equal(new[] { PopupId.Sale }, shown);
        var timer = UnityEngine.Object.FindObjectOfType<SaleTimer>();
        // Just after the start the label reads 0:10:0 or 0:9:5x, with unpadded fields, so less
        // than ten seconds have passed.
        Assert.Matches("^0:(10:0|9:5[0-9])$", ((TextMeshPro)timer.Get("_tmpLabel")).text);

        TestGame.Boot(() =>
        {
            PlayerPrefs.SetInt("SaleWasStarted", 1);
            // A start 601 s ago is past the sale's end, while 598.5 s ago (below) is still active,
            // so the sale lasts between 598.5 and 601 s.
            PlayerPrefs.SetString("SaleDateTime", JsonConvert.SerializeObject(DateTime.UtcNow.AddSeconds(-601)));
        });
        shown = TestGame.WatchPopups();
        TestGame.Tap("FullVersionButton");
        Assert.False(TestGame.Get<SaleController>().SaleIsActive);
        Assert.Equal(new[] { PopupId.FullVersion }, shown);

        // A sale whose time runs out while the game stays open ends as well.
        TestGame.Boot(() =>
        {
            PlayerPrefs.SetInt("SaleWasStarted", 1);
            PlayerPrefs.SetString("SaleDateTime", JsonConvert.SerializeObject(DateTime.UtcNow.AddSeconds(-598.5)));
        });
        var sale = TestGame.Get<SaleController>();
        Assert.True(sale.SaleIsActive);
        while (sale.TimeToEndOfSale > 0) System.Threading.Thread.Sleep(100);
        // Reloading MainMenu makes the button choose its popup again after the sale has ended.
        TestGame.Load(LevelId.MainMenu);
        shown = TestGame.WatchPopups();
        TestGame.Tap("FullVersionButton");
        Assert.Equal(new[] { PopupId.FullVersion }, shown);
    }

    [Fact]
    public void TheRewardButtonFindsNoAdAndOfflineTheRewardAndBuyButtonsSaySo()
    {
        TestGame.Boot();
        TestGame.Get<PopupManager>().ShowPopup(PopupId.FullVersion, null, PopupFullversionType.WithAds);
        Engine.Run(1);
        TestGame.Tap("RewardButton");
        // With a connection but no ad available, the tap switches the button to its disabled look.
        Assert.NotNull(GameObject.Find("AdsDisabled"));
        Assert.Null(GameObject.Find("AdsEnabled"));

        Application.internetReachability = NetworkReachability.NotReachable;
        var stdout = Console.Out;
        var dialogs = new System.IO.StringWriter();
        // Console output is captured here because the offline dialogs' texts are read from it.
        Console.SetOut(dialogs);
        TestGame.Tap("RewardButton");
        Engine.PressLabel("OK");
        Assert.True(Engine.LabelPressed);
        Assert.True(TestGame.Get<PopupManager>().IsAnyPopupsOpened);
        TestGame.Tap("CloseButton");
        Engine.Run(1);
        TestGame.Tap("FullVersionButton");
        Engine.Run(1);
        TestGame.Tap("BuyButton");
        Engine.PressLabel("OK");
        // Stdout is restored before the asserts, so a failing assert cannot leave the console
        // redirected.
        Console.SetOut(stdout);
        Assert.Contains("Connect to the internet to watch the video.", dialogs.ToString());
        Assert.Contains("Connect to the internet to buy the full version.", dialogs.ToString());
    }

    [Fact]
    public void PlayWithoutAdsClosesItselfWhenAllIsUnlocked()
    {
        TestGame.Boot();
        var shown = TestGame.WatchPopups();
        TestGame.Tap("PlayWithoutAdsButton");
        // The watcher's voice (lowest priority) follows the close once the popup's open line is over.
        TestGame.Get<VoiceController>().StopVoice();
        Engine.Run(1);
        // The voice is stopped so that the disappointment voice, queued after the close, can play
        // within the next second.
        Assert.True(TestGame.Get<SoundManager>().IsPlayed("v_popup_disappointment"));

        Assert.Equal(new[] { PopupId.PlayWithoutAds }, shown);
        Assert.False(TestGame.Get<PopupManager>().IsAnyPopupsOpened);
        Assert.True(Logged("{\"popup_ads_on_open\":{\"paid\":\"0-1\"}}"));
    }
}
