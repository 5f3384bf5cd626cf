/*
 * Allows a feedback request at most once per game cycle, and only while no request has succeeded,
 * by keeping a shown flag in prefs keyed by the cycle number.
 */
using UnityEngine;
using Feedback;
using Zenject;

public class FeedbackRequestChecker : IFeedbackRequestChecker {
    [Inject]
    private GameCycleController _gameCycleController;

    [Inject]
    private FeedbackController _feedbackController;

    private const string PREFS_KEY = "Rate_was_showed";

    private SerializedPrefsBool _isShowed;

    protected SerializedPrefsBool IsShowed {
        get {
            return _isShowed = new SerializedPrefsBool(PREFS_KEY + _gameCycleController.CycleNumber.ToString(), false);
        }
    }

    public bool CheckFeedbackRequest() {
        if (!_feedbackController.FeedbackRequestSuccess && !IsShowed.Value) {
            // Relies on the IsShowed getter above having just assigned _isShowed for this cycle's
            // key.
            _isShowed.Value = true;
            return true;
        }

        return false;
    }
}
