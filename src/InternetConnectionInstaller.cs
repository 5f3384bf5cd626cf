/*
 * Binds IInternetConnection to the implementation T as one instance shared across the container.
 */
using Zenject;

public class InternetConnectionInstaller<T> : Installer<InternetConnectionInstaller<T>> where T : IInternetConnection
{
    public override void InstallBindings()
    {
        Container.Bind<IInternetConnection>().To<T>().AsSingle();
    }
}
