/*
 * Runs the seashell minigame in step with DiverKaramelController. The diver's events stop the
 * scrolling background during the swim out, count a shell on arrival, speed the background up on
 * the way back and return it to normal at the rest point. On reaching the target it wins, stops
 * the background and raises OnWinGame, which sends the diver up instead of back. It also acts as
 * the tutorial item and voices the running count when a swim starts.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DivingSeashellsMinigameController : BaseMinigameController, ITutorialItem
{
    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private Transform _hand;

    [SerializeField]
    private ParallaxController _parallaxController;

    [SerializeField]
    private DiverKaramelController _diverKaramelController;

    [SerializeField]
    private List<string> _voiceCount;

    [SerializeField]
    private float _normalParallaxSpeed;

    [SerializeField]
    private float _fasterParallaxSpeed;

    [SerializeField]
    private float _speedChangeTime;

    [SerializeField]
    private int _targetSeashellsCount;

    [SerializeField]
    private int _currentSeashellsCount;

    private bool _tutorRegistered;

    [Header("Sounds")]
    [SerializeField]
    private List<string> _goodSound;

    private string _lastGoodSound;

    public event Action OnWinGame;
    protected override void Start()
    {
        base.Start();
        _progressbar.SetProgressBarFraction(_currentSeashellsCount, _targetSeashellsCount);
    }

    public override void InitGame()
    {
        base.InitGame();

        _parallaxController.Init();
        _parallaxController.Speed = _normalParallaxSpeed;
    }

    public override void StartGame()
    {
        base.StartGame();
        RegisterTutorial();
        _voiceController.PlayVoice("v_divingCandy_start", 10);
    }

    public override void WinGame()
    {
        UnregisterTutorial();
        // The finish waits for the closing voice to end, while the background stop and OnWinGame
        // below happen right away.
        _voiceController.PlayVoice("v_divingCandy_end", 60, () => 
        {
            base.WinGame();
        });

        MoveStop();
        // The diver handles this event while still inside its arrival callback, so its win flag is
        // set before it decides whether to swim back.
        OnWinGame();
    }

    private void OnEnable()
    {
        // MoveStop and ProgressFill answer the swim out, and MoveStartFaster and MoveNormal answer
        // the return, keeping the background in step with the diver.
        _diverKaramelController.OnStartSwimToClickedSeashell += MoveStop;
        _diverKaramelController.OnCompleteSwimToClickedSeashell += ProgressFill;
        _diverKaramelController.OnStartSwimToOriginalPosition += MoveStartFaster;
        _diverKaramelController.OnCompleteSwimToOriginalPosition += MoveNormal;
    }

    private void OnDisable()
    {
        _diverKaramelController.OnStartSwimToClickedSeashell -= MoveStop;
        _diverKaramelController.OnCompleteSwimToClickedSeashell -= ProgressFill;
        _diverKaramelController.OnStartSwimToOriginalPosition -= MoveStartFaster;
        _diverKaramelController.OnCompleteSwimToOriginalPosition -= MoveNormal;
    }

    private Tween _speedTween;

    private void SpeedTween(float _currentSpeed, float _targetSpeed)
    {
        // Each call starts a new tween from the current speed. The caller sets _speedChangeTime
        // just before the call.
        // The tween before is killed, so an unfinished stop cannot keep writing the speed.
        _speedTween.Kill();
        _speedTween = DOTween.To(x => _parallaxController.Speed = x, _currentSpeed, _targetSpeed, _speedChangeTime);
    }

    private void MoveStop()
    {
        _speedChangeTime = 1f;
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

    public void VoiceSeashellCounter()
    {
        // The diver calls this as it sets off, before ProgressFill increments. The first shell
        // therefore voices _voiceCount[0], so the list needs an entry for each count from zero up
        // to one below the target.
        _voiceController.PlayVoice(_voiceCount[_currentSeashellsCount], 50, GoodTapVoice);
    }

    private void GoodTapVoice()
    {
        // A null or empty list plays no praise, and a single sound is used every time.
        if (!_goodSound.IsNullOrEmpty())
        {
            if (this._goodSound.Count == 1)
            {
                this._lastGoodSound = this._goodSound[0];
            }
            else
            {
                // Removing the last played sound before the random pick means the same praise is
                // not chosen twice in a row.
                this._lastGoodSound = this._goodSound.FindAll(a => a != this._lastGoodSound).GetRandomItem();
            }

            this._voiceController.PlayVoice(this._lastGoodSound, 20, null);
        }
    }

    private void ProgressFill()
    {
        _currentSeashellsCount++;
        UpdateProgressbar();
        _progressbar.SetProgressBarFraction(_currentSeashellsCount, _targetSeashellsCount);
        // With a target of 4, the fourth arrival wins; unlike the fish game, no not-yet-won event
        // is raised.
        if (_currentSeashellsCount >= _targetSeashellsCount)
        {
            WinGame();
        }

    }

    protected override float GetProgress()
    {
        return (Convert.ToSingle(_currentSeashellsCount) / Convert.ToSingle(_targetSeashellsCount));
    }

    public void RegisterTutorial()
    {
        if (!_tutorRegistered)
        {
            // The flag stops double registration when several shells call RegisterTutorial.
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
        // A shell that leaves takes the hand back only if the hand is on its own coral.
        if (_hand.parent != tutorialPoint) { return; }

        _hand.SetParent(null);
        _hand.localPosition = new Vector3(0f, -500f, 0f);
    }

    public void ShowTutorial()
    {
        if (!_tutorialController.TutorActive) { return; }

        // If PlayVoice returns false, the hint retries in three seconds; otherwise it repeats
        // seven seconds after the voice ends.
        if (!_voiceController.PlayVoice("v_t_divingCandy", 5, () => { Invoke("ShowTutorial", 7); }))
        {
            Invoke("ShowTutorial", 3);
        }

        _hand.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        _hand.gameObject.SetActive(false);
        // Cancels all pending Invoke calls on this component, which stops the hint cycle.
        CancelInvoke();
    }
}
