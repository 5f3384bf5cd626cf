/*
 * Rating popup. A smile rated 4 or 5 sends the player to the store; a lower one switches to a
 * feedback page whose send button opens a mail draft. Both successes set _rateResultSuccess and
 * close through PopupManager, which reaches OnHide. Any other close first asks for confirmation in
 * a native dialog, and only confirming it hides the popup.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Localization;
using UnityEngine;
using Zenject;

public class PopupRate : PopupScreenWindow
{
    [SerializeField] private List<PopupRateSmile> _smiles = new List<PopupRateSmile>();
    [SerializeField] private List<Transform> _page1 = new List<Transform>();
    [SerializeField] private List<Transform> _page2 = new List<Transform>();
    [SerializeField] private List<Transform> _elements = new List<Transform>();
    [Inject] private readonly PopupManager _popupManager;
    [Inject] private readonly RateController _rateController;
    [Inject] private readonly FeedbackController _feedbackController;
    [Inject] private readonly IInternetConnection _internetConnection;
    [Inject] private readonly ISystemDialogService _systemDialogService;
    [Inject] private VoiceController _voiceController;
    [Inject] private readonly ILocalizationController _localizationController;
    [Inject] private readonly Analytics.AnalyticsBaseEventsSender _analyticsBaseEventsSender;

    [SerializeField] private TextMeshProInput _feedbackText;

    private Action _closeAction;
    private bool _closingRatePopupNativeWindowShowed;
    private bool _rateResultSuccess;

    /// <summary>
    /// The close action is optional in the DI binding and is run only after a successful rate or
    /// feedback close.
    /// </summary>
    [Inject]
    private void SetCloseAction([InjectOptional] Action closeAction)
    {
        _closeAction = closeAction;
    }

    private void Start()
    {
        // Starts an endless drift for every decorative element.
        _elements.ForEach(ElementsMove);
    }

    public void Rate(PopupRateSmile smile)
    {
        // Rate is the 1-based position in _smiles; a smile not in the list gives 0 and goes to the
        // feedback page.
        var rate = _smiles.FindIndex(a => a == smile) + 1;
        _analyticsBaseEventsSender.ReportRatePopupRated(rate);
        if (rate >= 4)
        {
            // Nothing changes unless the connection check succeeds; _rateResultSuccess is set
            // before ClosePopup so OnHide takes the direct path.
            _internetConnection.CheckConnection(() =>
            {
                _rateResultSuccess = true;
                _popupManager.ClosePopup();
                _rateController.RateNow();
                _rateController.IsVotingAvailibale.Value = false;
                _feedbackController.FeedbackRequestSuccess = true;
            }, () =>
            {
                // X AND NO ACTION
            }, LostInternetMessage.transition);
        }
        else
        {
            // Hides the smile page and shows the feedback page in the same popup.
            _page1.ForEach(a => a.gameObject.SetActive(false));
            _page2.ForEach(a => a.gameObject.SetActive(true));
        }
    }

    protected override void OnShow(Action callback)
    {
        _voiceController.PlayVoice("v_popupRate", 26, null);
        _analyticsBaseEventsSender.ReportRatePopupShowed();
        base.OnShow(callback);
    }

    protected override void OnHide(Action callback)
    {
        // After success, hiding runs at once and the close action follows the caller's callback.
        if (_rateResultSuccess)
        {
            base.OnHide(() =>
            {
                callback?.Invoke();
                _closeAction?.Invoke();
            });
            return;
        }
        
        // The flag keeps a second close request from opening another dialog while one is up.
        if (_closingRatePopupNativeWindowShowed)
            return;
        _closingRatePopupNativeWindowShowed = true;
        _systemDialogService.Show(new MobileSystemDialog(_localizationController.GetText("Common.Allert.Attention"), 
            _localizationController.GetText("Popup.Rate.CloseWarning"), 
            new List<MobileSystemDialogButton>
            {
                new MobileSystemDialogButton(_localizationController.GetText("Popup.Rate.CloseWarning.NoButton"), () =>
                {
                    // Declining keeps the popup open, clears the flag so a later close can ask
                    // again, and turns tk2d UI input back on.
                    _closingRatePopupNativeWindowShowed = false;
                    tk2dUIManager.Instance.InputEnabled = true;
                }),
                new MobileSystemDialogButton(_localizationController.GetText("Popup.Rate.CloseWarning.YesButton"), () =>
                {
                    base.OnHide(callback);
                })
            }, () =>
        {
            // This last dialog callback hides the popup too, the same way as the yes button.
            base.OnHide(callback);
        }));
    }

    public void SendFeedbackButtonClick()
    {
        _internetConnection.CheckConnection(() =>
        {
            _rateController.IsVotingAvailibale.Value = false;
            // The mail body is built from what the player typed in the feedback field.
            _feedbackController.OpenMailTemplate("support@studio.example", _feedbackController.GetRateFeedbackSubject(), _feedbackController.GetFeedbackBody(_feedbackText.Text));
            _feedbackController.FeedbackRequestSuccess = true;
            // Set before ClosePopup so OnHide skips the confirmation dialog.
            _rateResultSuccess = true;
            _popupManager.ClosePopup();
        }, () =>
        {
            // X AND NO ACTION
        }, LostInternetMessage.transition);
    }

    private void ElementsMove(Transform element)
    {
        // A speed-based tween at 0.15 units per second moves the element to a random point within
        // 0.15 of its local origin, then restarts itself when done.
        element.DOLocalMove(UnityEngine.Random.insideUnitCircle * .15f, .15f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => { ElementsMove(element); });
    }
}
