// Stand-in for the AppMetrica analytics SDK: each event is printed and kept in Events, nothing is sent.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();

    /// <summary>
    /// Every reported event as printed ("name {json parameters}"), oldest first; tests read it.
    /// </summary>
    public static readonly List<string> Events = new List<string>();

    static AppMetrica()
    {
        UnityEngine.Engine.OnReset += Events.Clear;
    }

    public void ReportEvent(string message)
    {
        Keep(message);
    }

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        Keep(message + " " + JsonConvert.SerializeObject(parameters));
    }

    private static void Keep(string line)
    {
        Events.Add(line);
        Console.WriteLine("[AppMetrica] " + line);
    }
}
