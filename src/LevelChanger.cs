using System;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Loads a level's scene; the scene is named after its LevelId. OnStartLoad fires before the load
/// begins, with the level about to load.
/// </summary>
public class LevelChanger
{
    [Inject] private LoadscreenManager _loadscreen;

    private bool _loading;

    public event Action<LevelId> OnStartLoad;

    public LevelId CurrentLevel { get; private set; }

    public LevelChanger()
    {
        // The level is the loaded scene's: Logo until a level's scene is loaded.
        Enum.TryParse(SceneManager.GetActiveScene().name, out LevelId current);
        CurrentLevel = current;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            _loading = false;
            if (Enum.TryParse(scene.name, out LevelId level))
                CurrentLevel = level;
        };
    }

    /// <summary>
    /// With withLoadscreen set, the loadscreen is shown first and the scene loads once it covers the
    /// screen; without it the scene loads at once. A load asked for while one runs is ignored.
    /// </summary>
    public void StartLoadLevel(LevelId level, bool withLoadscreen = true)
    {
        if (_loading)
            return;
        _loading = true;

        OnStartLoad?.Invoke(level);

        if (withLoadscreen)
            _loadscreen.Show(level, () => Load(level));
        else
            Load(level);
    }

    private void Load(LevelId level)
    {
        SceneManager.LoadScene(level.ToString());
    }
}
