/*
 * Enumerates notification icon identifiers, kept lowercase as written.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        anp_bell,
        anp_clock,
        anp_event,
        anp_heart,
        anp_message,
        anp_star,
        notifyiconsmall
    }
}
