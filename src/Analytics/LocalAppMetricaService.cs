/*
 * Sends analytics events to AppMetrica. In debug builds it first echoes each event to the debug
 * service in yellow, as the message followed by "/param" for each parameter. The parameters are
 * turned into nested dictionaries: with no parameters the bare event is sent, with one parameter
 * it becomes a key with an empty value, and with more each entry holds the next, with the last
 * entry as the innermost value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Analytics
{
    public class LocalAppMetricaService : IAnalyticsService
    {
        [Inject] private readonly IDebugService _debugService;

        public void LogEvent(string message, List<string> parameters = null)
        {
            if (Debug.isDebugBuild)
            {
                var logLine = message;
                if(!parameters.IsNullOrEmpty())
                    parameters.ForEach(a => logLine += $"/{a}");
                
                _debugService.Log("EVENT",logLine, Color.yellow);
            }
            
            if (parameters.IsNullOrEmpty())
            {
                AppMetrica.Instance.ReportEvent(message);
                return;
            }

            if (parameters.Count == 1)
            {
                AppMetrica.Instance.ReportEvent(message, new Dictionary<string, object>{{parameters[0], string.Empty}});
                return;
            }

            // For ["a", "b", "c"]: "c" becomes the value, giving {b: c}, and then the loop wraps
            // it as {a: {b: c}}. Both RemoveAt calls shorten the caller's own list.
            var lastParam = parameters.Last();
            parameters.RemoveAt(parameters.Count - 1);
            var nestedParams = new Dictionary<string, object>{{parameters.Last(), lastParam}};
            parameters.RemoveAt(parameters.Count - 1);
            if (!parameters.IsNullOrEmpty())
            {
                for (var index = parameters.Count - 1; index >= 0; index--)
                {
                    var innerParams = nestedParams;
                    nestedParams = new Dictionary<string, object>{{parameters[index], innerParams}};
                }
            }
            AppMetrica.Instance.ReportEvent(message, nestedParams);
        }
    }
}
