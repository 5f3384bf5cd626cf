/*
 * Runs the coin-diving minigame: scrolling background, coin count, voices, and tutorial hint. It
 * listens to the diver's swim events. Swimming to a coin stops the scrolling, arrival counts a
 * coin, and the return speeds the scrolling up until the diver is home. Coins call in to move the
 * shared tutorial hand and to play count and praise voices. Reaching the target count wins and
 * raises OnWinGame for the diver.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Object = System.Object;

public class DivingCoinsMinigameController : BaseMinigameController, ITutorialItem
{
    [Inject] private VoiceController _voiceController;
    [Inject] private TutorialController _tutorialController;

    [SerializeField] private Transform _hand;
    [SerializeField] private ParallaxController _parallaxController;
    [SerializeField] private DiverKorzhikController _diverKorzhikController;
    [SerializeField] private Transform _rocks;
    [SerializeField] private Transform _back;
    [SerializeField] private List<string> _voiceCount;
    [SerializeField] private float _normalParallaxSpeed;
    [SerializeField] private float _fasterParallaxSpeed;
    [SerializeField] private float _speedChangeTime;
    [SerializeField] private int _currentCoinsCount;
    [SerializeField] private int _targetCoinsCount;
    private bool _tutorRegistered;

    
    [Header("Sounds") ]
    [SerializeField] private List<string> _goodSound;
    private string _lastGoodSound;
    public event Action OnWinGame;
    
    
    
    public override void InitGame()
    {
        base.InitGame();
        _parallaxController.Init();
        _parallaxController.Speed = _normalParallaxSpeed;
        _back.gameObject.SetActive(false);
        _rocks.gameObject.SetActive(false);

    }
    
    protected override void Start()
    {
        base.Start();
        // Shows the starting fraction before any coin is collected.
        _progressbar.SetProgressBarFraction(_currentCoinsCount, _targetCoinsCount);
    }

    public override void StartGame()
    {
        base.StartGame();
        _voiceController.PlayVoice("v_divingKorz_start", 10);
        RegisterTutorial();
    }

    public override void WinGame()
    {
        UnregisterTutorial();
        // The base win logic waits until the ending voice finishes, while scrolling stops and
        // listeners are told at once.
        _voiceController.PlayVoice("v_divingKorz_end",60,()=>
        {
            base.WinGame();
        });
       
        MoveStop();
        OnWinGame();
    }
    
    private void OnEnable()
    {
        // These four handlers set the background's pace through each swim.
        _diverKorzhikController.OnStartSwimToClickedCoin += MoveStop;
        _diverKorzhikController.OnCompleteSwimToClickedCoin += ProgressFill;
        _diverKorzhikController.OnStartSwimToOriginalPosition += MoveStartFaster;
        _diverKorzhikController.OnCompleteSwimToOriginalPosition += MoveNormal;
    }
    private void OnDisable()
    {
        _diverKorzhikController.OnStartSwimToClickedCoin -= MoveStop;
        _diverKorzhikController.OnCompleteSwimToClickedCoin -= ProgressFill;
        _diverKorzhikController.OnStartSwimToOriginalPosition -= MoveStartFaster;
        _diverKorzhikController.OnCompleteSwimToOriginalPosition -= MoveNormal;
    }
    
    
    private Tween _speedTween;

    private void SpeedTween(float _currentSpeed, float _targetSpeed)
    {
        // Tweens from the current speed over _speedChangeTime, which each caller sets first.
        // The tween before is killed, so an unfinished stop cannot keep writing the speed.
        _speedTween.Kill();
        _speedTween = DOTween.To(x => _parallaxController.Speed = x, _currentSpeed, _targetSpeed, _speedChangeTime);
    }
    
    private void MoveStop()
    {
        _speedChangeTime = 1f;
        // Stopping takes 1 s, while speeding up and returning to normal take 0.5 s.
        SpeedTween(_parallaxController.Speed, 0);
    }

    private void MoveStartFaster()
    {
        _speedChangeTime = 0.5f;
        SpeedTween(_parallaxController.Speed, _fasterParallaxSpeed);
    }

    private void MoveNormal()
    {
        _speedChangeTime = 0.5f;
        SpeedTween(_parallaxController.Speed, _normalParallaxSpeed);
    }
    
    public void GoodTapVoice(string customVoice)
    {
        // Runs when the swim starts, before ProgressFill, so the first coin uses _voiceCount[0].
        // _voiceCount needs an entry for every count below _targetCoinsCount.
        _voiceController.PlayVoice(_voiceCount[_currentCoinsCount],50,
            ()=>
            {
                // With an empty _goodSound list, no praise plays, even when a custom voice is
                // given.
                if (!_goodSound.IsNullOrEmpty())
                {
                    // The coin's custom voice joins the pool only for this pick and is removed
                    // again.
                    _goodSound.Add(customVoice);
                    if (_goodSound.Count == 1)
                    {
                        _lastGoodSound = _goodSound[0];
                    }
                    else
                    {
                        // Excluding the last praise keeps the same line from playing twice in a
                        // row.
                        _lastGoodSound = _goodSound.FindAll(a => a != _lastGoodSound).GetRandomItem();
                        
                    }
                    _goodSound.Remove(customVoice);
                    _voiceController.PlayVoice(_lastGoodSound, 12);
                }
            });
    }
    
    
    private void ProgressFill()
    {
        _currentCoinsCount += 1;
        UpdateProgressbar();
        _progressbar.SetProgressBarFraction(_currentCoinsCount, _targetCoinsCount);
        // Using >= also ends the game if the count starts at or above the target.
        if (_currentCoinsCount >= _targetCoinsCount)
        {
            WinGame();
        }
    }

    protected override float GetProgress()
    {
        // Both operands are converted to float so the division does not truncate. For example, 3
        // of 5 gives 0.6, not 0.
        return (Convert.ToSingle(_currentCoinsCount) / Convert.ToSingle(_targetCoinsCount));
    }
    
    
    public void RegisterTutorial()
    {
        // The flag keeps repeated calls from coins from registering this item twice.
        if (!_tutorRegistered)
        {
            _tutorialController.RegisterTutorial(this);
            _tutorRegistered = true;
        }
    }

    public void UnregisterTutorial()
    {
        if (_tutorRegistered)
        {
            _tutorialController.UnregisterTutorial(this);
            _tutorRegistered = false;
        }
    }
    
    public void RegisterChunkForTutorial(Transform tutorialPoint)
    {
        _hand.SetParent(tutorialPoint);
        _hand.localPosition = Vector3.zero;
    }

    public void UnregisterChunkForTutorial(Transform tutorialPoint)
    {
        // The hand is released only by the coin that holds it, so a coin being disabled cannot
        // pull the hand away from another coin.
        if (_hand.parent != tutorialPoint)
        {
            return;
        }

        _hand.SetParent(null);
        // Detached from any parent, so the hand sits at world height -500.
        _hand.localPosition = new Vector3(0f, -500f, 0f);
    }

    public void ShowTutorial()
    {
        if (!_tutorialController.TutorActive)
        {
            return;
        }
        var playing =
            _voiceController.PlayVoice("v_t_divingKorz",
                5,
                () =>
                {
                    // The hint repeats 7 s after the voice ends, or 3 s later if the voice did not
                    // start.
                    Invoke("ShowTutorial", 7);
                });
        if (!playing)
        {
            Invoke("ShowTutorial", 3);
        }
        _hand.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        _hand.gameObject.SetActive(false);
        // Cancels every pending Invoke here, which ends the hint loop.
        CancelInvoke();
    }
}
