/*
 * Plays one configured background sound, passing StartSound as its callback so the sound starts
 * again when invoked.
 */
using UnityEngine;
using Zenject;

public class BgSound : MonoBehaviour
{
	[Inject]
	private SoundManager _soundManager;

	[SerializeField]
	private string _bgSound;
	
	private void Start()
	{
		StartSound();
	}

	private void StartSound()
	{
		_soundManager.PlaySfx(_bgSound, string.Empty, StartSound, false, false);
	}
}
