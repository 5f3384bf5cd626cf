/*
 * Logging contract with four Log overloads that combine an optional tag and color, and an OnLog
 * event carrying a string.
 */
using UnityEngine;

public interface IDebugService : Zenject.IInitializable, System.IDisposable
    {
        event System.Action<string> OnLog;

        void Log(string message);
        void Log(string message, Color color);
        void Log(string tag, string message);
        void Log(string tag, string message, Color color);
    }
