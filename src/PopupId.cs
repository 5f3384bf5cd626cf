/// <summary>
/// Identifies popups; PopupWin is 0, Push is 150, and each later member counts up from there, so
/// Rate is 151 and PlayWithoutAds is 160.
/// </summary>
public enum PopupId
{
    PopupWin, 
    Push = 150,
    Rate,
    FullVersion,
    Language,
    Settings,
    Exit,
    Push1,
    AppodealAskForConsent,
    Rate1,
    PopupNewTreasure,
    Sale,
    PlayWithoutAds
}
