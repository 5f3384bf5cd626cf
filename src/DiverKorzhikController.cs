/*
 * Moves the diver in the coin minigame. It accepts a coin only while resting at home, swims to the
 * coin, and broadcasts arrival, which fills the minigame's progress and lets the coin open its
 * stones. It then carries the coin in hand and swims back, unless the game has been won. On a win,
 * it swims upward after 1 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DiverKorzhikController : MonoBehaviour
{
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private DivingCoinsMinigameController _divingCoinsMinigameController;
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _diverCat;
    [SerializeField] private Transform _diverHand;
    [SerializeField] private Transform _originalPositionPoint;
    [SerializeField] private Vector3 _targetPositionOffset;
    [SerializeField] private float _diverMovingSpeed;
    [SerializeField] private float _delayBeforeSwimmingBack;
    
    public event Action OnStartSwimToClickedCoin;
    public event Action<CoinController> OnCompleteSwim;
    public event Action OnCompleteSwimToClickedCoin;
    public event Action OnStartSwimToOriginalPosition;
    public event Action OnSwimToOriginalPosition;
    public event Action OnCompleteSwimToOriginalPosition;
    
    private CoinController _currentCoin;

    private Vector3 _diverOriginalPosition;

    private bool _gameWinned;
    
    private void Start()
    {
        _diverOriginalPosition = _originalPositionPoint.position;
        transform.DOMove(_originalPositionPoint.position, 3);
    }

    private void OnEnable()
    {
        _divingCoinsMinigameController.OnWinGame += WinGame;
    }

    private void OnDisable()
    {
        _divingCoinsMinigameController.OnWinGame -= WinGame;
    }


    public void MoveStart(CoinController _coin)
    {
        // Only a diver resting at home takes a new coin, so taps during a swim or return are
        // ignored.
        if (_diverCat.position == _diverOriginalPosition)
        {
            _currentCoin = _coin; 
            MoveToCoin(_coin.transform.position);
        }
    }
    
    private void MoveToCoin(Vector3 _coinPos)
    {
     // Lets the coin block further taps and play the count voice before the swim starts.
     _currentCoin.GoodTap();
        _soundManager.PlaySfx("s_diving_swim", string.Empty, null, false, false);
        _coinPos += _targetPositionOffset;
        OnStartSwimToClickedCoin();
        _diverCat.DOMove(_coinPos, _diverMovingSpeed).SetSpeedBased().OnComplete(() =>
        {
            // Progress is filled first, so if this was the last coin, WinGame has already set
            // _gameWinned by the time BackToOriginalPosition checks it.
            OnCompleteSwimToClickedCoin();
            // Every coin hears this event, and only the one passed in moves its stones.
            OnCompleteSwim(_currentCoin);
            _animator.SetTrigger("PickUp");
            BackToOriginalPosition();
        });
    }

    private void PickUpCoin()
    {
        _soundManager.PlaySfx("s_tapGood1", string.Empty, null, false, false);
        // Parenting the coin to the hand makes it follow the diver on the swim back.
        _currentCoin.transform.SetParent(_diverHand);
        _currentCoin.transform.DOLocalMoveX(0.25f, 0.5f);
        _currentCoin.transform.DOLocalMoveY(0.25f, 0.5f);
        StartCoroutine(DelayBeforeCoinHide());
    }

    private IEnumerator DelayBeforeCoinHide()
    {
        // The coin hides one second after the return begins. For example, a 1.5 s delay hides it
        // 2.5 s after pickup.
        yield return new WaitForSeconds(_delayBeforeSwimmingBack+1);
        _currentCoin.gameObject.SetActive(false);
    }
    
    private void WinGame()
    {
        _gameWinned = true;
        // The 1 s delay gives the pickup a moment to play before the diver rises.
        Invoke("SwimUp", 1f);
    }

    private void SwimUp()
    {
        transform.DOMoveY(13.55f, 3);
    }
    
    private void BackToOriginalPosition()
    {
        // After a win, the coin is still picked up, but the diver stays put for SwimUp.
        if (!_gameWinned)
        {
            PickUpCoin();
            _diverCat.DOMove(_diverOriginalPosition, _diverMovingSpeed).SetDelay(_delayBeforeSwimmingBack)
                .OnStart(() =>
                {
                    OnStartSwimToOriginalPosition();
                }).OnComplete(() => { OnCompleteSwimToOriginalPosition(); });
        }
        else
        {
            PickUpCoin();
        }
    }
}
