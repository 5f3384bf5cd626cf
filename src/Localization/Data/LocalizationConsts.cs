/*
 * Holds localization string constants: a prefs key for the saved language code, a fallback code,
 * resource paths for the settings files and a per-language text folder.
 */
namespace Localization.Data
{
	public static class LocalizationConsts
	{
        /// <summary>
        /// The {0} placeholder must be filled in before use, as in the folder path below.
        /// </summary>
        public const string GoogleDocUrl = "https://docs.google.com/spreadsheets/d/{0}";
        public const string SavedLanguageCodePrefs = "SAVED_LANGUAGE_CODE";
        public const string UnknownLanguageCode = "Unknown";
        public const string LanguagesSettingsFile = "Localization/Settings/LanguagesSettings";
        public const string ConnectionSettingsFile = "Localization/Settings/ConnectionSettings";
        public const string TextLocalizationFolder = "Localization/Text/{0}";
	}
}
