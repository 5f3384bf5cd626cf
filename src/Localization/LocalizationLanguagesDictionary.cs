/*
 * Maps the device's system language to a two-letter code through a fixed table of five languages.
 * Any other language gives LocalizationConsts.UnknownLanguageCode, which callers check against
 * their own language list.
 */
using System.Collections.Generic;
using Localization.Data;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// The device language as a language code.
    /// </summary>
    public class LocalizationLanguagesDictionary
    {
        private readonly Dictionary<SystemLanguage, string> _codes = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.English, "en" },
            { SystemLanguage.Russian, "ru" },
            { SystemLanguage.German, "de" },
            { SystemLanguage.French, "fr" },
            { SystemLanguage.Spanish, "es" },
        };

        public string GetLanguageCode()
        {
            return _codes.TryGetValue(Application.systemLanguage, out var code) ? code : LocalizationConsts.UnknownLanguageCode;
        }
    }
}
