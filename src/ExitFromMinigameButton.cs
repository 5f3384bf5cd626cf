/*
 * The exit button runs the base button action first. It then logs a GAME analytics event with the
 * exit tap and the level that LevelChanger reports as current.
 */
using System.Collections.Generic;
using Analytics;
using UnityEngine;
using Zenject;

public class ExitFromMinigameButton : AbstractButton
{
    [Inject]
    private readonly LevelChanger _levelChanger;

    [Inject]
    private readonly IAnalyticsService _analyticsService;

    protected override void ButtonAction()
    {
        base.ButtonAction();
        _analyticsService.LogEvent("GAME", new List<string> { "tap_to_home_exit_from_game", _levelChanger.CurrentLevel.ToString() });
    }
}
