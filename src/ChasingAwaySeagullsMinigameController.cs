/*
 * Runs the seagull minigame. After a cooking animation a burger appears on the table and one to
 * three angry seagulls are sent at it, while peaceful seagulls cross in the background. When
 * seagulls grab a burger, the spawner calls PrepeareNewBurgerWithDelay and cooking repeats.
 * BurgerAddedToBasket counts saved burgers until the target count wins the game. Tap counters are
 * only read when the game is won, to send them to analytics.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

public class ChasingAwaySeagullsMinigameController : BaseMinigameController, ITutorialItem {
    [Inject] private readonly VoiceController _voiceController;
    [Inject] private readonly TutorialController _tutorialController;
    [Inject] private readonly Analytics.IAnalyticsService _analyticsService;

    [SerializeField] private BurgerSpawner _burgerSpawner;
    [SerializeField] private SeagullSpawner _seagullSpawner;
    [SerializeField] private List<FoodChunkController> _foodChunks;
    [SerializeField] private Animator _motherAnimator;
    [SerializeField] private Transform _food;
    [SerializeField] private Transform _foodSpawnPoint;

    public SeagullSpawner SeagullSpawner => _seagullSpawner;

    [SerializeField] private int _currentFoodCount;
    [SerializeField] private int _targetFoodCount = 0;

    private BurgerController _burgerOnTable;

    private const float BURGER_COOK_DELAY = 2f;

    private int _timesTapBurger;
    private int _timesTapSeagulls;
    private int _timesTapMiss;

    private bool _tutorialPhraseCanSpoke = false;

    public override void InitGame () {
        base.InitGame();

        _progressbar.SetProgressBarFraction(_currentFoodCount, _targetFoodCount);

        _burgerSpawner.Init();
        _seagullSpawner.Init();
    }

    public override void StartGame () {
        base.StartGame();

        // The spawner needs this controller before any seagull spawns, because hunters and burger
        // callbacks reach the game through it.
        _seagullSpawner.GameController = this;

        _seagullSpawner.StartBGSeagulSpawner();

        // Schedules the first CookBurger 2 seconds after the start.
        PrepeareNewBurgerWithDelay();

        _voiceController.PlayVoice("v_cookingBurger_start", 10);

        _tutorialController.RegisterTutorial(this);
    }

    public void SetMotherFright () {
        _motherAnimator.SetBool("Fright", true);
    }

    public void SetMotherNotFright () {
        _motherAnimator.SetBool("Fright", false);
    }

    /// <summary>
    /// The spawner also calls this after seagulls grab a burger, which restarts the cook cycle. The
    /// mother is calmed at once, while cooking waits BURGER_COOK_DELAY seconds.
    /// </summary>
    public void PrepeareNewBurgerWithDelay () {
        Invoke("CookBurger", BURGER_COOK_DELAY);

        SetMotherNotFright();
    }

    public override void WinGame () {
        _analyticsService.LogEvent("GAME", new List<string> {
            "chayka_game",
            "tap_chayka",
            _timesTapSeagulls.ToString(),
        });
        _analyticsService.LogEvent("GAME", new List<string> {
            "chayka_game",
            "tap_burger",
            _timesTapBurger.ToString(),
        });
        _analyticsService.LogEvent("GAME", new List<string> {
            "chayka_game",
            "Tap_miss",
            _timesTapMiss.ToString(),
        });

        CancelInvoke("CookBurger");

        // A pending cook is cancelled and State is set to Finished before the end voice plays, so
        // a CookBurger scheduled meanwhile returns early. base.WinGame, and with it OnWin, runs
        // only from the voice callback.
        State = GameControllerState.Finished;
        _voiceController.PlayVoice("v_cookingBurger_end", 60, () => {
            base.WinGame();
        });
    }

    public void BurgerGrabBySeagull (bool withPhrase) {
        // The hint voice plays only while the tutorial is shown and the caller asks for it.
        if ( withPhrase && _tutorialPhraseCanSpoke ) {
            _voiceController.PlayVoice("v_t_cookingBurger", 9);
        }
    }

    public void BurgerAddedToBasket () {
        _currentFoodCount++;

        ProgressFill();

        // Using >= means the game is still won if the count passes the target.
        if ( _currentFoodCount >= _targetFoodCount ) {
            WinGame();
        }
    }

    protected void ProgressFill () {
        UpdateProgressbar();

        _progressbar.SetProgressBarFraction(_currentFoodCount, _targetFoodCount);
    }

    /// <summary>
    /// Fraction of burgers saved, so 3 of 5 gives 0.6, the value UpdateProgressbar tweens to.
    /// </summary>
    protected override float GetProgress () =>
        Convert.ToSingle(_currentFoodCount) / Convert.ToSingle(_targetFoodCount);

    private void CookBurger () {
        // PrepeareNewBurgerWithDelay can still schedule this call after the game ends, so the
        // state is checked first.
        if ( State != GameControllerState.InProgress ) {
            return;
        }

        _foodChunks.ForEach(obj => obj.MoveToCook());

        _motherAnimator.SetTrigger("OnCook");

        // The 0.01 s move with a 2 s delay works as a timer: it snaps the food to the spawn point
        // 2 seconds after the chunks start moving, then sets up the burger.
        _food.DOMove(_foodSpawnPoint.position, 0.01f).SetDelay(2f).OnComplete(() => {
            _burgerOnTable = _burgerSpawner.SetupNewBurgerToTable();

            _seagullSpawner.BurgerController = _burgerOnTable;

            // With int arguments Random.Range excludes the upper bound, so this gives 1 to 3
            // hunters.
            int angrySeagulls = Random.Range(1, 4);

            // Background seagulls pause while hunters are out. The spawner restarts them when the
            // burger is grabbed or the last hunter leaves.
            _seagullSpawner.StopBGSeagulSpawner();

            for ( int i = 0; i < angrySeagulls; i++ ) {
                // Hunters are staggered: with three hunters and no first intro the chase delays
                // are 0, 2.3 and 4.6 seconds. During the first intro the gap is 3 seconds.
                _seagullSpawner.SpawnAngrySeagulls(i * (_tutorialController.FirstIntro ? 3f : 2.3f));
            }

            _foodChunks.ForEach(obj => obj.MoveToStart());
        });
    }

    /// <summary>
    /// These counters are only read in WinGame for analytics.
    /// </summary>
    public void TapBurger () => _timesTapBurger++;

    public void TapSeagull () => _timesTapSeagulls++;

    public void TapMiss () => _timesTapMiss++;

    void OnDisable () {
        // Pairs with the RegisterTutorial call in StartGame.
        _tutorialController.UnregisterTutorial(this);
    }

    public void ShowTutorial () {
        _tutorialPhraseCanSpoke = true;
    }

    public void HideTutorial () {
        _tutorialPhraseCanSpoke = false;
    }
}
