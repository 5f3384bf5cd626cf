/*
 * Button that shows an interstitial ad and falls back to a rewarded ad if Show returns false.
 */
using UnityEngine;
using Advertisment;
using Zenject;

public class ShowAdverstmentButton : AbstractButton
{
    [Inject] private AdvertismentController _advertismentController;
    
    protected override void ButtonAction()
    {
        base.ButtonAction();

        // Empty string is passed as the second argument to both Show calls.
        if (!_advertismentController.Show(AdType.Interstitial, string.Empty))
        {
            _advertismentController.Show(AdType.Rewarded, string.Empty);      
        }
    }
}
