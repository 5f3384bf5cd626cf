/*
 * Zenject installer that binds PushController to subclass T, as one component on a new GameObject,
 * and binds IPushRequestChecker to A as a singleton.
 */
using Zenject;

namespace PushNotifications
{
	public class LocalPushNotificationInstaller<T, A> : Installer<LocalPushNotificationInstaller<T, A>>
		where T : PushController
		where A : IPushRequestChecker
	{
		public override void InstallBindings()
		{
			// NonLazy makes the controller when the container is built, not when it is first
			// requested.
			Container.Bind<PushController>().To<T>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
			Container.Bind<IPushRequestChecker>().To<A>().AsSingle();
		}
	}
}
