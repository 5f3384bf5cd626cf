// Stand-in for the native Android dialog (MNPopup): it prints its title, message and buttons; the host's `press LABEL` answers it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MNPopup
{
    private readonly string _title;
    private readonly string _message;
    private readonly List<(string label, Action action)> _actions = new List<(string, Action)>();
    private Action _onDismiss;

    public MNPopup(string title, string message)
    {
        _title = title;
        _message = message;
    }

    public void AddAction(string label, Action action)
    {
        _actions.Add((label, action));
    }

    public void AddDismissListener(Action onDismiss)
    {
        _onDismiss = onDismiss;
    }

    /// <summary>
    /// Waits for a press of one of its labels; "Back" (the device's back key) dismisses it.
    /// </summary>
    public void Show()
    {
        Console.WriteLine($"[MNPopup] {_title}: {_message} " + string.Join(" ", _actions.Select(a => $"[{a.label}]")));
        Engine.LabelHandlers.Add(Press);
    }

    private bool Press(string label)
    {
        var pressed = _actions.FirstOrDefault(a => GUI.Normalize(a.label) == GUI.Normalize(label));
        if (pressed.label == null && GUI.Normalize(label) != "Back")
            return false;

        Engine.LabelHandlers.Remove(Press);
        Console.WriteLine($"[MNPopup] {_title}: {(pressed.label ?? "dismissed")}");
        if (pressed.label != null)
            pressed.action?.Invoke();
        else
            _onDismiss?.Invoke();
        return true;
    }
}
