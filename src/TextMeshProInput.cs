using TMPro;
using UnityEngine;

/// <summary>
/// A typed field shown in a TextMeshPro label.
/// </summary>
public class TextMeshProInput : AbstactTextInputListener
{
    [SerializeField] private TMP_Text _label;

    protected override string GetText() => _label.text;

    protected override void SetText(string text) => _label.text = text;
}
