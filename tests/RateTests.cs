/*
 * Covers the rate popup opened from FeedbackButton, the checks deciding when rate and push
 * requests are asked, push scheduling on pause, and the other-apps button offline. OpenRate clears
 * Application.OpenedUrls so each test sees only the URLs its own taps open. Cycle numbers are
 * seeded into PlayerPrefs through the Boot callback.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Feedback;
using PushNotifications;
using TMPro;
using UnityEngine;
using Xunit;

public class RateTests
{
    private static void OpenRate()
    {
        TestGame.Boot();
        Application.OpenedUrls.Clear();
        TestGame.Tap("FeedbackButton");
        Engine.Run(0.5f);
    }

    private static bool RateOpen => TestGame.Get<PopupManager>().IsAnyPopupsOpened;

    [Fact]
    public void GoodMarkOpensTheStorePage()
    {
        OpenRate();
        // A mark of 4 opens the voting URL once, closes the popup and records the feedback as
        // successful.
        TestGame.Tap("Smile4");
        Engine.Run(0.5f);
        Assert.Equal(new[] { ServicesIds.VotingURL }, Application.OpenedUrls);
        Assert.False(RateOpen);
        Assert.True(TestGame.Get<FeedbackController>().FeedbackRequestSuccess);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LowMarkTurnsToFeedbackWhoseSendMailsTheTypedText()
    {
        OpenRate();
        // Smile3 opens no URL and turns to the feedback form. The typed text is sent in a mailto
        // link, URL-encoded, so its space becomes %20.
        TestGame.Tap("Smile3");
        Assert.Empty(Application.OpenedUrls);
        TestGame.Tap("FeedbackText");
        Engine.PressLabel("Too slow");
        Engine.Frame();
        TestGame.Tap("SendButton");
        Engine.Run(0.5f);
        Assert.StartsWith("mailto:", Application.OpenedUrls.Single());
        Assert.Contains("Too%20slow", Application.OpenedUrls[0]);
        Assert.False(RateOpen);
    }

    [Fact]
    public void ClosingWithoutAMarkAsksNoKeepsYesCloses()
    {
        OpenRate();
        // Closing without a mark asks first: No keeps the popup open, Yes closes it.
        TestGame.Tap("CloseButton");
        Engine.PressLabel("No");
        Engine.Run(0.5f);
        Assert.True(RateOpen);
        TestGame.Tap("CloseButton");
        Engine.PressLabel("Yes");
        Engine.Run(0.5f);
        Assert.False(RateOpen);
    }

    [Fact]
    public void RateIsAskedOncePerCycleUntilFeedbackSucceeds()
    {
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", 2));
        var checker = TestGame.Get<IFeedbackRequestChecker>();
        var cycles = TestGame.Get<GameCycleController>();
        // In cycle 2 the first check says yes and the second no. Finishing the cycle allows one
        // more. Once feedback has succeeded, a new cycle allows none.
        Assert.True(checker.CheckFeedbackRequest());
        Assert.False(checker.CheckFeedbackRequest());
        cycles.GameCycleFinish(TreasureId.GoldAnchor);
        Assert.True(checker.CheckFeedbackRequest());
        TestGame.Get<FeedbackController>().FeedbackRequestSuccess = true;
        cycles.GameCycleFinish(TreasureId.GoldAnchor);
        Assert.False(checker.CheckFeedbackRequest());
    }

    [Fact]
    public void PushIsAskedOncePerCycleWhilePushesAreOff()
    {
        bool Check() => TestGame.Get<IPushRequestChecker>().CheckPushRequest();
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", 1));
        // Cycle 1 asks once, and a restart in cycle 3 asks again. After PushRequestConfirm in
        // cycle 1, the check says no.
        Assert.True(Check());
        Assert.False(Check());
        PlayerPrefs.SetInt("cycleNumber", 3);
        TestGame.Restart();
        Assert.True(Check());
        TestGame.Boot(() => PlayerPrefs.SetInt("cycleNumber", 1));
        TestGame.Get<PushController>().PushRequestConfirm();
        Assert.False(Check());
    }

    [Fact]
    public void PushesAgreedInThePopupAreScheduledOnPauseAndCancelledOnReturn()
    {
        TestGame.Boot();
        TestGame.Get<PopupManager>().ShowPopup(PopupId.Push);
        Engine.Run(0.5f);
        // Agreeing schedules two notifications on pause. A running sale adds two more, for 4.
        // Returning from pause cancels them all.
        TestGame.Tap("YesButton");
        Engine.Pause(true);
        Assert.Equal(2, NotificationManager.Scheduled.Count);
        Engine.Pause(false);
        TestGame.Get<SaleController>().StartSale();
        Engine.Pause(true);
        Assert.Equal(4, NotificationManager.Scheduled.Count);
        Engine.Pause(false);
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void OtherAppsOfflineShowsTheLostInternetMessageInstead()
    {
        TestGame.Boot();
        Application.OpenedUrls.Clear();
        // With no internet, the other-apps tap opens no URL and instead shows a message whose OK
        // label can be pressed.
        Application.internetReachability = NetworkReachability.NotReachable;
        TestGame.Tap("AnotherAppsButton");
        Assert.Empty(Application.OpenedUrls);
        Engine.PressLabel("OK");
        Assert.True(Engine.LabelPressed);
    }

    [Fact]
    public void VersionLabelShowsTheConfigVersion()
    {
        TestGame.Boot();
        // The label must show the same version text that the cheat console prints.
        Assert.Equal("v 1.0(1.0.0)", GameObject.Find("VersionLabel").GetComponent<TextMeshPro>().text);
    }
}
