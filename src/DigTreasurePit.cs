/*
 * Pit that is dug in three taps. Each accepted tap plays the dig sound, moves the animator's state
 * to 1, 2 or 3, and blocks taps for _timeWaiting seconds. The second and third taps also play
 * voice lines. After the third tap the pit raises OnPitDigged, launches the chest and disables its
 * collider.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

public class DigTreasurePit : MonoBehaviour {
    [Inject] private readonly SoundManager _soundManager;
    [Inject] private VoiceController _voiceController;

    [SerializeField] private tk2dUIItem _uiItem;
    [SerializeField] private Collider _collider;
    [SerializeField] private Animator _animator;
    [SerializeField] private float _timeWaiting;
    [SerializeField] private DigTreasureChest _digTreasureChest;

    public event Action OnPitDigged = () => { };

    private bool _isEnable = true;

    private int _state;

    private void OnEnable () {
        _uiItem.OnClick += OnClick;
    }

    private void OnClick () {
        if ( _isEnable ) {
            StartCoroutine(Digging());
        }
    }

    private IEnumerator Digging () {
        _soundManager.PlaySfx("s_treasureDig_digging");
        _animator.SetInteger("state", ++_state);

        // Taps that arrive during the wait are ignored, not queued.
        _isEnable = false;

        if ( _state == 2 ) {
            _voiceController.PlayVoice("v_treasureDig_halfDone", 11);
        }

        if ( _state == 3 ) {
            _voiceController.PlayVoice("v_treasureDig_end", 12);
        }

        yield return new WaitForSeconds(_timeWaiting);

        // Digging resumes only below stage three, and the last stage never re-enables taps.
        if ( _state < 3 ) {
            _isEnable = true;
        }
        else {
            OnPitDigged();
            _digTreasureChest.Launch();
            _collider.enabled = false;
        }
    }

    private void OnDisable () {
        _uiItem.OnClick -= OnClick;
    }
}
