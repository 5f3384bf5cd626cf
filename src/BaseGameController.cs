/*
 * Base lifecycle for a minigame. Unity's Start runs InitGame and then StartGame, and WinGame ends
 * the game later. Each step raises its event before moving State to Inited, InProgress or
 * Finished, so handlers still see the previous state. Subclasses override these steps and
 * GetProgress, and UpdateProgressbar animates the optional bar toward that value.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class BaseGameController : MonoBehaviour {
    [Inject] protected SoundManager soundManager;

    /// <summary>
    /// Each event starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public event Action OnInit = () => { };
    public event Action OnStart = () => { };
    public event Action OnWin = () => { };

    private GameControllerState _state;

    public GameControllerState State {
        get => _state;
        protected set => _state = value;
    }

    [SerializeField] protected FractionProgressBar _progressbar;

    private Tween _progressbarTween;

    protected virtual void Start () {
        InitGame();
        StartGame();
    }

    public virtual void InitGame () {
        OnInit();
        _state = GameControllerState.Inited;
    }

    public virtual void StartGame () {
        OnStart();
        _state = GameControllerState.InProgress;
    }

    public virtual void WinGame () {
        OnWin();
        _state = GameControllerState.Finished;

        // Subclasses override EndGameDelayed to act 2 seconds after the win.
        Invoke("EndGameDelayed", 2f);
    }

    protected void UpdateProgressbar () {
        if ( _progressbar == null ) {
            return;
        }

        _progressbarTween.Kill(false);

        float targetValue = GetProgress();

        // SetSpeedBased turns the 1f into a speed of one unit per second, so moving from 0.25 to
        // 0.75 takes half a second.
        _progressbarTween = DOTween.To(x => { _progressbar.Value = x; }, _progressbar.Value, targetValue, 1f).SetSpeedBased();
    }

    protected virtual float GetProgress () {
        return 0f;
    }

    protected virtual void EndGameDelayed () {
    }
}
