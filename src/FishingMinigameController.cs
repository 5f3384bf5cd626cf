/*
 * Drives the fishing round. Update adds up time, and every _delayBeforeFishPlay seconds asks a
 * random cat to start a bite, until _targetFishCount bites have been started. Cats report each
 * landed fish through ProgressFill, which advances the progress bar and wins at the target, and
 * each tap through GoodTapVoice. The tutorial is registered on each bite attempt, and it points
 * the hand at a random cat whose colliders are open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class FishingMinigameController : BaseMinigameController, ITutorialItem
{
	[Inject] TutorialController _tutorialController;
	[Inject] VoiceController _voiceController;

	[SerializeField]
	List<CatController> _threeCats;
	[SerializeField]
	float _delayBeforeFishPlay, _timer;

	[SerializeField]
	int _targetFishCount, _currentFishCount;

	[SerializeField]
	Transform _tutorHand;

	[Header("Sounds")]
	[SerializeField]
	List<string> _goodSound;

	string _lastGoodSound;

	int _fishPlaysCount;
	bool _gameWinned;





	protected override void Start()
	{
		base.Start();
		_progressbar.SetProgressBarFraction(_currentFishCount, _targetFishCount);
	}



	public override void StartGame()
	{
		base.StartGame();
		_voiceController.PlayVoice("v_fishing_start", 10, null);
	}



	void Update()
	{
		if (_fishPlaysCount < _targetFishCount)
		{
			if (_timer >= _delayBeforeFishPlay)
			{
				FishPlay();
				RegisterTutorial();
			}

			else if (!_gameWinned)
				_timer += Time.deltaTime;
		}
	}



	void FishPlay()
	{
		// A busy cat refuses, but the timer still resets, so that attempt costs a full delay
		// without counting toward the bite total.
		if (_threeCats.GetRandomItem().FishPlay())
		{
			_timer = 0;
			_fishPlaysCount++;
		}

		else _timer = 0;
	}



	public override void WinGame()
	{
		UnregisterTutorial();
		_gameWinned = true;
		_voiceController.PlayVoice("v_fishing_end", 60, () => base.WinGame());
	}



	public void ProgressFill()
	{
		_currentFishCount++;
		UpdateProgressbar();
		_progressbar.SetProgressBarFraction(_currentFishCount, _targetFishCount);

		if (_currentFishCount >= _targetFishCount)
			WinGame();
	}



	public void GoodTapVoice()
	{
		if(_threeCats.FindAll(a=>a.IsFishing).IsNullOrEmpty())
			UnregisterTutorial();

		if (!_goodSound.IsNullOrEmpty())
		{
			if (_goodSound.Count == 1)
				_lastGoodSound = _goodSound[0];

			else _lastGoodSound = _goodSound.FindAll(a => a != _lastGoodSound).GetRandomItem();

			_voiceController.PlayVoice(_lastGoodSound, 12, null);
		}
	}



	protected override float GetProgress()
	{
		// This is float division, so 3 of 5 fish gives 0.6, where integer division would give 0.
		return Convert.ToSingle(_currentFishCount) / Convert.ToSingle(_targetFishCount);
	}




	void RegisterTutorial()
	{
		_tutorialController.RegisterTutorial(this);
	}



	void UnregisterTutorial()
	{
		_tutorialController.UnregisterTutorial(this);
	}



	public void ShowTutorial()
	{
		if (!_tutorialController.TutorActive)
			return;

		var cat = _threeCats.FindAll(a => a.IsFishing).GetRandomItem();

		// When the random pick yields null, the hint retries every second until a cat is fishing.
		if (cat == null)
		{
			Invoke("ShowTutorial", 1);
			return;
		}

		_tutorHand.position = cat.TutorPoint.position;

		_tutorHand.gameObject.SetActive(true);
		// If the voice could not start, the hint retries in 3 seconds; otherwise the _Delay
		// callback repeats it 10 seconds later. The loop ends once TutorActive is false or
		// HideTutorial cancels all pending invokes.
		if (!_voiceController.PlayVoice("v_t_fishing", 5, _Delay))
			Invoke("ShowTutorial", 3);

		void _Delay()
		{
			Invoke("ShowTutorial", 10);
		}
	}

	public void HideTutorial()
	{
		_tutorHand.gameObject.SetActive(false);
		CancelInvoke();
	}
}
