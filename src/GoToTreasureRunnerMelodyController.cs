/*
 * Plays a melody that pauses and resumes with the player's pace. StartMelody starts it and pauses
 * it at once, so PlayMelody can UnPause it. PauseMelody fades it to silence over 0.2 seconds
 * before pausing. Volume is 1 or 0 from the music group's state, and refreshes while enabled
 * whenever that state changes.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class GoToTreasureRunnerMelodyController : MonoBehaviour {
	[Inject] private SoundManager _soundManager;

	[SerializeField] private AudioSource _endGameMelody;

	private Tweener _silenceTweener;

	public void StartMelody() {
		UpdateEndGameMelodyVolume();
		_endGameMelody.Play();
		_endGameMelody.Pause();
	}

	public void PlayMelody() {
		_endGameMelody.UnPause();
		if (_silenceTweener != null && _silenceTweener.IsPlaying()) {
			_silenceTweener.Kill();
			_silenceTweener = null;
		}
		UpdateEndGameMelodyVolume();
	}

	public void PauseMelody() {
		var curVolume = _endGameMelody.volume;
		// If the melody is already silent, it pauses at once; if a fade is running, the fade is
		// left to finish.
		if (System.Math.Abs(curVolume) < Mathf.Epsilon) {
			_endGameMelody.Pause();
			return;
		}

		if (_silenceTweener != null && _silenceTweener.IsPlaying())
			return;

		_silenceTweener = 
			DOTween.To(() => curVolume,
				newVolume => _endGameMelody.volume = newVolume, 0, 0.2f)
				.OnComplete(delegate {
					_endGameMelody.Pause();
					_silenceTweener = null;
				})
			.SetEase(Ease.Linear);
	}

	public void StopMelody() {
		_endGameMelody.Stop();
	}

	private void UpdateEndGameMelodyVolume() {
		_endGameMelody.volume = _soundManager.GetSoundGroupState(SoundGroup.Music) ? 1 : 0;
	}

	private void OnChangeSoundGroupState(SoundGroup group, bool result) {
		UpdateEndGameMelodyVolume();
	}

	private void OnEnable() {
		_soundManager.OnChangeSoundGroupState += OnChangeSoundGroupState;
	}

	private void OnDisable() {
		_soundManager.OnChangeSoundGroupState -= OnChangeSoundGroupState;
	}	
}
