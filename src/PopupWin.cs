/*
 * Win popup: Start runs a timed face-and-animation sequence and sets every element in _elements
 * drifting. The injected optional level decides what hiding does: any level other than Logo starts
 * loading, otherwise the popup hides normally and then runs the hide callback and the injected
 * close action.
 */
using Action = System.Action;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PopupWin : PopupScreenWindow
{
    [Inject] private readonly SoundManager _soundManager;
    [Inject] private readonly LevelChanger _levelChanger;
    [Inject] private readonly PopupManager _popupManager;
    
    [SerializeField] private tk2dSpriteAnimator miuAnimation;

    private Action _onCloseAction;
    private LevelId _levelToReturn;
    private bool _loadLevelAfterClosePopup;

    [SerializeField] private List<tk2dSprite> faces = new List<tk2dSprite>();
    [SerializeField] private List<Transform> _elements = new List<Transform>();

    [Inject]
    private void SetCloseAction([InjectOptional] Action onCloseAction)
    {
        _onCloseAction = onCloseAction;
    }

    [Inject]
    private void SetLevelToLoad([InjectOptional] LevelId levelToReturn)
    {
        _levelToReturn = levelToReturn;

        // LevelId.Logo marks that no level is loaded; any other injected value makes OnHide load
        // it.
        _loadLevelAfterClosePopup = _levelToReturn != LevelId.Logo;
    }

    void Start()
    {
        StartCoroutine(ShowMiuMiu());
        _elements.ForEach(a =>
        {
            ElementsMove(a);
        });
    }

    private IEnumerator ShowMiuMiu()
    {
        // Timeline from Start: faces fade out at 0.75 s, the sound plays at 0.95 s, the animation
        // at 1.15 s, and at 3.75 s the music tag's volume changes, the animation resets and the
        // faces fade back in.
        yield return new WaitForSeconds(0.75f);
        faces.ForEach(a =>
        {
            a.SetAlpha(0, 0.2f);
        });
        
        yield return new WaitForSeconds(0.2f);
        _soundManager.PlaySfx("miumiumiu");
        
        yield return new WaitForSeconds(0.2f);
        miuAnimation.Play("miumiumiu");
        
        yield return new WaitForSeconds(2.6f);
        _soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 1f, 2f);
        miuAnimation.StopAndResetFrame();
        
        faces.ForEach(a =>
        {
            a.SetAlpha(1, 0.2f);
        });
    }

    void ElementsMove(Transform element)
    {
        // Picks a random point within 0.15 of the local origin; SetSpeedBased makes 0.15 a speed,
        // so each hop lasts distance / 0.15 s, and OnComplete starts the next hop.
        var newPos = Random.insideUnitCircle * 0.15f;
        element.DOLocalMove(newPos, 0.15f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => 
        {
            ElementsMove(element);
        });
    }
    
    protected override void OnShow(Action callback)
    {
        base.OnShow(callback);
    }

    protected override void OnHide(Action callback)
    {
        if (_loadLevelAfterClosePopup)
        {
            _levelChanger.StartLoadLevel(_levelToReturn);
        }
        else
        {
            base.OnHide(() =>
            {
                callback?.Invoke();
                _onCloseAction?.Invoke();
            });
        }
    }
}
