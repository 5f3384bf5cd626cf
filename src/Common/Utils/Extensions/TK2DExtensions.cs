/*
 * Sets the alpha of a tk2d sprite or a TextMeshPro text. Each type can be set at once, or tweened
 * with DOTween from its current alpha, with every tween step going through the immediate setter.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Alpha of tk2d sprites and TextMeshPro texts, at once or as a tween.
/// </summary>
public static class TK2DExtensions
{
    public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
    {
        // color is a struct, so it is changed as a copy and then assigned back.
        var color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }

    public static Tweener SetAlpha(this tk2dBaseSprite sprite, float endAlpha, float duration, Action onComplete = null)
    {
        // The start value is the alpha read now, so a tween made while another is running starts
        // from the partly faded value.
        var tween = DOTween.To(a => sprite.SetAlpha(a), sprite.color.a, endAlpha, duration);
        if (onComplete != null)
            tween.OnComplete(() => onComplete());
        return tween;
    }

    public static void SetAlpha(this TextMeshPro text, float alpha)
    {
        var color = text.color;
        color.a = alpha;
        text.color = color;
    }

    public static Tweener SetAlpha(this TextMeshPro text, float endAlpha, float duration)
    {
        // Unlike the sprite overload, this one has no completion callback, so callers chain
        // OnComplete on the returned Tweener.
        return DOTween.To(a => text.SetAlpha(a), text.color.a, endAlpha, duration);
    }
}
