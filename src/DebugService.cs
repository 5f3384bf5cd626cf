using System;
using UnityEngine;

/// <summary>
/// Prints each message as one line (tag first when given) and hands the same line to OnLog,
/// which the cheat console shows. Colours only matter on a device console, so they are dropped.
/// </summary>
public class DebugService : IDebugService
{
    public event Action<string> OnLog;

    public void Initialize()
    {
    }

    public void Dispose()
    {
    }

    public void Log(string message)
    {
        Write(message);
    }

    public void Log(string message, Color color)
    {
        Write(message);
    }

    public void Log(string tag, string message)
    {
        Write($"[{tag}] {message}");
    }

    public void Log(string tag, string message, Color color)
    {
        Write($"[{tag}] {message}");
    }

    private void Write(string line)
    {
        Debug.Log(line);
        OnLog?.Invoke(line);
    }
}
