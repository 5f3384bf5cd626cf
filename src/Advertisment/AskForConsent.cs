using System;
using UnityEngine;
using Zenject;

namespace Advertisment
{
    /// <summary>
    /// Asks the ad network's consent form once; the answer is kept in PlayerPrefs, so later
    /// starts find it.
    /// </summary>
    public class AskForConsent : IAskForConsent
    {
        private const string CONSENT_PREFS = "AskForConsent.Consent";

        [Inject] private readonly AppodealAdBehavior _adNetwork;

        public event Action<bool> OnConsentAnswer;

        public bool ConsentExists => PlayerPrefs.HasKey(CONSENT_PREFS);

        public bool ConsentResult => PlayerPrefs.GetInt(CONSENT_PREFS, 0) == 1;

        public void Ask()
        {
            _adNetwork.AskConsent(Answer);
        }

        private void Answer(bool consent)
        {
            PlayerPrefs.SetInt(CONSENT_PREFS, consent ? 1 : 0);
            OnConsentAnswer?.Invoke(consent);
        }
    }
}
