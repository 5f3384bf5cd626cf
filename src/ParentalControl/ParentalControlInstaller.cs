/*
 * Zenject installer that registers one shared instance of the chosen parental-control type T under
 * its interfaces and its own type.
 */
using Zenject;

namespace ParentalControl
{
    public class ParentalControlInstaller<T> : Installer<ParentalControlInstaller<T>> where T : IParentalControl
    {
        public ParentalControlInstaller()
        {

        }
        
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<T>().AsSingle();
        }
    }
}
