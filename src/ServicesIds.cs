/// <summary>
/// Store pages and service keys. This build has no real ones: the values are placeholders.
/// </summary>
public static class ServicesIds
{
    public const string VotingURL = "market://details?id=com.example.game";
    public const string PublucherURL = "market://search?q=pub:Example";
    public const string OneSignalKey = "00000000-0000-0000-0000-000000000000";
    public const string GooglePlayRSAToken = "";
}
