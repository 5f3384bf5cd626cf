/*
 * Plays narrator lines on the Dictor tag one at a time by priority. A new line is refused while
 * the last one still plays with equal or higher priority. Otherwise it stops the current line and
 * replaces it. Any voice is stopped when a level starts loading.
 */
using System;
using Zenject;
using Localization;

public class VoiceController : IInitializable, IDisposable
{
    private const string VOICE_SOUND_TAG = "Dictor";
    [Inject] private SoundManager _soundManager;
    [Inject] private LevelChanger _levelChanger;
    [Inject] private ILocalizationController _localizationController;

    private int _currentVoiceLinePriority;

    private string _lastKey;

    public void Initialize()
    {
        _levelChanger.OnStartLoad += StartLoading;
    }

    public bool PlayVoice(string key, int priority = 0, Action callback = null)
    {
        // A missing clip only returns early when a callback is given, and that callback runs
        // immediately.
        if (!_soundManager.IsClipExists(key) && callback != null)
        {
            callback.Invoke();
            return false;
        }

        // With an 11-priority line playing, requests at 5 or 11 return false and a request at 12
        // plays.
        if (_soundManager.IsPlayed(_lastKey) && _currentVoiceLinePriority >= priority) return false;

        StopVoice();
        _lastKey = key;

        _soundManager.PlayVoice(key, VOICE_SOUND_TAG, () =>
        {
            // Priority falls to 0 when the line ends, so any next line may play.
            _currentVoiceLinePriority = 0;
            callback?.Invoke();
        });
        _currentVoiceLinePriority = priority;

        return true;
    }

    public void StopVoice()
    {
        _soundManager.StopSound(SoundKeyType.tag, VOICE_SOUND_TAG);
        _currentVoiceLinePriority = 0;
    }

    private void StartLoading(LevelId levelId)
    {
        StopVoice();
    }

    public void Dispose()
    {
        _levelChanger.OnStartLoad -= StartLoading;
    }
}
