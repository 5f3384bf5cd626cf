/*
 * Zenject installer that binds SoundSavedSettings under its interfaces and its own type, and
 * SoundManager as one component on a new GameObject.
 */
using Zenject;

namespace SoundsFramework
{
    public class SoundInstaller : Installer<SoundInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SoundSavedSettings>().AsSingle();

            // Singleton.
            Container.Bind<SoundManager>().FromNewComponentOnNewGameObject().AsSingle();
        }
    }
}
