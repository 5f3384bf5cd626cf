/*
 * A button that runs the base button action and then logs an analytics event naming the chosen
 * level as a board game selection.
 */
using Analytics;
using System.Collections.Generic;
using Zenject;

public class MinigameSelectGame : AbstractButton
{
    [Inject]
    private readonly IAnalyticsService _analyticsService;
    [UnityEngine.SerializeField]
    private LevelId _levelId;

    protected override void ButtonAction()
    {
        base.ButtonAction();
        _analyticsService.LogEvent("GAME", new List<string>() { "choose_games_in_board", _levelId.ToString() });
    }
}
