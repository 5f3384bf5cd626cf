/*
 * Smile button that passes itself to the popup so its list position becomes the rating.
 */
using UnityEngine;

public class PopupRateSmile : AbstractButton
{
    [SerializeField] private PopupRate _popupController;

    protected override void ButtonAction()
    {
        // The base button action is not called here, unlike the send button.
        _popupController.Rate(this);
    }
}
