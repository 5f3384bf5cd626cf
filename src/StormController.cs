/*
 * Shows and hides the storm wave from the controller's StormBegin flag. On a storm-wave begin with
 * the flag set and the wave inactive, the wave is flattened, activated, then grown to full height
 * while fading in. On each StormComplete with the flag cleared, it fades out, shrinks after 2 s
 * and is deactivated.
 */
using UnityEngine;
using DG.Tweening;

public class StormController : MonoBehaviour
{
    [SerializeField]
    private InOpenSeaMinigameController _inOpenSeaMinigameController;

    [SerializeField]
    private ShipCharacter _shipCharacter;

    [SerializeField]
    private Transform _stormWave;

    private void OnEnable()
    {
        _inOpenSeaMinigameController.OnStormWavesStageBegin += StormBegin;
        _shipCharacter.StormComplete += StormComplete;
    }

    private void OnDisable()
    {
        _inOpenSeaMinigameController.OnStormWavesStageBegin -= StormBegin;
        _shipCharacter.StormComplete -= StormComplete;
    }

    private void StormBegin()
    {
        // The activeSelf check keeps a wave that is already shown from restarting on later waves
        // of the stage.
        if (_inOpenSeaMinigameController.StormBegin && !_stormWave.gameObject.activeSelf)
        {
            _stormWave.DOKill();
            // The flattening tween finishes before activation, so the wave appears flat and grows
            // from there.
            _stormWave.DOScaleY(0.0001f, 0.0001f).OnComplete(() =>
            {
                _stormWave.gameObject.SetActive(true);
                _stormWave.DOScaleY(1f, 1f);
                _stormWave.GetComponentInChildren<tk2dSprite>().SetAlpha(1f, 1f);
            });
        }
    }

    private void StormComplete()
    {
        if (!_inOpenSeaMinigameController.StormBegin)
        {
            _stormWave.GetComponentInChildren<tk2dSprite>().SetAlpha(0f, 1f);
            _stormWave.DOScaleY(0.0001f, 1f).SetDelay(2f).OnComplete(() =>
            {
                _stormWave.gameObject.SetActive(false);
            });
        }
    }
}
