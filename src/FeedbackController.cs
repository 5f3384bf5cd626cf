using System;
using Localization;
using UnityEngine;
using Zenject;

/// <summary>
/// The player's feedback to the studio: a mail draft opened in the mail app. Once feedback or a
/// good rating was sent, FeedbackRequestSuccess stays true across starts.
/// </summary>
public class FeedbackController : IInitializable
{
    private const string FEEDBACK_SUCCESS_PREFS = "Feedback.RequestSuccess";

    [Inject] private readonly ILocalizationController _localizationController;

    private bool _feedbackRequestSuccess;

    public bool FeedbackRequestSuccess
    {
        get => _feedbackRequestSuccess;
        set
        {
            _feedbackRequestSuccess = value;
            PlayerPrefs.SetInt(FEEDBACK_SUCCESS_PREFS, value ? 1 : 0);
        }
    }

    public void Initialize()
    {
        _feedbackRequestSuccess = PlayerPrefs.GetInt(FEEDBACK_SUCCESS_PREFS, 0) == 1;
    }

    public void OpenMailTemplate(string email, string subject, string body)
    {
        Application.OpenURL($"mailto:{email}?subject={Uri.EscapeDataString(subject)}&body={Uri.EscapeDataString(body)}");
    }

    public string GetRateFeedbackSubject()
    {
        return _localizationController.GetText("Common.AppName") + " - feedback";
    }

    /// <summary>
    /// The player's text, then the app version and platform for the studio.
    /// </summary>
    public string GetFeedbackBody(string text)
    {
        return $"{text}\n\n{Application.version} ({BuildVersionHolder.GetVersion()}), {Application.platform}";
    }
}
