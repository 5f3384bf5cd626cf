/*
 * Hat treasure with the base animation. At Start, if it is already collected, it switches the
 * HatsChanger to the pirate hat.
 */
using UnityEngine;

public class CabinetGrandpaHat : CabinetGrandpaAbstractTreasure
{
    [SerializeField] private HatsChanger _hatsChanger;

    private void Start()
    {
        if (_cycleController.CollectedTreasures.Contains(TreasureId))
            _hatsChanger.ChangeHat(HatsId.Pirate);
    }
}
