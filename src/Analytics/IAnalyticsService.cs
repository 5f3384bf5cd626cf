/*
 * Declares one logging call: a message plus an optional parameter list, null by default.
 */
using System.Collections.Generic;

namespace Analytics
{
    public interface IAnalyticsService
    {
        void LogEvent(string message, List<string> parameters = null);
    }
}
