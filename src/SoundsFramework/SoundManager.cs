using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using SoundsFramework;
using UnityEngine;
using Zenject;

/// <summary>
/// Plays the sounds listed in the SoundsConfig resource, each on its own AudioSource, and calls a
/// sound's callback when it ends. A group switched off plays silently, so callbacks still come.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private const string SoundsConfigPath = "SoundsConfig";

    [Inject] private readonly SoundSavedSettings _savedSettings;

    private Dictionary<string, AudioClip> _clips;
    private Dictionary<string, float> _volumes;
    private readonly List<PlayingSound> _playing = new List<PlayingSound>();

    public event Action<SoundGroup, bool> OnChangeSoundGroupState;

    private class PlayingSound
    {
        public string Key;
        public string Tag;
        public SoundGroup Group;
        public float ItemVolume;
        public float Volume = 1f;
        public AudioSource Source;
        public Action Callback;
    }

    private void Awake()
    {
        var items = JsonConvert.DeserializeObject<List<SoundItem>>(Resources.Load<TextAsset>(SoundsConfigPath).text);
        _clips = items.ToDictionary(a => a.SoundId, a => Resources.Load<AudioClip>(a.ClipResourcesPath));
        _volumes = items.ToDictionary(a => a.SoundId, a => a.Volume);
        // A scene's music ends with it (its callback, which would start its next track, does not run);
        // the new scene's BgMusicController starts its own.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => StopSoundGroup(SoundGroup.Music);
    }

    public void PlaySfx(string key, string tag = "", Action callback = null, bool loop = false, bool skipIfPlaying = false)
    {
        PlaySound(key, SoundGroup.Sfx, tag, loop, skipIfPlaying, callback);
    }

    public void PlayVoice(string key, string tag, Action callback)
    {
        PlaySound(key, SoundGroup.Voice, tag, false, false, callback);
    }

    /// <summary>
    /// An unknown key plays nothing and its callback never runs. A looped sound never ends.
    /// </summary>
    public void PlaySound(string key, SoundGroup group, string tag = "", bool loop = false, bool skipIfPlaying = false, Action callback = null)
    {
        if (!IsClipExists(key))
        {
            Debug.LogWarning("SoundManager: no sound " + key);
            return;
        }
        if (skipIfPlaying && IsPlayed(key))
            return;

        var sound = new PlayingSound { Key = key, Tag = tag ?? string.Empty, Group = group, ItemVolume = _volumes[key], Callback = callback };
        sound.Source = gameObject.AddComponent<AudioSource>();
        sound.Source.clip = _clips[key];
        sound.Source.loop = loop;
        UpdateVolume(sound);
        sound.Source.Play();
        _playing.Add(sound);
    }

    public bool IsClipExists(string key)
    {
        return key != null && _clips.ContainsKey(key);
    }

    public bool IsPlayed(string key)
    {
        return _playing.Exists(a => a.Key == key);
    }

    /// <summary>
    /// Stops the sounds with that key or tag after fading them out over fadeTime; their callbacks do
    /// not run.
    /// </summary>
    public void StopSound(SoundKeyType type, string value, float fadeTime = 0f)
    {
        foreach (var sound in Find(type, value))
        {
            if (fadeTime > 0f)
            {
                _playing.Remove(sound);
                FadeTo(sound, 0f, fadeTime).OnComplete(() => Destroy(sound.Source));
            }
            else
                Stop(sound);
        }
    }

    public void StopSoundGroup(SoundGroup group)
    {
        _playing.FindAll(a => a.Group == group).ForEach(Stop);
    }

    private void Stop(PlayingSound sound)
    {
        _playing.Remove(sound);
        sound.Source.Stop();
        Destroy(sound.Source);
    }

    /// <summary>
    /// Moves the volume of the playing sounds with that key or tag to volume (1 is the configured
    /// volume) over time seconds.
    /// </summary>
    public void ChangeSoundVolume(SoundKeyType type, string value, float volume, float time)
    {
        foreach (var sound in Find(type, value))
            FadeTo(sound, volume, time);
    }

    private Tweener FadeTo(PlayingSound sound, float volume, float time)
    {
        return DOTween.To(a => { sound.Volume = a; UpdateVolume(sound); }, sound.Volume, volume, time);
    }

    public bool GetSoundGroupState(SoundGroup group)
    {
        return _savedSettings.GetState(group);
    }

    public void SetSoundGroupState(SoundGroup group, bool state)
    {
        _savedSettings.SetState(group, state);
        _playing.FindAll(a => a.Group == group).ForEach(UpdateVolume);
        OnChangeSoundGroupState?.Invoke(group, state);
    }

    private List<PlayingSound> Find(SoundKeyType type, string value)
    {
        return _playing.FindAll(a => (type == SoundKeyType.key ? a.Key : a.Tag) == value);
    }

    private void UpdateVolume(PlayingSound sound)
    {
        if (sound.Source == null)
            return;
        sound.Source.volume = GetSoundGroupState(sound.Group) ? sound.ItemVolume * sound.Volume : 0f;
    }

    /// <summary>
    /// A sound whose source has stopped has ended: it is dropped and its callback runs.
    /// </summary>
    private void Update()
    {
        foreach (var sound in _playing.FindAll(a => !a.Source.isPlaying))
        {
            _playing.Remove(sound);
            Destroy(sound.Source);
            sound.Callback?.Invoke();
        }
    }
}
