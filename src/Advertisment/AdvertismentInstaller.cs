using System;
using Advertisment.Additional;
using Zenject;

namespace Advertisment
{
    /// <summary>
    /// One controller T over one ad network A. The network is also bound as itself for its
    /// consent form.
    /// </summary>
    public class AdvertismentInstaller<T, A> : Installer<AdvertismentInstaller<T, A>>
        where T : AdvertismentController
        where A : IAdBehavior
    {
        public override void InstallBindings()
        {
            Container.Bind(typeof(AdvertismentController), typeof(IInitializable), typeof(IDisposable)).To<T>().AsSingle();
            Container.Bind(typeof(IAdBehavior), typeof(A)).To<A>().AsSingle();
            Container.Bind<AdvertismentBannerController>().AsSingle();
        }
    }
}
