/*
 * Drives the diver in the seashell minigame. A tapped seashell calls MoveStart, and the diver
 * swims to it, picks it up and, unless the game is won, swims back to its rest point. Each stage
 * raises an event that DivingSeashellsMinigameController uses to stop or speed up the background
 * and to count progress. A win comes back through that controller's OnWinGame, which sets a flag
 * the return swim checks, so the diver rises instead of returning.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DiverKaramelController : MonoBehaviour
{
    [Inject]
    private readonly SoundManager _soundManager;

    [Inject]
    private DivingSeashellsMinigameController _divingSeashellsMinigame;

    [SerializeField]
    private DivingSeashellsMinigameController _divingSeashellsMinigameController;

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Transform _originalPositionPoint;

    [SerializeField]
    private Transform _diverCat;

    [SerializeField]
    private Transform _diverHand;

    [SerializeField]
    private Vector3 _targetPositionOffset;

    [SerializeField]
    private float _diverMovingSpeed;

    [SerializeField]
    private float _delayBeforeSwimmingBack;
  
    private SeashellController _currentSeashell;
    private bool _gameWinned;

    public event Action OnStartSwimToClickedSeashell;

    public event Action OnCompleteSwimToClickedSeashell;

    public event Action OnStartSwimToOriginalPosition;

    public event Action OnSwimToOriginalPosition;

    public event Action OnCompleteSwimToOriginalPosition;

    private void Start()
    {
        // At scene start the whole object glides to the rest point over three seconds.
        transform.DOMove(_originalPositionPoint.position, 3f);
    }

    private void OnEnable()
    {
        _divingSeashellsMinigameController.OnWinGame += WinGame;
    }

    private void OnDisable()
    {
        _divingSeashellsMinigameController.OnWinGame -= WinGame;
    }

    public void MoveStart(SeashellController seashell)
    {
        _currentSeashell = seashell;
        MoveToSeashell();
    }

    private void MoveToSeashell()
    {
        OnStartSwimToClickedSeashell();
        _currentSeashell.gameObject.GetComponent<Collider>().enabled = false;
        _soundManager.PlaySfx("s_diving_swim");

        _divingSeashellsMinigameController.VoiceSeashellCounter(); ;
        // SetSpeedBased makes _diverMovingSpeed a speed in units per second here, so a farther
        // shell takes longer to reach.
        _diverCat.DOMove(_currentSeashell.transform.position + _targetPositionOffset, _diverMovingSpeed).SetSpeedBased().OnComplete(() =>
        {
            // The minigame controller handles this event with ProgressFill. On the last shell that
            // calls WinGame at once, so _gameWinned is already true when BackToOriginalPosition
            // checks it.
            OnCompleteSwimToClickedSeashell();
            _animator.SetTrigger("PickUp");

            BackToOriginalPosition();
        });
    }

    private void PickUpSeashell()
    {
        _soundManager.PlaySfx("s_tapGood1");

        _currentSeashell.transform.SetParent(_diverHand);
        _currentSeashell.transform.DOLocalMoveZ(-0.1f, 0.01f);
        // The shrink lasts the wait plus three seconds, e.g. a delay of 1 gives 4 seconds, so it
        // is still running when the diver starts back.
        _currentSeashell.transform.DOScaleX(0.3f, _delayBeforeSwimmingBack + 3f);
        _currentSeashell.transform.DOScaleY(0.3f, _delayBeforeSwimmingBack + 3f);
    }

    private void DelayBeforeSeashellHide()
    {
        _currentSeashell.gameObject.SetActive(false);
    }

    private void WinGame()
    {
        SwimUp();
        // Invoke calls the method by name, so renaming DelayBeforeSeashellHide would stop the held
        // shell from hiding, with no compile error.
        Invoke("DelayBeforeSeashellHide", 0.9f);
        _gameWinned = true;
    }

    private void SwimUp()
    {
        transform.DOMoveY(13.55f, 3f);
    }

    private void BackToOriginalPosition()
    {
        PickUpSeashell();

        if (!_gameWinned)
        {
            // Without SetSpeedBased, this tween reads the same _diverMovingSpeed as a duration in
            // seconds.
            _diverCat.DOMove(_originalPositionPoint.position, _diverMovingSpeed).SetDelay(_delayBeforeSwimmingBack).OnStart(() =>
            {
                Invoke("DelayBeforeSeashellHide", 0.9f);
                OnStartSwimToOriginalPosition();
            }).OnComplete(() =>
            {
                OnCompleteSwimToOriginalPosition();
            });
        }
    }
}
