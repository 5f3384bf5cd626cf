/// <summary>
/// Content access kinds with fixed values: Free 0, Ads 1, Inapp 2.
/// </summary>
public enum ContentType
    {
        Free = 0,
        Ads = 1,
        Inapp = 2
    }
