/*
 * Lists how the full-version popup was opened: none, automatically, or by button.
 */
namespace Analytics
{
    public enum PopupFullVersionCallMethod
    {
        None,
        Auto,
        ByButton,
    }
}
