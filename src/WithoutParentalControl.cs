/*
 * Parental control that never gates anything: each transition runs at once, the parentalControl
 * callback is ignored and the question is empty.
 */
using System;
using UnityEngine;
using Zenject;

public class WithoutParentalControl : IParentalControl
{
    public WithoutParentalControl() { }

    public string Question => string.Empty;

    public event Action<bool> OnParentalControlResult;

    public void ControlTransition(Action transition, Action parentalControl)
    {
        transition?.Invoke();
    }
}
