/*
 * Extends the tk2d progress bar with a text label that shows progress as a fraction.
 */
using UnityEngine;
using TMPro;
using Localization;
using Zenject;

public class FractionProgressBar : tk2dUIProgressBar {

    [Inject]
    private ILocalizationController _localizationController;

    [SerializeField]
    private string _keyFractionLabel;

    [SerializeField]
    private TextMeshPro _fractionLabel;

    [SerializeField]
    private GameObject _fractionLabelParent;

    public void SetProgressBarFraction(int count, int max) {
        if (!_fractionLabelParent.activeSelf) {
            _fractionLabelParent.SetActive(true);
        }

        // The localized text is used as a format string, with {0} taking count and {1} taking max,
        // so 3 and 5 fill a "{0}/{1}" pattern as 3/5.
        _fractionLabel.text = string.Format(_localizationController.GetText(_keyFractionLabel), count, max);
    }
}
