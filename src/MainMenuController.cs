/*
 * Main menu behaviour: plays a greeting voice chosen by the game cycle, registers itself as a
 * tutorial item and starts a bottom banner.
 */
using Advertisment.Additional;
using UnityEngine;
using Zenject;

public class MainMenuController : MonoBehaviour, ITutorialItem
{
    [Inject] private CheatsController _cheatsController;
    [Inject] private AdvertismentBannerController _adBannerController;
    [Inject] private GameCycleController _cycleController;
    [Inject] private VoiceController _voiceController;
    [Inject] private TutorialController _tutorialController;

    [SerializeField] private bool _cheatEnabled;

    private void Awake()
    {
        // Copied in Awake, which Unity runs before Start, so the shared CheatsController gets the
        // inspector flag early.
        _cheatsController.CheatEnabled = _cheatEnabled;
    }

    private void Start()
    {
        // Cycle 0 gets the first greeting; every later cycle gets the second.
        if (_cycleController.CycleNumber == 0)
        {
            _voiceController.PlayVoice("v_mainMenu_start1", 11);
        }
        else
        {
            _voiceController.PlayVoice("v_mainMenu_start2", 11);
        }

        _tutorialController.RegisterTutorial(this);
        
        _adBannerController.Init(Advertisment.AdType.Banner_bottom);
    }
    
    public void ShowTutorial()
    {
        PlayTutorVoice();
    }

    private void PlayTutorVoice()
    {
        if (!_tutorialController.TutorActive)
        {
            return;
        }
        
        // While the tutor is active the hint repeats 7 s after its voice ends, or after 3 s if
        // PlayVoice returns false; HideTutorial's CancelInvoke drops the pending repeat.
        if (!_voiceController.PlayVoice("v_t_mainMenu_start", 5, () =>
        {
            Invoke(nameof(PlayTutorVoice), 7);
        }))
        {
            Invoke(nameof(PlayTutorVoice), 3);
        }
    }

    public void HideTutorial()
    {
        CancelInvoke();
    }
}
