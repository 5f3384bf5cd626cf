using System;
using System.Collections.Generic;
using Localization.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// Texts from the Resources files named in LocalizationConsts: the language list (the first is
    /// the default) and one key-to-text file per language. Nothing is downloaded. The language is
    /// the saved one, else the device's when listed, else the default.
    /// </summary>
    public class GoogleSheetsLocalizationController : ILocalizationController
    {
        private readonly List<string> _languages;
        private Dictionary<string, string> _texts;

        public event Action<string> OnLocalizationChange;

        public string CurrentLanguageCode { get; private set; }

        public GoogleSheetsLocalizationController()
        {
            _languages = JsonConvert.DeserializeObject<List<string>>(Resources.Load<TextAsset>(LocalizationConsts.LanguagesSettingsFile).text);

            var code = PlayerPrefs.GetString(LocalizationConsts.SavedLanguageCodePrefs, LocalizationConsts.UnknownLanguageCode);
            if (!_languages.Contains(code))
                code = new LocalizationLanguagesDictionary().GetLanguageCode();
            Load(_languages.Contains(code) ? code : _languages[0]);
        }

        public void LocalizationChange(string languageCode)
        {
            PlayerPrefs.SetString(LocalizationConsts.SavedLanguageCodePrefs, languageCode);
            Load(languageCode);
            OnLocalizationChange?.Invoke(languageCode);
        }

        /// <summary>
        /// A key with no text gives the key itself.
        /// </summary>
        public string GetText(string key)
        {
            return key != null && _texts.TryGetValue(key, out var text) ? text : key;
        }

        /// <summary>
        /// The game has no localized prefabs.
        /// </summary>
        public GameObject GetGameObject(string key)
        {
            return null;
        }

        private void Load(string languageCode)
        {
            var file = Resources.Load<TextAsset>(string.Format(LocalizationConsts.TextLocalizationFolder, languageCode));
            _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
            CurrentLanguageCode = languageCode;
        }
    }
}
