/*
 * Tap catcher that records a missed tap on the minigame controller.
 */
using UnityEngine;

public class SeagullMissClick : AbstractButton {
    [SerializeField] private ChasingAwaySeagullsMinigameController _chasingAwaySeagullsMinigame;

    protected override void ButtonAction () {
        base.ButtonAction();
        _chasingAwaySeagullsMinigame.TapMiss();
    }
}
