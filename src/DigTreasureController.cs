/*
 * Treasure-digging minigame. The pit takes taps until it is dug, which launches the chest, and
 * opening the chest hands over to the stroke controller. The tutorial hand and voice hint are
 * registered at init and unregistered once the pit is dug or the chest opens. The progress bar is
 * hidden at init.
 */
using UnityEngine;
using Zenject;

public class DigTreasureController : BaseGameController, ITutorialItem {
    [Inject] private TutorialController _tutorialController;
    [Inject] private VoiceController _voiceController;

    [SerializeField] private Transform _handTransform;
    [SerializeField] private DigTreasureChest _treasureChest;
    [SerializeField] private DigTreasureStrokeController _strokeController;
    [SerializeField] private DigTreasurePit _pit;

    /// <summary>
    /// Paired with OnDisable, so pit and chest handlers are attached only while this component is
    /// enabled.
    /// </summary>
    void OnEnable () {
        _pit.OnPitDigged += PitDigged;
        _treasureChest.OnOpened += StartTreasureStroking;
    }

    public override void InitGame () {
        base.InitGame();

        _progressbar.gameObject.SetActive(false);

        _strokeController.InitGame();

        _voiceController.PlayVoice("v_treasureDig_start", 10);

        RegisterTutorial();
    }

    private void StartTreasureStroking () {
        _strokeController.gameObject.SetActive(true);

        UnRegisterTutorial();

        _handTransform.gameObject.SetActive(false);

        _strokeController.StartGame();
    }

    private void PitDigged () {
        UnRegisterTutorial();
    }

    public override void WinGame () {
        // Repeat calls are ignored once the game is finished, so the stroke game and treasure
        // reveal run only once.
        if ( State == GameControllerState.Finished ) {
            return;
        }

        // The stroke controller is activated and started before ShowTreasure, whether or not
        // StartTreasureStroking ran earlier.
        _strokeController.gameObject.SetActive(true);
        _strokeController.StartGame();
        _strokeController.ShowTreasure();

        base.WinGame();
    }

    void OnDisable () {
        _pit.OnPitDigged -= PitDigged;
        _treasureChest.OnOpened -= StartTreasureStroking;
    }

    #region Tutorial

    private void RegisterTutorial () {
        _tutorialController.RegisterTutorial(this);
    }

    private void UnRegisterTutorial () {
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial () {
        _handTransform.gameObject.SetActive(true);
        PlayTutorVoice();
    }

    private void PlayTutorVoice () {
        // Hints play only while the tutorial controller reports TutorActive. Otherwise the retry
        // chain stops here.
        if ( !_tutorialController.TutorActive ) {
            return;
        }

        // A voice that ends after HideTutorial schedules nothing.
        bool playing = _voiceController.PlayVoice("v_t_treasureDig", 5,  () => { if ( _handTransform.gameObject.activeSelf ) Invoke("PlayTutorVoice", 7f); });

        // PlayVoice returned false, so the hint is retried after 3 seconds.
        if ( !playing ) {
            Invoke("PlayTutorVoice", 3f);
        }
    }

    public void HideTutorial () {
        // CancelInvoke with no name cancels every pending Invoke on this component, including a
        // queued PlayTutorVoice.
        CancelInvoke();

        _handTransform.gameObject.SetActive(false);
    }

    #endregion
}
