/// <summary>
/// Names three characters with fixed values: karamelka 0, korz 1, kompot 2.
/// </summary>
public enum CharacterId
    {
        karamelka = 0,
        korz = 1,
        kompot = 2
    }
