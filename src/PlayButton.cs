/*
 * On tap, logs a play-button analytics event and starts loading the progress level from the game
 * cycle controller, which is never before CabinetGrandpa.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Analytics;

public class PlayButton : AbstractButton {

    [Inject]
    private readonly GameCycleController _gameCycle;

    [Inject]
    private readonly LevelChanger _levelChanger;

	[Inject]
	private readonly IAnalyticsService _analyticsService;

	protected override void ButtonAction() {
        base.ButtonAction();

		_analyticsService.LogEvent("GAME", new List<string> { "tap_to_play_button" });

		_levelChanger.StartLoadLevel(_gameCycle.ProgressLevel, true);
    }
}
