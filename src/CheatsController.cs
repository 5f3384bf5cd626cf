/// <summary>
/// Flag read by cheat-only objects in Start to decide their visibility.
/// </summary>
public class CheatsController
{
    #region Public

    public bool CheatEnabled;

    #endregion
}
