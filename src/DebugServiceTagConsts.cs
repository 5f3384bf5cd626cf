/// <summary>
/// String tag constants; ADS and INAPP values add a DEBUG_ prefix, and the other four match their
/// names.
/// </summary>
public static class DebugServiceTagConsts
	{
		public const string ADS = "DEBUG_ADS";
		public const string INAPP = "DEBUG_INAPP";
		public const string EVENT = "EVENT";
		public const string FEEDBACK = "FEEDBACK";
		public const string SMLOC = "SMLOC";
		public const string GAME = "GAME";
	}
