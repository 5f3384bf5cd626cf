/// <summary>The popup prefabs listed in PopupsConfig, each with its close button.</summary>
public static class PopupPrefabs
{
    [PrefabBuilder]
    private static void Build()
    {
        Kit.Prefab("Popups/PopupWin", root =>
        {
            var window = Kit.Obj("Window", root.transform);
            root.AddComponent<PopupWin>().Set("_window", window.transform);
            Kit.Add<PopupCloseButton>("CloseButton", window.transform, 3, 2, -1).Clickable();
        });
    }
}
