/*
 * Tap zone whose only effect beyond the base button action is logging a GAME analytics event with
 * the single entry tap_to_cat_zone_on_map_choose.
 */
using Analytics;
using System.Collections.Generic;
using Zenject;

public class CabinetGrandpaThreeCatsClicking : AbstractButton
{
    [Inject] private readonly IAnalyticsService _analyticsService;

    protected override void ButtonAction()
    {
        base.ButtonAction();
        _analyticsService.LogEvent("GAME", new List<string> { "tap_to_cat_zone_on_map_choose" });
    }
}
