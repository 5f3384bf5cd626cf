/// <summary>
/// Friend character names; none comes first and is the default value 0.
/// </summary>
public enum FriendCharactersId
    {
        none,
        Shurup,
        Sazhik,
        Lapochka,
        Gonzo,
        Noodick,
        Mustard
    }
