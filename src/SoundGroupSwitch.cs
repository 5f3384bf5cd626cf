using UnityEngine;

/// <summary>
/// A settings popup switch: a tap turns its sound group on or off (SoundManager saves the state);
/// _offMark shows while the group is off.
/// </summary>
public class SoundGroupSwitch : AbstractButton
{
    [SerializeField] private SoundGroup _group;
    [SerializeField] private GameObject _offMark;

    protected override void OnEnable()
    {
        Refresh();
    }

    protected override void ButtonAction()
    {
        _soundManager.SetSoundGroupState(_group, !_soundManager.GetSoundGroupState(_group));
        Refresh();
    }

    private void Refresh()
    {
        _offMark.SetActive(!_soundManager.GetSoundGroupState(_group));
    }
}
