using System;
using UnityEngine;

/// <summary>
/// A field the player types into: a tap opens the device keyboard, and what is typed becomes Text.
/// </summary>
public abstract class AbstactTextInputListener : AbstractButton
{
    private TouchScreenKeyboard _keyboard;

    public event Action<string> OnTextChanged;

    public string Text
    {
        get => GetText();
        set
        {
            SetText(value);
            OnTextChanged?.Invoke(value);
        }
    }

    protected abstract string GetText();

    protected abstract void SetText(string text);

    protected override void ButtonAction()
    {
        _keyboard = TouchScreenKeyboard.Open(Text);
    }

    private void Update()
    {
        if (_keyboard == null)
            return;
        if (_keyboard.text != Text)
            Text = _keyboard.text;
        if (_keyboard.status != TouchScreenKeyboard.Status.Visible)
            _keyboard = null;
    }
}
