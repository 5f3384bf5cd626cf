/*
 * Full-screen popup that presents a newly won treasure and then flies it to a target spot. The
 * treasure id and target position are injected, and the matching prefab is created under the
 * treasure parent. Showing fades the background to half alpha and starts stars and an endlessly
 * spinning glow; hiding plays a voice line, fades the effects, then moves, shrinks and fades the
 * treasure toward the target before calling back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Zenject;

public class PopupNewTreasure : PopupScreenFullscreen {

    [Inject]
    private VoiceController _voiceController;

    [Inject]
    private DiContainer _container;

    [Inject]
    private PopupManager _popupManager;

    [SerializeField]
    private Transform _glow;

    [SerializeField]
    private tk2dSprite _glowSprite;

    [SerializeField]
    private ParticleSystem _stars;

    [SerializeField]
    private Transform _treasureParent;

    [SerializeField]
    private List<PopupNewTreasureTreasure> _treasures;

    private PopupNewTreasureTreasure _loadedTreasure;
    private Vector3 _treasurePos;

    [Inject]
    private void SetTreasure([InjectOptional] TreasureId id, [InjectOptional] Vector3 pos) {
        // Instantiated through the DI container so the copy receives its own injections, then
        // centered on the parent.
        _loadedTreasure = _container.InstantiatePrefabForComponent<PopupNewTreasureTreasure>(_treasures.Find(a => a.Treasure == id), _treasureParent);
        _loadedTreasure.transform.localPosition = Vector3.zero;
        _treasurePos = pos;
    }

    protected override System.Collections.IEnumerator OnShowCoroutine(Action callback) {
        TK2DExtensions.SetAlpha(mainBG, 0.5f, 0f);
        _stars.Play();
        // Turns 360 degrees every 5 seconds, adding to the current angle on each loop, without
        // end.
        _glow.DOLocalRotate(Vector3.forward * 360f, 5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        // The show callback is held back for two seconds.
        yield return new WaitForSeconds(2f);
        if (callback != null) {
            callback();
        }
    }

    protected override System.Collections.IEnumerator OnHideCoroutine(Action callback) {
        _voiceController.PlayVoice("v_cabinetGrandpa_newTreasure", 11);
        _stars.Stop();
        _glowSprite.SetAlpha(0f, 1f);
        mainBG.SetAlpha(0f, 1f);
        _glow.DOScale(0f, 1f);
        yield return new WaitForSeconds(1f);

        // Keeps the treasure's own depth so that only x and y move toward the target.
        _treasurePos.z = _loadedTreasure.transform.position.z;
        _loadedTreasure.transform.DOMove(_treasurePos, 1f);
        _loadedTreasure.transform.DOScale(0f, 1f);

        _loadedTreasure.Fade();

        yield return new WaitForSeconds(1f);

        if (callback != null) {
            callback();
        }
    }
}
