/// <summary>
/// Lost-connection message kinds: none 0, buy 1, then restore 2, transition 3 and watchAds 4.
/// </summary>
public enum LostInternetMessage
{
	none = 0,
	buy = 1,
	restore,
	transition,
	watchAds
}
