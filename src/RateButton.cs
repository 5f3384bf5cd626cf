/*
 * Button that opens the store rating page only after the connection check succeeds.
 */
using UnityEngine;
using Zenject;

public class RateButton : AbstractButton
{
    [Inject] private IInternetConnection _internetConnection;
    [Inject] private RateController _rateController;

    protected override void ButtonAction()
    {
        // No failure callback is passed, so a failed check does nothing here.
        _internetConnection.CheckConnection(() => { _rateController.RateNow(); }, null, LostInternetMessage.transition);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }
}
