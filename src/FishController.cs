/*
 * Makes one fish a tap target in the fish minigame. While enabled, it offers its tutorial point to
 * the hint hand. A tap sends the diver to it and turns its collider off so it cannot be picked
 * twice. FishRunningAway plays a fade-in, swim-off and reset sequence, then hides the fish's
 * parallax chunk.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class FishController : AbstractButton
{
    [Inject]
    private DivingFishesMinigameController _gameController;

    [SerializeField]
    private Transform _tutorPoint;

    [SerializeField]
    private DiverKompotController _diverKompotController;

    [SerializeField]
    private ParallaxLayerChunk _selfChunk;

    [SerializeField]
    private tk2dSprite _selfSprite;

    [SerializeField]
    private Transform _startPoint;

    [SerializeField]
    private Transform _targetPoint;

    private bool _fishClicked;

    protected override void OnEnable()
    {
        base.OnEnable();
        Collider.enabled = true;
        _gameController.RegisterChunkForTutorial(_tutorPoint);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _gameController.UnregisterChunkForTutorial(_tutorPoint);
    }

    /// <summary>
    /// Any trigger contact disables the fish and turns the tutorial back on, so a fish that can no
    /// longer be tapped does not keep the hand.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        _gameController.RegisterTutorial();
        _gameController.UnregisterChunkForTutorial(_tutorPoint);
        Collider.enabled = false;
    }

    protected override void ButtonAction()
    {
        _gameController.UnregisterChunkForTutorial(_tutorPoint);
        _gameController.UnregisterTutorial();
        _fishClicked = true;
        _diverKompotController.MoveStart(this);
        Collider.enabled = false;
    }

    protected override void ButtonPressed()
    {
        _gameController.UnregisterChunkForTutorial(_tutorPoint);
        _gameController.UnregisterTutorial();
        _fishClicked = true;
        _diverKompotController.MoveStart(this);
        Collider.enabled = false;
    }

    public void FishRunningAway()
    {
        StartCoroutine(FishRunningAnim());
    }

    /// <summary>
    /// The whole sequence takes about three seconds: one to show the fish and two for it to swim to
    /// the target point.
    /// </summary>
    private IEnumerator FishRunningAnim()
    {
        _fishClicked = false;

        _selfSprite.SetAlpha(1f, 1f);

        yield return new WaitForSeconds(1f);

        transform.DOMove(_targetPoint.position, 2f);
        _soundManager.PlaySfx("s_tapGood1");

        yield return new WaitForSeconds(2f);

        transform.DOMove(_startPoint.position, 0.01f);
        _selfSprite.SetAlpha(0.2f, 0.01f);

        // The fish is back at its start, faint and tappable, before its chunk is deactivated.
        gameObject.GetComponent<Collider>().enabled = true;
        _selfChunk.gameObject.SetActive(false);
    }
}
