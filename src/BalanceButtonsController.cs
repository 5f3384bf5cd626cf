/*
 * A balance-button tap or press levels the tilted ship through the shared ShipCharacter, before
 * the base press handling runs.
 */
using UnityEngine;

public class BalanceButtonsController : AbstractButton
{
    [SerializeField]
    private ShipCharacter _shipCharacter;

    protected override void ButtonAction()
    {
        _shipCharacter.SetShipBalanced();
    }

    protected override void ButtonPressed()
    {
        _shipCharacter.SetShipBalanced();
        base.ButtonPressed();
    }
}
