using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every popup. PopupManager calls Show and Hide; by default both run the coroutine
/// versions, which a subclass overrides for its animation.
/// </summary>
public abstract class PopupScreen : MonoBehaviour
{
    public PopupId PopupId { get; set; }

    public void Show(Action callback)
    {
        OnShow(callback);
    }

    public void Hide(Action callback)
    {
        OnHide(callback);
    }

    protected virtual void OnShow(Action callback)
    {
        StartCoroutine(OnShowCoroutine(callback));
    }

    protected virtual void OnHide(Action callback)
    {
        StartCoroutine(OnHideCoroutine(callback));
    }

    protected virtual IEnumerator OnShowCoroutine(Action callback)
    {
        callback?.Invoke();
        yield break;
    }

    protected virtual IEnumerator OnHideCoroutine(Action callback)
    {
        callback?.Invoke();
        yield break;
    }
}
