/*
 * Runs the fish minigame by listening to the diver's swim events. The scrolling background eases
 * to a stop while the diver heads for a fish, the fish is counted on arrival, and the background
 * speeds up for the return and settles back to normal once the diver is home. Reaching the target
 * count stops the background and wins after the closing voice line; otherwise NotYetWin is raised.
 * It also serves as the tutorial item, moving one hint hand between the chunks that offer a
 * tutorial point.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DivingFishesMinigameController : BaseMinigameController, ITutorialItem
{
    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private TutorialController _tutorialController;

    [SerializeField]
    private Transform _hand;

    [SerializeField]
    private ParallaxController _parallaxController;

    [SerializeField]
    private DiverKompotController _diverKompotController;

    [SerializeField]
    private List<string> _voiceCount;

    [SerializeField]
    private float _normalParallaxSpeed;

    [SerializeField]
    private float _fasterParallaxSpeed;

    [SerializeField]
    private float _speedChangeTime;

    [SerializeField]
    private int _targetFishesCount;

    [SerializeField]
    private int _currentFishesCount;

    private bool _tutorRegistered;

    [Header("Sounds")]
    [SerializeField]
    private List<string> _goodSound;

    private string _lastGoodSound;

    protected override void Start()
    {

        base.Start();
        _progressbar.SetProgressBarFraction(_currentFishesCount, _targetFishesCount);
    }

    public event Action NotYetWin;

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
        _voiceController.PlayVoice("v_divingKompot_start", 10);
    }

    public override void WinGame()
    {
        UnregisterTutorial();
        // base.WinGame runs only in the voice callback, so the game finishes when the closing line
        // ends, not when the last fish is counted.
        _voiceController.PlayVoice("v_divingKompot_end", 60, () =>
        {
            base.WinGame();
        });
    }

    private void OnEnable()
    {
        _diverKompotController.OnStartSwimToClickedFish += MoveStop;
        _diverKompotController.OnCompleteSwimToClickedFish += ProgressFill;
        _diverKompotController.OnStartSwimToOriginalPosition += MoveStartFaster;
        _diverKompotController.OnCompleteSwimToOriginalPosition += MoveNormal;
    }

    private void OnDisable()
    {
        _diverKompotController.OnStartSwimToClickedFish -= MoveStop;
        _diverKompotController.OnCompleteSwimToClickedFish -= ProgressFill;
        _diverKompotController.OnStartSwimToOriginalPosition -= MoveStartFaster;
        _diverKompotController.OnCompleteSwimToOriginalPosition -= MoveNormal;
    }
    
    private Tween _speedTween;

    private void SpeedTween(float _currentSpeed, float _targetSpeed)
    {
        // Each call starts a new tween from the current speed. The caller sets _speedChangeTime
        // just before, so the serialized value is overwritten on first use.
        // The tween before is killed, so an unfinished stop cannot keep writing the speed.
        _speedTween.Kill();
        _speedTween = DOTween.To(x => _parallaxController.Speed = x, _currentSpeed, _targetSpeed, _speedChangeTime);
    }

    private void MoveStop()
    {
        // A stop eases over one second, while the start and return changes below use half a
        // second.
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

    private void ProgressFill()
    {
        // Fish are counted when the diver reaches them. With a target of 5, the fifth arrival wins
        // and the fourth raises NotYetWin.
        _currentFishesCount++;
        UpdateProgressbar();
        _progressbar.SetProgressBarFraction(_currentFishesCount, _targetFishesCount);
        if (_currentFishesCount >= _targetFishesCount)
        {
            // MoveStop comes first so the background is already slowing while the closing voice
            // plays.
            MoveStop();
            WinGame();
        }
        else
        {
            NotYetWin();
        }
    }

    protected override float GetProgress()
    {
        return (Convert.ToSingle(_currentFishesCount) / Convert.ToSingle(_targetFishesCount));
    }

    public void GoodTapVoice()
    {
        // The spoken count is chosen by the current count, so _voiceCount needs an entry for every
        // value the count can have when this is called.
        this._voiceController.PlayVoice(this._voiceCount[this._currentFishesCount], 50, () =>
        {
            if (!_goodSound.IsNullOrEmpty())
            {
                if (this._goodSound.Count == 1)
                {
                    this._lastGoodSound = this._goodSound[0];
                }
                else
                {
                    // With two or more sounds, the one played last is filtered out before the
                    // random pick, so the same praise does not play twice in a row.
                    this._lastGoodSound = this._goodSound.FindAll(a => a != this._lastGoodSound).GetRandomItem();
                }

                this._voiceController.PlayVoice(this._lastGoodSound, 12, null);
            }
        });
    }

    public void RegisterTutorial()
    {
        // The flag makes repeated calls, one from each fish that enters a trigger, register only
        // once.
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
        // Parenting at zero offset puts the hand exactly on the chunk's tutorial point and makes
        // it move with that chunk.
        _hand.SetParent(tutorialPoint);
        _hand.localPosition = Vector3.zero;
    }

    public void UnregisterChunkForTutorial(Transform tutorialPoint)
    {
        // Only the chunk that currently holds the hand may release it, so a chunk leaving does not
        // pull the hand off another chunk.
        if (_hand.parent != tutorialPoint) { return; }

        _hand.SetParent(null);
        _hand.localPosition = new Vector3(0f, -500f, 0f);
    }

    public void ShowTutorial()
    {
        if (!_tutorialController.TutorActive) { return; }

        // If the hint voice plays, the next hint is scheduled seven seconds after it ends; if
        // PlayVoice returns false, it retries in three seconds. The hand is shown in both cases.
        if (!_voiceController.PlayVoice("v_t_divingKompot", 5, () => { Invoke("ShowTutorial", 7); }))
        {
            Invoke("ShowTutorial", 3);
        }

        _hand.gameObject.SetActive(true);
    }

    public void HideTutorial()
    {
        _hand.gameObject.SetActive(false);
        // CancelInvoke clears every pending Invoke on this component, including queued
        // ShowTutorial calls.
        CancelInvoke();
    }
}
