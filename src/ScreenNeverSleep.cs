using UnityEngine;
using Zenject;

/// <summary>
/// Keeps the screen on while the game runs.
/// </summary>
public class ScreenNeverSleep : IInitializable
{
    public void Initialize()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
