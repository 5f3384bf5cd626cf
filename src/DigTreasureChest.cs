/*
 * Treasure chest that slides to its waypoint when launched, then waits for a single tap to open.
 * The tap is enabled only after the 1 second move ends. The tap plays the opening sound and
 * animation and raises OnOpened half a second later.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class DigTreasureChest : MonoBehaviour {
    [Inject] private readonly SoundManager _soundManager;

    [SerializeField] private tk2dUIItem _uiItem;
    [SerializeField] private Transform _wp;
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _hand;

    public event Action OnOpened = () => { };

    private bool _isEnable;

    private void OnEnable () {
        // Subscribed here and removed in OnDisable, so re-enabling never stacks handlers.
        _uiItem.OnClick += OnClick;
    }

    public void Launch () {
        transform.DOMove(_wp.position, 1f).SetEase(Ease.Linear).OnComplete(() => {
            _animator.SetBool("IsWait", true);
            _hand.gameObject.SetActive(true);

            _isEnable = true;
        });
    }

    private void OnClick () {
        if ( !_isEnable ) {
            return;
        }

        _hand.gameObject.SetActive(false);
        // Cleared before opening, so later taps can't restart the coroutine.
        _isEnable = false;
        StartCoroutine(Opening());
    }

    private IEnumerator Opening () {
        _soundManager.PlaySfx("s_treasureDig_open");
        _animator.SetBool("IsOpen", true);

        yield return new WaitForSeconds(0.5f);

        OnOpened();
    }

    private void OnDisable () {
        _uiItem.OnClick -= OnClick;
    }
}
