using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A popup over the whole screen: its background mainBG fades in to show and out to hide.
/// </summary>
public class PopupScreenFullscreen : PopupScreen
{
    [SerializeField] protected tk2dSprite mainBG;
    [SerializeField] protected float _fadeTime = 0.3f;

    protected override IEnumerator OnShowCoroutine(Action callback)
    {
        mainBG.SetAlpha(0f);
        mainBG.SetAlpha(1f, _fadeTime);
        yield return new WaitForSeconds(_fadeTime);
        callback?.Invoke();
    }

    protected override IEnumerator OnHideCoroutine(Action callback)
    {
        mainBG.SetAlpha(0f, _fadeTime);
        yield return new WaitForSeconds(_fadeTime);
        callback?.Invoke();
    }
}
