/*
 * Runs the open-sea ship minigame as a serialized chain of stages: swimming past barriers, a storm
 * of waves, and the father cat falling out. Each stage ends after its own target number of
 * progress events. Start chooses the second stage from the cycle's parity and sums the stage
 * targets into the progress-bar total. After the intro voice, InitGame's callback enters the first
 * stage. ShipCharacter and FatherCatController report back through ProgressFill, which advances
 * the counts and then re-enters the stage, moves to the next one or wins. MoveStop and MoveNormal
 * tween the parallax speed, and other scene objects drive the visuals from the stage begin and
 * complete events.
 */
using System;
using System.Collections.Generic;
using Analytics;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class InOpenSeaMinigameController : BaseGameController
{
    [Inject]
    private PopupManager _popupManager;

    [Inject]
    private LevelChanger _levelChanger;

    [Inject]
    private GameCycleController _gameCycleController;

    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private readonly IAnalyticsService _analyticsService;

    [Inject]
    private readonly AppTimeCounterService _appTimeCounterService;

    [SerializeField]
    private CatFriendCreator _catFriendCreator;

    [SerializeField]
    private FatherCatController _fatherCatController;

    [SerializeField]
    private ShipCharacter _shipCharacter;

    [SerializeField]
    private List<InOpenSeaStages> _gameStagesChain;

    [SerializeField]
    private ParallaxController _parallaxController;

    [SerializeField]
    private float _normalParallaxSpeed;

    /// <summary>
    /// Progress events counted inside the current stage only; ProgressFill resets it to 0 when the
    /// next stage starts.
    /// </summary>
    [SerializeField]
    private int _currentCount;

    [SerializeField]
    private int _targetCount;

    [SerializeField]
    private int _targetBarriersCount;

    [SerializeField]
    private int _targetWavesCount;

    [SerializeField]
    private int _targetFallsCount;

    /// <summary>
    /// Position in _gameStagesChain; once it reaches the chain's length, the game is won.
    /// </summary>
    [SerializeField]
    private int _currentStageIndex;

    /// <summary>
    /// Sum of all stage targets, built with += in SetProgressbarSettings, so that method must run
    /// only once.
    /// </summary>
    private int _targetProgress;
    private int _currentProgress;
    /// <summary>
    /// Holds the session time at Start, and WinGame turns it into the elapsed time.
    /// </summary>
    private float _analyticsTime;
    /// <summary>
    /// With _targetWavesCount 3, it is set on entering wave 0 and cleared on entering wave 2, so it
    /// is false by the time the last wave is balanced.
    /// </summary>
    private bool _stormBegin;

    /// <summary>
    /// The empty delegates let these events be raised with no subscribers without a null reference.
    /// </summary>
    public event Action OnWinGame = delegate { };

    public event Action OnBarriersStageBegin = delegate { };

    public event Action OnStormWavesStageBegin = delegate { };

    public event Action OnFatherFallsStageBegin = delegate { };

    public event Action OnBarriersStageComplete = delegate { };

    public event Action OnStormWavesStageComplete = delegate { };

    public event Action OnFatherFallsStageComplete = delegate { };

    public bool StormBegin
    {
        get
        {
            return _stormBegin;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Odd cycle numbers put FatherFallsOut at position 1 and even ones put Storm there; the
        // serialized chain needs at least two entries. A negative cycle number gives -1 here and
        // keeps the serialized stage.
        if (_gameCycleController.CycleNumber % 2 == 1)
        {
            _gameStagesChain[1] = InOpenSeaStages.FatherFallsOut;
        }

        if (_gameCycleController.CycleNumber % 2 == 0)
        {
            _gameStagesChain[1] = InOpenSeaStages.Storm;
        }

        // Runs after the chain is patched, so the total counts the stages that will actually be
        // played.
        SetProgressbarSettings();
        _progressbar.SetProgressBarFraction(_currentProgress, _targetProgress);
        _analyticsTime = _appTimeCounterService.TotalSessionTimer;
    }

    /// <summary>
    /// A father fall and a ship obstacle both feed the same speed and progress handlers.
    /// </summary>
    private void OnEnable()
    {
        _fatherCatController.OnFallBegin += MoveStop;
        _fatherCatController.OnRescueComplete += MoveNormal;
        _fatherCatController.OnFatherBack += ProgressFill;
        _shipCharacter.ProgressFill += ProgressFill;
        _shipCharacter.MoveStop += MoveStop;
        _shipCharacter.MoveNormal += MoveNormal;
    }

    private void OnDisable()
    {
        _fatherCatController.OnFallBegin -= MoveStop;
        _fatherCatController.OnRescueComplete -= MoveNormal;
        _fatherCatController.OnFatherBack -= ProgressFill;
        _shipCharacter.ProgressFill -= ProgressFill;
        _shipCharacter.MoveStop -= MoveStop;
        _shipCharacter.MoveNormal -= MoveNormal;
    }

    public override void InitGame()
    {
        base.InitGame();
        _parallaxController.Init();
        _parallaxController.Speed = _normalParallaxSpeed;
        // The first stage is entered only when the intro voice's callback runs.
        _voiceController.PlayVoice("v_shipSwim_start", 50, StageSwitcher);
    }

    /// <summary>
    /// This runs on entering a stage and again after every progress event that does not finish it,
    /// so each Init method and begin event repeats once per item. For example, with
    /// _targetBarriersCount 3, InitBarriersStage runs at counts 0, 1 and 2.
    /// </summary>
    private void StageSwitcher()
    {
        switch (_gameStagesChain[_currentStageIndex])
        {
            case InOpenSeaStages.SwimWithBarriers:
                InitBarriersStage();
                break;
            case InOpenSeaStages.Storm:
                InitStormWavesStage();
                break;
            case InOpenSeaStages.FatherFallsOut:
                InitFatherFallsStage();
                break;
        }
    }

    private void InitBarriersStage()
    {
        _targetCount = _targetBarriersCount;
        OnBarriersStageBegin();
    }

    private void InitStormWavesStage()
    {
        // On every wave, barrier-complete and storm-complete are raised before storm-begin, so
        // listeners close the previous wave before the next one starts.
        CompleteBarriersStage();
        CompleteStormWavesStage();
        _targetCount = _targetWavesCount;

        // A count of 0 marks the first wave of the stage; only that wave plays the giant-wave
        // voice and raises the flag.
        if (_currentCount == 0)
        {
            _voiceController.PlayVoice("v_shipSwim_giantWave", 50);
            _stormBegin = true;
        }

        // The flag is set before the event fires, so StormController reads the updated value.
        OnStormWavesStageBegin();
    }

    private void InitFatherFallsStage()
    {
        CompleteBarriersStage();
        _targetCount = _targetFallsCount;
        OnFatherFallsStageBegin();
    }

    private void CompleteBarriersStage()
    {
        OnBarriersStageComplete();
    }

    private void CompleteStormWavesStage()
    {
        OnStormWavesStageComplete();

        if (_currentCount == _targetWavesCount - 1)
        {
            _stormBegin = false;
        }
    }

    private void CompleteFatherFallsStage()
    {
        OnFatherFallsStageComplete();
    }

    public override void StartGame()
    {
        base.StartGame();
    }

    public override void WinGame()
    {
        _analyticsTime = _appTimeCounterService.TotalSessionTimer - _analyticsTime;
        _analyticsService.LogEvent("GAME", new List<string> { "time_to_finish_board_go", Mathf.Round(_analyticsTime).ToString() });
        // base.WinGame is deferred until the near-end voice ends, while barrier-complete and
        // OnWinGame fire at once.
        _voiceController.PlayVoice("v_shipSwim_nearEnd", 60, () =>
        {
            soundManager.PlaySfx("s_popupWin_show", string.Empty, null, false, false);
            soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
            base.WinGame();
        });
        CompleteBarriersStage();
        OnWinGame();
    }

    private void SpeedTween(float currentSpeed, float targetSpeed, float speedChangeTime)
    {
        // The tween starts from the speed at the time of the call, so a stop asked for
        // mid-acceleration eases down from the current value.
        DOTween.To(x =>
        {
            _parallaxController.Speed = x;
        },
        currentSpeed,
        targetSpeed,
        speedChangeTime);
    }

    private void MoveStop(float speedChangeTime)
    {
        SpeedTween(_parallaxController.Speed, 0, speedChangeTime);
    }

    private void MoveNormal(float speedChangetime)
    {
        SpeedTween(_parallaxController.Speed, _normalParallaxSpeed, speedChangetime);
    }

    /// <summary>
    /// With the chain [Barriers, Storm] and targets 3 and 2, the total is 5. The third barrier
    /// event takes the count to 3, moves to index 1 and enters Storm. The second wave then reaches
    /// index 2, which equals the count of 2, and the game is won. _currentProgress is never reset.
    /// </summary>
    private void ProgressFill()
    {
        _currentProgress++;
        _currentCount++;

        UpdateProgressbar();
        _progressbar.SetProgressBarFraction(_currentProgress, _targetProgress);

        if (_currentCount >= _targetCount)
        {
            _currentStageIndex++;

            if (_currentStageIndex >= _gameStagesChain.Count)
            {
                WinGame();
            }
            else
            {
                _currentCount = 0;
                StageSwitcher();
            }
        }
        else
        {
            // The stage is not finished, so its Init method runs again for the next item.
            StageSwitcher();
        }
    }

    private void SetProgressbarSettings()
    {
        for (int i = 0; i < _gameStagesChain.Count; ++i)
        {
            switch (_gameStagesChain[i])
            {
                case InOpenSeaStages.SwimWithBarriers:
                    _targetProgress += _targetBarriersCount;
                    break;
                case InOpenSeaStages.Storm:
                    _targetProgress += _targetWavesCount;
                    break;
                case InOpenSeaStages.FatherFallsOut:
                    _targetProgress += _targetFallsCount;
                    break;
            }
        }
    }

    protected override float GetProgress()
    {
        // A zero total is a float division by zero, which yields NaN or infinity instead of
        // throwing.
        return Convert.ToSingle(_currentProgress) / Convert.ToSingle(_targetProgress);
    }

    protected override void EndGameDelayed()
    {
        // The base is not called here, so unlike BaseMinigameController nothing in the cycle data
        // is changed; only the win popup opens.
        _popupManager.ShowPopup(PopupId.PopupWin, null, LevelId.MainMiniGames);
    }
}
