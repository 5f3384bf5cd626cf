/*
 * Loops a wave sprite endlessly: after 1.9 to 2.9 s it fades out over 0.5 s, then after 0.1 to 0.9
 * s it fades back in, and that completion starts the cycle again.
 */
using DG.Tweening;
using UnityEngine;

public class WaveSpriteController : MonoBehaviour
{
    [SerializeField]
    private InOpenSeaMinigameController _inOpenSeaMinigameController;

    [SerializeField]
    private tk2dSprite _waveSprite;

    private void Start()
    {
        WaveFade();
    }

    private void WaveFade()
    {
        _waveSprite.SetAlpha(0f, 0.5f).SetDelay(Random.Range(1.9f, 2.9f)).OnComplete(() =>
        {
            _waveSprite.SetAlpha(1f, 0.5f).SetDelay(Random.Range(0.1f, 0.9f)).OnComplete(WaveFade);
        });
    }
}
