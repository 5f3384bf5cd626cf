/*
 * Binds ILocalizationController to the implementation T, so every injection of it gets the same
 * instance.
 */
using Zenject;

namespace Localization
{
    public class LocalizationInstaller<T> : Installer<LocalizationInstaller<T>> where T : ILocalizationController
    {
        public override void InstallBindings()
        {
            Container.Bind<ILocalizationController>().To<T>().AsSingle();
        }
    }
}
