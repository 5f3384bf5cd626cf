/// <summary>
/// Hat choices: none is 0 and the default, then Pirate and Doctor.
/// </summary>
public enum HatsId
    {
        none,
        Pirate,
        Doctor
    }
