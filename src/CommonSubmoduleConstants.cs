/// <summary>
/// String constants for two camera prefab paths, a popups config name, and the version path in two
/// forms: with and without Resources/ and .txt.
/// </summary>
public static class CommonSubmoduleConstants
	{
		public const string VersionHandlerSaveResourcesPath = "Resources/Configs/Version.txt";
		public const string VersionHandlerFileLoadPath = "Configs/Version";

		public const string LoadscreenPrefabPath = "CommonGUI/LoadscreenCameraPrefab";
		public const string PopupsCameraPrefabPath = "CommonGUI/PopupsCamera";

		public const string POPUPS_CONFIG = "PopupsConfig";
	}
