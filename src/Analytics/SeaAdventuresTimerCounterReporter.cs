/*
 * Reports ReportUselessPlayer from the base sender after each successful in-app purchase, and on
 * each tick once the session timer passes an hour.
 */
using Analytics;
using Store;
using Zenject;

namespace Analytics
{
public class SeaAdventuresTimerCounterReporter : AnalyticsBaseEventsSender, ITickable
{
    public override void Initialize()
    {
        // Subscribing before base.Initialize; Dispose undoes it in the same order.
        _inAppController.OnPurchaseSuccesses += PurchaseSuccess;
        base.Initialize();
    }

    public override void Dispose()
    {
        _inAppController.OnPurchaseSuccesses -= PurchaseSuccess;
        base.Dispose();
    }
    
    private void PurchaseSuccess(InAppProduct product)
    {
        ReportUselessPlayer();
    }

    public void Tick()
    {
        // Past 3600 seconds the report is sent on every later tick, not just once.
        if (_timeCounterService.TotalSessionTimer > 3600f) // 1 Hours Played
        {
            ReportUselessPlayer();
        }
    }
}
}
