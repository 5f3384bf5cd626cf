/*
 * Moves the diver in the fish minigame. After a 3 s intro swim into place, a tapped fish makes it
 * swim to the fish, pick it up, and raise events along the way. Returning home is not automatic:
 * it waits for the minigame's NotYetWin event, while OnWin sends the whole diver upward.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DiverKompotController : MonoBehaviour
{
    [Inject] private SoundManager _soundManager;

    [SerializeField] private DivingFishesMinigameController _divingFishesMinigameController;
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _originalPositionPoint;
    [SerializeField] private Transform _diverCat;
    [SerializeField] private Transform _diverHand;
    [SerializeField] private Vector3 _targetPositionOffset;
    [SerializeField] private float _diverMovingSpeed;
    [SerializeField] private float _delayBeforeSwimmingBack;
    
    public event Action OnStartSwimToClickedFish;
    public event Action OnCompleteSwimToClickedFish;
    public event Action OnStartSwimToOriginalPosition;
    public event Action OnSwimToOriginalPosition;
    public event Action OnCompleteSwimToOriginalPosition;
    
    private FishController _currentFish;

    private Vector3 _diverOriginalPosition;

    private bool _gameWinned;
    
    private void Start()
    {
        // Home is taken from the point at Start, so a fish tapped during the 3 s intro tween
        // still brings the cat back there.
        _diverOriginalPosition = _originalPositionPoint.position;
        transform.DOMove(_originalPositionPoint.position, 3);
    }

    private void OnEnable()
    {
        // NotYetWin drives the return trip, so the diver stays by the fish until the minigame
        // rules on progress.
        _divingFishesMinigameController.OnWin += WinGame;
        _divingFishesMinigameController.NotYetWin += BackToOriginalPosition;
    }

    private void OnDisable()
    {
        _divingFishesMinigameController.OnWin -= WinGame;
        _divingFishesMinigameController.NotYetWin -= BackToOriginalPosition;
    }

    public void MoveStart(FishController fish)
    {
        _currentFish =fish;
        // Disables the fish's collider so the same fish cannot start a second swim.
        _currentFish.GetComponent<Collider>().enabled = false;
        MoveToFish();
    }
    
    private void MoveToFish()
    {
        OnStartSwimToClickedFish();
        _soundManager.PlaySfx("s_diving_swim", string.Empty, null, false, false);
        _divingFishesMinigameController.GoodTapVoice();
        // SetSpeedBased makes _diverMovingSpeed a speed in units per second, so longer trips take
        // longer.
        _diverCat.DOMove( _currentFish.transform.position + _targetPositionOffset, _diverMovingSpeed).SetSpeedBased().OnComplete(() =>
        {
            // On arrival, the pickup animation plays and the fish starts running away before
            // listeners hear of completion.
            _animator.SetTrigger("PickUp");
            _currentFish.FishRunningAway();
            OnCompleteSwimToClickedFish();
        });
    }

    private IEnumerator DelayBeforeFishHide()
    {
        yield return new WaitForSeconds(_delayBeforeSwimmingBack+1);
        _currentFish.gameObject.SetActive(false);
    }

    private void WinGame()
    {
        SwimUp();
    }

    private void SwimUp()
    {
        // Moves the whole diver, not only _diverCat, to height 13.55 over 3 s.
        transform.DOMoveY(13.55f, 3);
    }
    
    private void BackToOriginalPosition()
    {
        // The return waits _delayBeforeSwimmingBack seconds, and the start event fires only when
        // the delayed move actually begins.
        _diverCat.DOMove(_diverOriginalPosition, _diverMovingSpeed).SetDelay(_delayBeforeSwimmingBack)
            .OnStart(() =>
            {
                OnStartSwimToOriginalPosition();
            }).OnComplete(() =>
            {
                OnCompleteSwimToOriginalPosition();
            });
    }
}
