/*
 * Runs the treasure runner. Each player tap raises a shared speed between 0 and 1, which decays
 * every frame, and all characters advance at _charSpeed times that speed while the camera follows.
 * When the first character enters an obstacle with constant speed, the speed is pushed to 1 and
 * decay stops until the group is out. Crossing the finish wins. The melody resumes on taps and
 * fades once speed drops below 0.2.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Gameplay.Minigames.GoToTreasure {

	public class GoToTreasureRunnerGameController : BaseGameController, ITutorialItem {
		[Inject] private PopupManager _popupManager;
		[Inject] private TutorialController _tutorialController;
		[Inject] private VoiceController _voiceController;

		[SerializeField] private GoToTreasureRunnerMelodyController _melodyController;
		[SerializeField] private float _lenght;
		[SerializeField] private int _obstacleCount;
		[SerializeField] private GoToTreasureChunksController _chunksController;
		[SerializeField] private List<GoToTreasureCharacter> _characters;
		[SerializeField] private tk2dUIItem _clicker;
		[SerializeField] private float _fadeSpeed;
		[SerializeField] private Transform _tutorHand;

		private bool _speedNotChange;
		private GoToTreasureWay _way;
		private float _speed;
		private bool _halfDone;
		private Tween _speedTween;
		[Inject (Id = "MainCamera")] private GoToTreasureCameraFollowing _camera;
		[SerializeField] private float _charSpeed = 5;

		public float CharSpeed { get => _charSpeed; }
		public float Speed { get => _speed; }

		public override void InitGame() {
			_chunksController.GenerateWay(_lenght, _obstacleCount);
			_way = _chunksController.CompiledWay;
			_way.OnFinishCrossed += WinGame;
			_clicker.OnDown += ClickerClick;
			// Only the first character locks speed on entry and only the last unlocks it on exit,
			// so the whole group crosses an obstacle at full speed.
			_characters.First().OnWayPointChange += CharacterInObstacle;
			_characters.Last().OnWayPointChange += CharacterOutObstacle;
			_characters.Last()._isLast = true;
			_characters.ForEach(a => {
				a.StartRun(_way, this);
			});
			base.InitGame();
		}

		public override void StartGame() {
			base.StartGame();
			_melodyController.StartMelody();
			_voiceController.PlayVoice("v_runner_start", 10, null);
			RegisterTutorial();
		}

		private void OnDisable() {
			// _way is set only in InitGame, hence the null check.
			if (_way != null)
				_way.OnFinishCrossed -= WinGame;
			_clicker.OnDown -= ClickerClick;
			_characters.First().OnWayPointChange -= CharacterInObstacle;
			_characters.Last().OnWayPointChange -= CharacterOutObstacle;
		}

		private void Update() {
			// With _charSpeed 5 and speed 0.6, each character moves 3 units per second. Movement
			// continues after the win, with speed set to 1.
			var speedChar = _charSpeed * _speed;
			_characters.ForEach(a => {
				a.MoveChar(speedChar);
				_way.MoveChar(a);
			});
			_camera.MoveToFollowing();
			UpdateProgressbar();
			if (State == GameControllerState.Finished || _speedNotChange || (_speedTween != null && _speedTween.IsPlaying()))
				return;
			// Speed decays by _fadeSpeed per second: with 0.5, a speed of 0.6 drops to 0.1 after
			// one second, pausing the melody on the way.
			_speed = Mathf.Clamp(_speed - _fadeSpeed * Time.deltaTime, 0, 1);
			if (_speed < 0.2)
				_melodyController.PauseMelody();
		}

		private void ClickerClick() {
			_melodyController.PlayMelody();
			_speedTween.Kill();
			// Each tap aims 0.3 above the current value, even mid-tween: a tap at 0.65 targets
			// 0.95, reached over 0.3 seconds. While this tween plays, Update skips decay.
			var newSpeed = Mathf.Clamp(_speed + 0.3f, 0, 1);
			_speedTween = DOTween.To(x => _speed = x, _speed, newSpeed, 0.3f);
		}

		public override void WinGame() {
			// State stops repeat calls. base.WinGame waits for the end voice's callback, and the
			// camera stops following while the characters run on.
			if(State == GameControllerState.Finished)
				return;
			UnregisterTutorial();
			_melodyController.StopMelody();
			_voiceController.PlayVoice("v_runner_end", 60, delegate {
				soundManager.PlaySfx("s_popupWin_show", string.Empty, null, false, false);
				base.WinGame();
			});
			State = GameControllerState.Finished;
			soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
			_speed = 1;
			_camera.IsFollowing = false;
		}

		protected override float GetProgress() {
			// Progress is the first character's distance over the way length, so 60 of 100 gives
			// 0.6. The half-way voice plays once, when progress first exceeds 0.5.
			var progress = _characters[0].XPos / _way.Lenght;
			if (!_halfDone && progress > 0.5f) {
				_halfDone = true;
				_voiceController.PlayVoice("v_runner_halfDone", 11, null);
			}

			return progress;
		}

		protected override void EndGameDelayed() {
			base.EndGameDelayed();
			_melodyController.StopMelody();
			_popupManager.ShowPopup(PopupId.PopupWin, null, new object[]{LevelId.DigTreasure});
		}

		private void CharacterInObstacle(GoToTreasureCharacter character) {
			if (character.SpeedConst) {
				_speedTween = DOTween.To(x => _speed = x, _speed, 1, 0.3f);
				_speedNotChange = true;
			}
		}

		private void CharacterOutObstacle(GoToTreasureCharacter character) {
			// The lock is released only when neither the last nor the first character is on an
			// obstacle, so a leader already inside the next obstacle keeps it.
			if (!character.SpeedConst && !_characters.First().SpeedConst) {
				_speedNotChange = false;
			}
		}


		private void RegisterTutorial() {
			_tutorialController.RegisterTutorial(this);
		}

		private void UnregisterTutorial() {
			_tutorialController.UnregisterTutorial(this);
		}

		public void ShowTutorial() {
			_tutorHand.gameObject.SetActive(true);
			PlayTutorVoice();
		}

		private void PlayTutorVoice() {
			if(!_tutorialController.TutorActive)
				return;
			// If the voice could not start, the hint retries in 3 seconds; otherwise _Delay
			// repeats it 7 seconds later. HideTutorial's CancelInvoke ends the loop.
			if (!_voiceController.PlayVoice("v_t_runner", 5, _Delay))
				Invoke("PlayTutorVoice", 3);

			void _Delay() {
				Invoke("PlayTutorVoice", 7);
			}
		}

		public void HideTutorial() {
			_tutorHand.gameObject.SetActive(false);
			CancelInvoke();
		}
	}

}
