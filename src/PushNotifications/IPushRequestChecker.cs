/*
 * Declares a single parameterless check that returns a bool for push requests.
 */
namespace PushNotifications
{
    public interface IPushRequestChecker
    {
        bool CheckPushRequest();
    }
}
