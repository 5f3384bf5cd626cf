/*
 * Runs the map-colouring minigame: it loads a map set prefab chosen by the game cycle, listens to
 * its fill events, and ends the game once enough of the map is painted. InitGame instantiates the
 * set and hooks OnUpdate to the progress refresh and OnFilled to WinGame. StartGame records the
 * session time, registers the tutorial and plays a random intro line. Past 90% progress, the whole
 * map is filled and the game is won. WinGame logs the elapsed seconds, disables painting input and
 * defers the base win to the closing voice line.
 */
using Analytics;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class MapDrawingController : BaseGameController, ITutorialItem
{
    private const string DEFAULT_PATH = "MapDrawing/MapSets/MapSet";

    [Inject]
    private readonly SoundManager _soundManager;

    [Inject]
    private readonly IAnalyticsService _analyticsService;

    [Inject]
    private readonly AppTimeCounterService _appTimeCounterService;

    [Inject]
    private PopupManager _popupManager;

    [Inject]
    private GameCycleController _cycleController;

    [Inject]
    private LevelChanger _levelChanger;

    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private int _countOfMaps;

    [SerializeField]
    private MapDrawingMapInput _input;

    [SerializeField]
    private List<string> _startVoiceLines;

    [SerializeField]
    private Transform _tutorHand;

    private MapDrawingMapSet _mapDrawingMapSet;

    private float analiticsTime;

    protected override void Start()
    {
        InitGame();
    }

    public override void InitGame()
    {
        base.InitGame();
        // The prefab index cycles through the available sets; for example, cycle 7 with 3 maps
        // loads MapSet1.
        _mapDrawingMapSet = Instantiate(Resources.Load<MapDrawingMapSet>(DEFAULT_PATH + (_cycleController.CycleNumber % _countOfMaps).ToString()), transform.position, Quaternion.identity);
        _mapDrawingMapSet.OnUpdate += OnMapUpdated;
        _mapDrawingMapSet.OnFilled += WinGame;
        if (_progressbar != null)
        {
            _progressbar.gameObject.SetActive(false);
        }
    }

    public override void StartGame()
    {
        base.StartGame();
        // Holds the start time for now; WinGame overwrites it with the elapsed time.
        analiticsTime = _appTimeCounterService.TotalSessionTimer;
        RegisterTutorial();
        _voiceController.PlayVoice(_startVoiceLines.GetRandomItem(), 15);
        if (_progressbar != null)
        {
            _progressbar.gameObject.SetActive(true);
        }
    }

    protected override float GetProgress()
    {
        var curProgress = _mapDrawingMapSet.GetProgress();
        // Above 90% the rest of the map is filled for the player, so the last small gaps don't
        // have to be painted; the map set's filled flag then keeps its progress at 1.
        if (curProgress > 0.9f)
        {
            _soundManager.PlaySfx("s_tapGood1");
            _mapDrawingMapSet.FillAll();
            WinGame();
            return 1;
        }
        return _mapDrawingMapSet.GetProgress();
    }

    private void OnMapUpdated()
    {
        UpdateProgressbar();
    }

    public override void WinGame()
    {
        UnRegisterTutorial();
        // Turns the stored start time into the seconds spent, which are rounded for the analytics
        // event.
        analiticsTime = _appTimeCounterService.TotalSessionTimer - analiticsTime;
        _analyticsService.LogEvent("GAME", new List<string>() { "finish_clear_map", Mathf.Round(analiticsTime).ToString() });
        _input.IsEnable = false;
        // The base win, the music ducking and the win sound are deferred to the callback passed
        // with the closing voice line.
        _voiceController.PlayVoice("v_map_end", 60, () => { base.WinGame(); _soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f); _soundManager.PlaySfx("s_popupWin_show"); });
    }

    protected override void EndGameDelayed()
    {
        base.EndGameDelayed();
        _popupManager.ShowPopup(PopupId.PopupWin, null, LevelId.PrepairingForTravel);
    }
    
    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }

    private void UnRegisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial()
    {
        PlayTutorVoice();
        _tutorHand.gameObject.SetActive(true);
    }

    private void PlayTutorVoice()
    {
        if (!_tutorialController.TutorActive)
        {
            return;
        }
        // While the tutorial is active the hint repeats: seven seconds after the voice callback,
        // or three seconds later if PlayVoice returns false.
        if (!_voiceController.PlayVoice("v_t_map_start", 5, () => Invoke("PlayTutorVoice", 7)))
        {
            Invoke("PlayTutorVoice", 3);
        }
    }
    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        // Cancels every pending Invoke on this component, which stops the PlayTutorVoice repeats.
        CancelInvoke();
    }
}
