/*
 * Registers the app-wide services in the Zenject container, mostly as single shared instances
 * through AsSingle. Bindings marked NonLazy are created as soon as the container is built; the
 * rest are created when first requested. Several services come from generic installers given a
 * concrete controller and checker type, and three are built from prefabs.
 */
using System.Linq;
using Advertisment;
using Advertisment.Additional;
using Analytics;
using Localization;
using PushNotifications;
using SoundsFramework;
using Store;
using UnityEngine;
using Zenject;
using InAppController = Store.InAppController;
using Random = UnityEngine.Random;

public class GlobalInstaller : MonoInstaller
{
    [SerializeField] private GameObject _connectionToStoreScreenPrefab;
    [SerializeField] private GameObject _popupCameraPrefab;
    
    public override void InstallBindings()
    {
        CommonSubmoduleInstaller.Install(Container);

        LocalPushNotificationInstaller<LocalPushController, PushRequestChecketFewTimes>.Install(Container);
        GlobalPushNotificationInstaller.Install(Container);
        FeedbackInstaller<FeedbackController, FeedbackRequestChecker>.Install(Container);
        AdvertismentInstaller<AdvertismentController, AppodealAdBehavior>.Install(Container);
        Container.Bind<Analytics.IAnalyticsService>().To<LocalAppMetricaService>().AsSingle();
        // Binds AnalyticsBaseEventsSender and every interface it implements to one
        // SeaAdventuresTimerCounterReporter, so injecting the base type or any of those interfaces
        // yields the same object.
        Container.Bind(new[] { typeof(AnalyticsBaseEventsSender) }.Concat(typeof(AnalyticsBaseEventsSender).GetInterfaces())).To<SeaAdventuresTimerCounterReporter>().AsSingle().NonLazy();
        
        Container.Bind<IParentalControl>().To<WithoutParentalControl>().AsSingle();
        Container.Bind<CheatsController>().AsSingle();
        // BindInterfacesAndSelfTo makes the one instance resolvable by its own type and by each
        // interface it implements.
        Container.BindInterfacesAndSelfTo<VoiceController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<TimeController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<RateController>().AsSingle();
        Container.Bind<IAskForConsent>().To<AskForConsent>().AsSingle();
        Container.BindInterfacesAndSelfTo<GameCycleController>().AsSingle().NonLazy();
        
        // Instantiates _popupCameraPrefab and takes its PopupManager component as the shared
        // instance.
        Container.Bind<PopupManager>().FromComponentInNewPrefab(_popupCameraPrefab).AsSingle();
        Container.Bind<LevelChanger>().AsSingle();
        // Same pattern, but the prefab is loaded by path from a Resources folder.
        Container.Bind<LoadscreenManager>().FromComponentInNewPrefabResource("GUI/LoadscreenCameraPrefab").AsSingle();

        SoundInstaller.Install(Container);
        LocalizationInstaller<GoogleSheetsLocalizationController>.Install(Container);
        
        InternetConnectionInstaller<InternetConnection>.Install(Container);

        Container.BindInterfacesAndSelfTo<FreeContentService>().AsSingle();
        Container.Bind<InAppDictionary>().AsSingle();
        Container.Bind<InAppController>().FromComponentInNewPrefab(_connectionToStoreScreenPrefab).AsSingle().NonLazy();
        Container.Bind<IInAppManager>().To<GooglePlayInAppManager>().AsSingle();
        
        Container.BindInterfacesAndSelfTo<ScreenNeverSleep>().AsSingle().NonLazy();
    }
}
