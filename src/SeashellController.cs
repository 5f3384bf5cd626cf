/*
 * Makes one seashell a tap target. While enabled, it offers its coral as the spot for the hint
 * hand; a tap turns its collider off, drops the tutorial and sends DiverKaramelController to it.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class SeashellController : AbstractButton {
	[Inject]
	private DivingSeashellsMinigameController _gameController;
    
    [SerializeField]
    private DiverKaramelController _diverKaramelController;

    [SerializeField]
    private Transform _coral;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Turning the collider on in each OnEnable makes a reused shell tappable again.
        Collider.enabled = true;
        _gameController.RegisterChunkForTutorial(_coral);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _gameController.UnregisterChunkForTutorial(_coral);
    }

    /// <summary>
    /// Any trigger contact takes the shell out of play and turns the tutorial back on for the
    /// remaining shells.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        _gameController.RegisterTutorial();
        _gameController.UnregisterChunkForTutorial(_coral);
        Collider.enabled = false;
    }

    protected override void ButtonAction()
    {
        Collider.enabled = false;
        _gameController.UnregisterTutorial();
        _gameController.UnregisterChunkForTutorial(_coral);
        _diverKaramelController.MoveStart(this);
    }

    protected override void ButtonPressed()
    {
        Collider.enabled = false;
        _gameController.UnregisterTutorial();
        _gameController.UnregisterChunkForTutorial(_coral);
        _diverKaramelController.MoveStart(this);
    }
}
