/*
 * Runs the whale-cleaning minigame. Segments report cleaned area to WhaleCleaningWhaleSet, whose
 * OnUpdate calls UpdateProgressbar and whose OnFilled calls WinGame. GetProgress adds a tap sound
 * at quarter steps and a voice line once past half. Winning cheers the active character, lowers
 * the music, disables brushing, and calls the base WinGame only from the closing voice's callback.
 */
using UnityEngine;
using Zenject;
using System.Collections.Generic;

public class WhaleCleaningController : BaseMinigameController, ITutorialItem
{
    [Inject] private TutorialController _tutorialController;
    [Inject] private VoiceController _voiceController;
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private Transform _tutorHand;
    [SerializeField] private WhaleCleaningWhaleSet _whaleCleaningWhaleSet;
    [SerializeField] private WhaleCleaningWhaleInput _whaleInput;
    [SerializeField] private GameObject _whaleMood;
    [SerializeField] private List<Animator> _characters;

    /// <summary>
    /// Next progress threshold for the tap sound. It starts at 0.24 and rises by 0.25 after each
    /// play, giving 0.24, 0.49, 0.74 and 0.99, with at most one sound per call.
    /// </summary>
    private float SfxFactor = 0.24f;
    private bool _halfDone;

    /// <summary>
    /// Initializes and starts on its own in Start, with no outside trigger.
    /// </summary>
    protected override void Start()
    {
        InitGame();
        StartGame();
    }
    public override void InitGame()
    {
        base.InitGame();
        _whaleCleaningWhaleSet.OnUpdate += OnWhaleUpdate;
        _whaleCleaningWhaleSet.OnFilled += WinGame;
    }
    public override void StartGame()
    {
        base.StartGame();
        RegisterTutorial();
        _voiceController.PlayVoice("v_whaleCleaning_start", 10);

        if (_progressbar != null)
            _progressbar.gameObject.SetActive(true);
    }
    protected override float GetProgress()
    {
        var procent = _whaleCleaningWhaleSet.GetProgress();

        if (procent > SfxFactor)
        {
            _soundManager.PlaySfx("s_tapGood1", string.Empty);
            SfxFactor += 0.25f;
        }

        if (!_halfDone && procent > 0.5f)
        {
            _halfDone = true;
            _voiceController.PlayVoice("v_whaleCleaning_halfDone", 11);
        }

        return procent;
    }
    public override void WinGame()
    {
        // Only the first character active in the hierarchy gets the Happy trigger; if none is
        // active, nothing animates.
        var animator = _characters.Find(a => a.gameObject.activeInHierarchy);
        if (animator != null)
            animator.SetTrigger("Happy");
        
        UnregisterTutorial();
        _soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
        _voiceController.PlayVoice("v_whaleCleaning_end", 60, () =>
        {
            // The base win handling is deferred to the end of the closing voice.
            base.WinGame();
        });
        _whaleMood.SetActive(false);
        // Setting this false releases the brush and tweens it back to where it started.
        _whaleInput.IsEnabled = false;
    }

    private void OnWhaleUpdate()
    {
        UpdateProgressbar();
    }
    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }
    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }

    #region Tutorial

    public void ShowTutorial()
    {
        PlayTutorVoice();
        _tutorHand.gameObject.SetActive(true);
    }
    private void PlayTutorVoice()
    {
        if (!_tutorialController.TutorActive)
            return;

        // If the voice does not start, retry in 3 s; once it plays, repeat 7 s after its callback,
        // until HideTutorial cancels or the tutor is off. A voice that ends after HideTutorial
        // schedules nothing.
        if (!_voiceController.PlayVoice("v_t_whaleCleaning", 5, () => { if (_tutorHand.gameObject.activeSelf) Invoke("PlayTutorVoice", 7f); }))
            Invoke("PlayTutorVoice", 3f);
    }

    public void HideTutorial()
    {
        _tutorHand.gameObject.SetActive(false);
        CancelInvoke();
    }
    #endregion
}
