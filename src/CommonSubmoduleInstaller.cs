using PushNotifications;
using Zenject;

/// <summary>
/// The shared services the game's classes inject and no other installer binds.
/// </summary>
public class CommonSubmoduleInstaller : Installer<CommonSubmoduleInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<DebugService>().AsSingle();
        Container.Bind<ISystemDialogService>().To<AndroidSystemDialogService>().AsSingle();
        // Non-lazy so the session clock starts with the app.
        Container.BindInterfacesAndSelfTo<AppTimeCounterService>().AsSingle().NonLazy();
        Container.Bind<IPushService>().To<AndroidPushService>().AsSingle();
        Container.Bind<IOSNativeReview>().AsSingle();
    }
}
