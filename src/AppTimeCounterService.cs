using UnityEngine;
using Zenject;

/// <summary>
/// Play time in seconds: this session's, and the total over every session, kept in PlayerPrefs.
/// </summary>
public class AppTimeCounterService : IInitializable, ITickable
{
    private const string TOTAL_TIME_PREFS = "AppTimeCounter.TotalSessionTime";

    public float TotalSessionTimer { get; private set; }
    public float TotalSessionTimerMin => TotalSessionTimer / 60f;
    public float CurrentSessionTimer { get; private set; }

    public void Initialize()
    {
        TotalSessionTimer = PlayerPrefs.GetFloat(TOTAL_TIME_PREFS, 0f);
    }

    public void Tick()
    {
        CurrentSessionTimer += Time.deltaTime;
        TotalSessionTimer += Time.deltaTime;
        PlayerPrefs.SetFloat(TOTAL_TIME_PREFS, TotalSessionTimer);
    }
}
