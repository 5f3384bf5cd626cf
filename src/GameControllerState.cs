/// <summary>
/// Controller states NotInit, Inited, InProgress and Finished are numbered 0 to 3, so NotInit is
/// the default.
/// </summary>
public enum GameControllerState
    {
        NotInit,
        Inited,
        InProgress,
        Finished
    }
