/// <summary>
/// Lists popup presentation styles: window, fullscreen, or window without a background.
/// </summary>
public enum PopupType
{
    window,
    fullscreen,
    windowWithoutBG,
}
