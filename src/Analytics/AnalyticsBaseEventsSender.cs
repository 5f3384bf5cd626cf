/*
 * Reports analytics events through IAnalyticsService. Every report goes through Send, which passes
 * the first string as the message and the rest as a parameter list. Times are given in seconds,
 * divided by 60, and matched to a PeriodData span by the overloaded == against a float. The span's
 * label then becomes a parameter. The useless-player report is guarded by a prefs flag. The empty
 * Initialize, Dispose and Tick methods are virtual hooks for subclasses.
 */
using System;
using System.Collections.Generic;
using Store;
using Zenject;

namespace Analytics
{
    /// <summary>
    /// A span of minutes for time reports. A period equals a time that falls inside it, so
    /// Periods.Find(a => a == minutes) finds the span a time belongs to.
    /// </summary>
    public class PeriodData
    {
        private readonly float _from;
        private readonly float _to;

        public PeriodData(float from, float to)
        {
            _from = from;
            _to = to;
        }

        public static bool operator ==(PeriodData period, float minutes)
        {
            // Spans are half-open, so a time on a boundary belongs to the later span: 2 minutes
            // matches 2-3, not 1-2. A null period matches nothing.
            return !(period is null) && minutes >= period._from && minutes < period._to;
        }

        public static bool operator !=(PeriodData period, float minutes)
        {
            return !(period == minutes);
        }

        /// <summary>
        /// == is only defined against a float, so equality between PeriodData objects is by
        /// reference, and GetHashCode below matches it.
        /// </summary>
        public override bool Equals(object obj) => ReferenceEquals(this, obj);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString()
        {
            // The last span's label drops its infinite upper end, giving "60+".
            return float.IsPositiveInfinity(_to) ? $"{_from}+" : $"{_from}-{_to}";
        }
    }

    /// <summary>
    /// The game's analytics events. Times are reported as the Periods span in minutes.
    /// </summary>
    public class AnalyticsBaseEventsSender : IInitializable, IDisposable, ITickable
    {
        /// <summary>
        /// This flag is kept in prefs under this key, so it survives restarts.
        /// </summary>
        private readonly SerializedPrefsBool _uselessPlayerReported = new SerializedPrefsBool("Analytics.UselessPlayerReported", false);

        /// <summary>
        /// Spans cover every time from 0 minutes up, so Find returns one for any elapsed time.
        /// </summary>
        public static readonly List<PeriodData> Periods = new List<PeriodData>
        {
            new PeriodData(0, 1), new PeriodData(1, 2), new PeriodData(2, 3),
            new PeriodData(3, 5), new PeriodData(5, 10), new PeriodData(10, 15), new PeriodData(15, 20),
            new PeriodData(20, 30), new PeriodData(30, 45), new PeriodData(45, 60),
            new PeriodData(60, float.PositiveInfinity)
        };

        /// <summary>
        /// These are protected so subclasses can send their own events.
        /// </summary>
        [Inject] protected readonly InAppController _inAppController;
        [Inject] protected readonly AppTimeCounterService _timeCounterService;
        [Inject] protected readonly IAnalyticsService _analyticsService;

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual void Tick()
        {
        }

        /// <summary>
        /// Sent once per install: callers may call it on every frame.
        /// </summary>
        public void ReportUselessPlayer()
        {
            if (_uselessPlayerReported.Value)
                return;
            // The flag is set before sending, so a second call in the same frame sends nothing.
            _uselessPlayerReported.Value = true;
            // This uses the total time over every session, not just this session's.
            Send("USER", "useless_player", Period(_timeCounterService.TotalSessionTimer));
        }

        public void ReportRatePush(bool result)
        {
            Send("PUSH", "popup_push_request", result ? "yes" : "no");
        }

        public void ReportRatePopupShowed()
        {
            Send("RATE", "popup_rate_show");
        }

        public void ReportRatePopupRated(int rate)
        {
            Send("RATE", "popup_rate_rated", rate.ToString());
        }

        public void ReportFullVersionPopupShowed()
        {
            Send("FULL_VERSION", "popup_full_version_show");
        }

        public void ReportFullVersionPopupClosed(PopupFullVersionResult result)
        {
            Send("FULL_VERSION", "popup_full_version_close", result.ToString());
        }

        public void ReportOpenPopupSale(bool isUnlockAll, float openTime)
        {
            // Paid gives "paid" when everything is unlocked and "free" otherwise. Period turns
            // openTime, in seconds, into a span label.
            Send("SALE", "popup_sale_open", Paid(isUnlockAll), Period(openTime));
        }

        public void ReportClickPopupSale(bool isUnlockAll, float openTime)
        {
            Send("SALE", "popup_sale_click", Paid(isUnlockAll), Period(openTime));
        }

        public void ReportOpenPopupAdsOn(bool isUnlockAll, float openTime)
        {
            Send("ADS", "popup_ads_on_open", Paid(isUnlockAll), Period(openTime));
        }

        private static string Paid(bool isUnlockAll) => isUnlockAll ? "paid" : "free";

        /// <summary>
        /// Example: 150 seconds is 2.5 minutes, which falls in the 2-3 span, so the label is "2-3".
        /// 3900 seconds is 65 minutes, which gives "60+".
        /// </summary>
        private static string Period(float seconds) => Periods.Find(a => a == seconds / 60f).ToString();

        private void Send(string message, params string[] parameters)
        {
            // The parameters start with the event name, for example "popup_rate_rated", followed
            // by its values.
            _analyticsService.LogEvent(message, new List<string>(parameters));
        }
    }
}
