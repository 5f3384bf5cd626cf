/*
 * Zenject installer that binds a single OneSignal push service, created as a component on its own
 * new GameObject, under its interfaces and own type.
 */
using Zenject;

namespace PushNotifications
{
    public class GlobalPushNotificationInstaller : Installer<GlobalPushNotificationInstaller>
    {
        public GlobalPushNotificationInstaller()
        {

        }

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<OneSignalGlobalPushService>().FromNewComponentOnNewGameObject().AsSingle();
        }
    }
}
