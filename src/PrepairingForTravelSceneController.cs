/*
 * Scene controller for preparing the trip. It measures session time from Start until the step list
 * completes, logs that time, lowers the music, plays the win sound and then hands off to the base
 * WinGame.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class PrepairingForTravelSceneController : BaseGameController
{
	[Inject]
	private PopupManager _popupManager;

	[Inject]
	private LevelChanger _levelChanger;

	[Inject]
	private readonly Analytics.IAnalyticsService _analyticsService;

	[Inject]
	private readonly AppTimeCounterService _appTimeCounterService;

	[SerializeField]
	private CamController _camController;

	[SerializeField]
	private StepListSwitcher _stepListSwitcher;

	[SerializeField]
	private StepChainController _stepChainController;

	private float _analyticsTime;

	private void Start()
	{
		// Snapshot of the session timer, turned into a duration in WinGame.
		_analyticsTime = _appTimeCounterService.TotalSessionTimer;
		_camController.MoveCamera();
	}

	private void OnEnable()
	{
		_stepListSwitcher.StepChainComplete += WinGame;
	}

	private void OnDisable()
	{
		_stepListSwitcher.StepChainComplete -= WinGame;
	}

	public override void WinGame()
	{
		// Example: 100 at Start and 145.6 at the win gives 45.6, logged as "46".
		_analyticsTime = _appTimeCounterService.TotalSessionTimer - _analyticsTime;
		_analyticsService.LogEvent("GAME", new List<string>
		{
			"time_to_finish_board_items",
			Mathf.Round(_analyticsTime).ToString()
		});
		soundManager.ChangeSoundVolume(SoundKeyType.tag, "music", 0.1f, 0.1f);
		soundManager.PlaySfx("s_popupWin_show");
		base.WinGame();
	}

	private void EndGameDelayed()
	{
		// Opens the win popup with InOpenSeaMinigame as its level argument.
		_popupManager.ShowPopup(PopupId.PopupWin, null, LevelId.InOpenSeaMinigame);
	}
}
