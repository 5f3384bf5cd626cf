using UnityEngine;
using Zenject;

/// <summary>
/// The project context's own objects, there in every scene: the cheat panel and the sale controller,
/// bound from their instances as the project prefab's bindings do, the GUI prefabs that
/// GlobalInstaller instantiates, and the music clips.
/// </summary>
public class HostProjectInstaller : MonoInstaller
{
    [SerializeField] private CheatPanel _cheatPanel;
    [SerializeField] private SaleController _saleController;

    /// <summary>Puts the objects under the project's installers, before the project context starts.</summary>
    public static void AddTo(GameObject global)
    {
        var installer = global.AddComponent<HostProjectInstaller>();
        installer._cheatPanel = Kit.Add<CheatPanel>("CheatPanel", global.transform);
        installer._saleController = Kit.Add<SaleController>("SaleController", global.transform);
    }

    public override void InstallBindings()
    {
        Container.Bind<CheatPanel>().FromInstance(_cheatPanel);
        Container.Bind<SaleController>().FromInstance(_saleController);
        Container.Bind<CameraTransformConverter>().AsSingle();
    }

    [PrefabBuilder]
    private static void GuiPrefabs()
    {
        Kit.Prefab("GUI/PopupCameraPrefab", root =>
        {
            var camera = Kit.Add<PopupCamera>("PopupCamera", root.transform, 0, 0, -20);
            camera.Set("_camera", camera.gameObject.AddComponent<Camera>());
            root.AddComponent<PopupManager>().Set("_popupCamera", camera);
            root.transform.position = new Vector3(0, 0, -5); // the popups come in front of every scene object
        });
        Kit.Prefab("GUI/ConnectionToStoreScreenPrefab", root => root.AddComponent<Store.InAppController>());
        Kit.Prefab("GUI/LoadscreenCameraPrefab", root => root.AddComponent<LoadscreenManager>());
    }

    /// <summary>The music tracks: blank clips of a track's length.</summary>
    [PrefabBuilder]
    private static void MusicClips()
    {
        foreach (var id in new[] { "m_mainMenu", "m_adventure1", "m_adventure2" }) Resources.Register("Sounds/" + id, new AudioClip(id, 60));
    }
}
