/*
 * Runs the island-finding minigame: the player drags a spyglass and wins once it has stayed over
 * the treasure island for a set time. Each frame, Update moves the spyglass toward the pointer
 * while dragging, advances the timers and checks for a win, while the trigger callbacks mark when
 * the spyglass is over the island. On a win it hides the view frame, logs the time taken and
 * lowers the music, and after the base delay it opens the win popup.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;
using UnityEngine.UI;
using Zenject;

using Analytics;

public class FindIslandMinigameController : BaseGameController, ITutorialItem
{
	[Inject]
    protected LevelChanger _levelChanger;

	[Inject]
    protected PopupManager _popupManager;

    [Inject]
    private TutorialController _tutorialController;

    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private readonly SoundManager _soundManager;

    [Inject(Id = "MainCamera")]
    private tk2dCamera _camera;

    [Inject]
    private readonly IAnalyticsService _analyticsService;

    [Inject]
    private readonly AppTimeCounterService _appTimeCounter;

    [SerializeField]
    private tk2dUICamera _uiRaycaster;

    [SerializeField]
    private TreasureIslandController _treasureIslandController;

    [SerializeField]
    private Transform _tutorHand;

    [SerializeField]
    private LevelId _miniGameId;

    [SerializeField]
    private Vector3 _spyglassOffset;

    [SerializeField]
    private float _targetWatchTime;

    [SerializeField]
    private GameObject _frame;

    [SerializeField]
    private GameObject _renderCircle;

	private Vector3 _cursorPosition;

    private Vector3 _originalMousePosition;

    private Vector3 _originalSpyglassPosition;

    private float _timer;

    private float _tutorialHandTimer;

    private bool _triggerEnter;

    private bool _mouseDrag;

    private bool _gameWinned;

    private float _analyticsTime;

    private void Update()
    {
        MouseDrag();

        // _tutorialHandTimer counts from scene start, so after 40 seconds the hint hand is shown
        // again whenever it is off and the game is not finished.
        if (!_tutorHand.gameObject.activeInHierarchy && _tutorialHandTimer > 40 && State != GameControllerState.Finished)
        {
            _tutorHand.gameObject.SetActive(true);
        }

        TimeCounter();

        // _gameWinned makes this block run once, even though the timer keeps growing.
        if (_timer >= _targetWatchTime && !_gameWinned)
        {
            _soundManager.PlaySfx("s_tapGood1");
            _gameWinned = true;

            _frame.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _frame.SetActive(false);
            });

            _renderCircle.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _renderCircle.SetActive(false);
            });
            WinGame();
        }
    }

    protected override void Start()
    {
        base.Start();
        _analyticsTime = _appTimeCounter.TotalSessionTimer;
        RegisterTutorial();
        _voiceController.PlayVoice("v_isleFinding_start", 10);
        // Init picks the treasure place, so it has to run before TreasurePlace is read on the next
        // line.
        _treasureIslandController.Init();
        _tutorHand.position = _treasureIslandController.TreasurePlace.position;
        _originalSpyglassPosition = transform.position;
        _originalMousePosition = transform.position;
    }

    protected override void EndGameDelayed()
    {
        base.EndGameDelayed();

		_popupManager.ShowPopup(PopupId.PopupWin, null, LevelId.GoToTreasure);
    }
    
    private void MouseUp()
    {
        _mouseDrag = false;
        _soundManager.StopSound(SoundKeyType.key, "s_findIsle", 0.2f);

        // Killing the tweens on this transform stops the pending follow moves, so the spyglass
        // halts where it was released.
        if (gameObject.activeSelf) DOTween.Kill(transform);
    }

    private void MouseDown()
    {
        _mouseDrag = true;
        _soundManager.PlaySfx("s_findIsle", string.Empty, null, true);
    }

    private void MouseDrag()
    {
        if (_mouseDrag && gameObject.activeSelf)
        {
            // UI raycasting stays off for the whole drag and comes back on once the drag ends.
            _uiRaycaster.enabled = false;
            _cursorPosition = _camera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) + _spyglassOffset;
            // Keeping the starting depth stops the spyglass from moving toward or away from the
            // camera.
            _cursorPosition.z = _originalMousePosition.z;
            // A new one-second move starts every frame from the current position, so the spyglass
            // trails the pointer.
            transform.DOMove(_cursorPosition, 1f);
        }

        else
        {
            _uiRaycaster.enabled = true;
        }
    }

    private void OnTriggerEnter(Collider _collider)
    {
        if (_collider.gameObject.tag == ("TreasureIsland"))
        {
            _triggerEnter = true;
        }
    }

    private void OnTriggerExit(Collider _collider)
    {
        if (_collider.gameObject.tag == ("TreasureIsland"))
        {
            _triggerEnter = false; 
            // Leaving the island resets the timer, so the watch time must be unbroken. With a
            // target of 3, two seconds over the island, a step off and a return start the count
            // again from zero.
            _timer = 0;
        }
    }

    public override void WinGame()
    {
        // Analytics

        _analyticsTime = _appTimeCounter.TotalSessionTimer - _analyticsTime;

        _analyticsService.LogEvent("GAME", new List<string>
        {
            "time_to_finish_island_search",
            Mathf.Round(_analyticsTime).ToString()
        });

        _tutorHand.gameObject.SetActive(false);
        _voiceController.StopVoice();

        _soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
        _soundManager.PlaySfx("s_popupWin_show");
        UnregisterTutorial();
        // Turned back on here in case the game is won in the middle of a drag.
        _uiRaycaster.enabled = true;
        base.WinGame();
    }

    private void TimeCounter()
    {
        _tutorialHandTimer += Time.deltaTime;

        if (_triggerEnter)
        {
            _timer += Time.deltaTime;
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
        if (!_tutorialController.TutorActive) { return; }

        if (!_voiceController.PlayVoice("v_t_isleFinding", 5, () => { Invoke("ShowTutorial", 10); }))
        {
            Invoke("ShowTutorial", 3);
        }
    }

    public void HideTutorial()
    {
        CancelInvoke();
    }
}
