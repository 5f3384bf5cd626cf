/*
 * Reads the build version text from the Resources asset Configs/Version and caches it in a static
 * field.
 */
using UnityEngine;

public class BuildVersionHolder
{
	private static string _loadedVersion;

	public BuildVersionHolder() { }

	public static string GetVersion()
	{
		// An empty result, including a missing asset, counts as not loaded, so each call tries the
		// load again.
		if (string.IsNullOrEmpty(_loadedVersion))
		{
			Load();
		}

		return _loadedVersion;
	}

	private static void Load()
	{
		var loadedAsset = Resources.Load<TextAsset>("Configs/Version");

		if (loadedAsset != null)
		{
			_loadedVersion = loadedAsset.text;
		}
		else
		{
			_loadedVersion = string.Empty;
		}
	}
}
