/*
 * Registers a single shared PopupFactory with Zenject, resolvable by its own type and its
 * interfaces.
 */
using Zenject;

public class CommonPopupInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<PopupFactory>().AsSingle();
    }
}
