/*
 * Button that starts map drawing and takes part in the tutorial. It registers with
 * TutorialController while enabled. ShowTutorial and HideTutorial toggle a pointing hand and a
 * repeating voice prompt. A tap moves the main camera over the drawing area, starts
 * MapDrawingController and leaves the tutorial.
 */
using UnityEngine;
using Zenject;

public class CabinetGrandpaStartMapButton : AbstractButton, ITutorialItem
{
    [Inject(Id = "MainCamera")] private Transform _camera;
    [Inject] private TutorialController _tutorialController;
    [Inject] private VoiceController _voiceController;
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private Transform _hand;
    [SerializeField] private Transform _mapDrawingCameraPos;
    [SerializeField] private MapDrawingController _mapDrawingController;

    private void OnEnable()
    {
        // The base enable logic runs first, then the button offers itself to the tutorial.
        base.OnEnable();
        RegisterTutorial();
    }

    private void OnDisable()
    {
        base.OnDisable();
        UnregisterTutorial();
    }

    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }

    public void ShowTutorial()
    {
        _hand.gameObject.SetActive(true);
        PlayTutorVoice();
    }

    private void PlayTutorVoice()
    {
        if (!_tutorialController.TutorActive) return;

        // Prompt loop. If the line plays, its end schedules a retry in 7 s. If PlayVoice refuses,
        // the retry comes in 3 s. The loop ends when TutorActive turns false or HideTutorial
        // cancels pending invokes.
        if (!_voiceController.PlayVoice("v_t_grandpaRoom", 5, () => Invoke(nameof(PlayTutorVoice), 7f)))
            Invoke(nameof(PlayTutorVoice), 3f);
    }

    public void HideTutorial()
    {
        CancelInvoke();
        _hand.gameObject.SetActive(false);
    }

    protected override void ButtonAction()
    {
        base.ButtonAction();
        _soundManager.PlaySfx("s_tapGood2");

        var camPos = _mapDrawingCameraPos.position;
        // Keeps the camera's own depth, so only X and Y move to the drawing position.
        camPos.z = _camera.position.z;
        _camera.position = camPos;

        _mapDrawingController.StartGame();
        // Leaves the tutorial so it no longer points at this button once drawing has started.
        UnregisterTutorial();
    }

    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }
}
