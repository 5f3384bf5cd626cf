using UnityEngine;
using Zenject;

/// <summary>
/// A button loading _levelId, with the loadscreen.
/// </summary>
public class LevelChangerButton : AbstractButton
{
    [Inject] private readonly LevelChanger _levelChanger;

    [SerializeField] private LevelId _levelId;

    protected override void ButtonAction()
    {
        _levelChanger.StartLoadLevel(_levelId);
    }
}
