namespace Advertisment
{
	/// <summary>
	/// Banner_bottom is 0, so an unset AdType reads as a bottom banner.
	/// </summary>
	public enum AdType
	{
		Banner_bottom,
		Banner_top,
		Rewarded,
		Nonskipable,
		Skipable,
		Interstitial,
		/// <summary>
		/// The bottom banner under the name the banner controller checks.
		/// </summary>
		Banner = Banner_bottom,
	}
}
