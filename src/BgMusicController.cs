/*
 * Plays background music track after track, passing StartMusic as the sound callback so each call
 * chains the next.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class BgMusicController : MonoBehaviour
{
    [Inject] private readonly SoundManager _soundManager;
    
    [SerializeField] private List<string> _musicList;
    private string _last;
    
    private void Start()
    {
        StartMusic();
    }
    
    private void StartMusic()
    {
        if (_musicList.IsNullOrEmpty())
            return;

        // With two or more tracks, leaving out the last one stops the same track from playing
        // twice in a row.
        _last = _musicList.Count == 1 ? _musicList[0] : _musicList.FindAll(a => a != _last).GetRandomItem();

        _soundManager.PlaySound(_last, SoundGroup.Music, "music", false, false, StartMusic);
    }
}
