/*
 * Runs the whale-photo minigame by counting photos toward a target. WhaleController raises
 * OnFrameExist once the whale has stayed in the frame long enough. Each such event plays a praise
 * line and a white flash and advances the count and progress bar. It then either wins or raises
 * OnNotYetWin, which FrameController and WhaleController use to hide the frame and move the whale.
 * The whale's hide event registers the tutorial and each photo unregisters it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class PhotoWithWhaleMinigameController : BaseMinigameController, ITutorialItem
{
    public event System.Action OnWinGame;
    public event System.Action OnNotYetWin;

    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [SerializeField]
    private Transform _tutorialHand;
    [SerializeField]
    private WhaleController _whaleController;
    [SerializeField]
    private tk2dSprite _photoFlashSprite;
    [SerializeField]
    private int _currentPhotosCount;
    [SerializeField]
    private int _targetPhotosCount;
    [SerializeField]
    private float _progressbarChangeValueTime;

    [Header("Sounds")]
    [SerializeField]
    private List<string> _goodSound;
    private string _lastGoodSound;

    protected override void Start()
    {
        base.Start();
        // Shows the starting count against the target, for example 0 of 5.
        _progressbar.SetProgressBarFraction(_currentPhotosCount, _targetPhotosCount);
    }

    public override void StartGame()
    {
        base.StartGame();
        _voiceController.PlayVoice("v_whalePhoto_start", 10);
    }

    private void OnEnable()
    {
        _whaleController.OnFrameExist += ProgressFill;
        _whaleController.OnWhaleHides += RegisterTutorial;
    }

    private void OnDisable()
    {
        _whaleController.OnWhaleHides -= RegisterTutorial;
        _whaleController.OnFrameExist -= ProgressFill;
    }

    public override void WinGame()
    {
        UnregisterTutorial();
        _voiceController.PlayVoice("v_whalePhoto_done3", 60, () => { base.WinGame(); });
        // Raised right away so the frame and whale react before the voice line ends; it is invoked
        // without a null check, so a subscriber must be attached.
        OnWinGame();
    }

    private void ProgressFill()
    {
        UnregisterTutorial();
        GoodTapVoice();
        PhotoFlashUp();
        _currentPhotosCount++;
        UpdateProgressbar();
        _progressbar.SetProgressBarFraction(_currentPhotosCount, _targetPhotosCount);
        // With a target of 5, the fifth photo wins and photos one to four raise OnNotYetWin.
        if (_currentPhotosCount >= _targetPhotosCount)
        {
            WinGame();
        }
        else
        {
            OnNotYetWin();
        }
    }

    protected override float GetProgress()
    {
        // Converted to float so the ratio avoids integer division: 2 of 5 gives 0.4 rather than 0.
        return System.Convert.ToSingle(_currentPhotosCount) / System.Convert.ToSingle(_targetPhotosCount);
    }

    private void PhotoFlashUp()
    {
        // A near-instant fade to full opacity followed by a half-second fade out makes a camera
        // flash.
        _photoFlashSprite.SetAlpha(1, 0.01f).OnComplete(PhotoFlashDown);
    }

    private void PhotoFlashDown()
    {
        _photoFlashSprite.SetAlpha(0, 0.5f);
    }

    public void GoodTapVoice()
    {
        if (!_goodSound.IsNullOrEmpty())
        {
            if (_goodSound.Count == 1)
            {
                _lastGoodSound = _goodSound[0];
            }
            else
            {
                // Picks at random among the lines other than the last one, so with at least two
                // distinct entries the same praise never plays twice in a row.
                _lastGoodSound = _goodSound.FindAll(a => a != _lastGoodSound).GetRandomItem();
            }
            _voiceController.PlayVoice(_lastGoodSound, 12);
        }
    }

    private void RegisterTutorial()
    {
        _tutorialController.RegisterTutorial(this);
    }

    private void UnregisterTutorial()
    {
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial()
    {
        if (!_tutorialController.TutorActive)
        {
            return;
        }
        // Loops while the tutorial is active: it retries ten seconds after the voice callback, or
        // three seconds later if PlayVoice returns false, and shows the hand on every pass.
        if (!_voiceController.PlayVoice("v_t_whalePhoto", 5, () => Invoke("ShowTutorial", 10)))
        {
            Invoke("ShowTutorial", 3);
        }
        _tutorialHand.gameObject.SetActive(true);
    }
    public void HideTutorial()
    {
        _tutorialHand.gameObject.SetActive(false);
        // Cancels every pending Invoke on this component, which ends the ShowTutorial loop.
        CancelInvoke();
    }
}
