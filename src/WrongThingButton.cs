/*
 * Wrong-tap button: each tap or press plays the wrong-tap sound and a voice line drawn from
 * _wrongThingSound, skipping the line used last time.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class WrongThingButton : AbstractButton
{
    [Inject] private VoiceController _voiceController;
    [SerializeField] private List<string> _wrongThingSound;
    private string _lastBadSound;
    
    protected override void ButtonAction()
    {
        BadTapVoice();
        _soundManager.PlaySfx("s_tapWrong");
        base.ButtonAction();
    }

    protected override void ButtonPressed()
    {
        BadTapVoice();
        _soundManager.PlaySfx("s_tapWrong");
        base.ButtonPressed();
    }

    public void BadTapVoice()
    {
        if (!_wrongThingSound.IsNullOrEmpty())
        {
            // With one entry the filter below would leave nothing, so that entry is used directly;
            // otherwise, with lines a, b, c and b last, the pick is a or c.
            if (_wrongThingSound.Count == 1)
            {
                _lastBadSound = _wrongThingSound[0];
            }
            else
            {
                _lastBadSound = _wrongThingSound.FindAll(a => a != _lastBadSound).GetRandomItem();
            }
            
            _voiceController.PlayVoice(_lastBadSound, 10);
        }
    }
}
