/*
 * Loops a three-sprite fountain animation with a sound while the object is enabled. Enabling hides
 * every sprite and starts a coroutine that fades sprites 0, 1 and 2 in and then out in staggered
 * steps. The coroutine then schedules itself by name through Invoke five seconds later. Disabling
 * stops the coroutine and cancels the pending restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class MainMinigameWhaleFontain : MonoBehaviour
{
    [Inject]
    private SoundManager _soundManager;

    [SerializeField]
    private List<tk2dBaseSprite> _sprites;
    private DG.Tweening.Sequence _tween;

    private void OnEnable()
    {
        _sprites.ForEach(a => a.SetAlpha(0));
        PlayAnimation();
    }

    private void PlayAnimation()
    {
        StartCoroutine(PlayAnimationCorountin());
    }

    /// <summary>
    /// Needs at least three sprites in the list; one pass spends 1.1 seconds in waits before the
    /// five-second pause.
    /// </summary>
    private IEnumerator PlayAnimationCorountin()
    {
        _sprites[0].SetAlpha(1, 0.3f);
        yield return new WaitForSeconds(0.1f);
        _soundManager.PlaySfx("s_whaleFontain");
        _sprites[1].SetAlpha(1, 0.3f);
        yield return new WaitForSeconds(0.1f);
        _sprites[2].SetAlpha(1, 0.3f);
        yield return new WaitForSeconds(0.2f);
        _sprites[0].SetAlpha(0, 0.3f);
        yield return new WaitForSeconds(0.2f);
        _sprites[1].SetAlpha(0, 0.3f);
        yield return new WaitForSeconds(0.2f);
        _sprites[2].SetAlpha(0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        Invoke("PlayAnimation", 5);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        CancelInvoke();
    }
}
