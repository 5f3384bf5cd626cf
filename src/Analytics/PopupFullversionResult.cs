/*
 * Lists full-version popup outcomes: closed, ad shown, or a purchase tap that failed or succeeded.
 */
namespace Analytics
{
    public enum PopupFullVersionResult
    {
        None,
        close,
        show_ad,
        tap_buy_fail,
        tap_buy_succsses,
    }
}
