// Stand-in for the Appodeal ad network: no ad ever loads; consent is remembered in PlayerPrefs (by AskForConsent).
using System;
using UnityEngine;

namespace Advertisment
{
    /// <summary>
    /// Prints what it is asked. Init reports the network ready; no ad type is ever available.
    /// </summary>
    public class AppodealAdBehavior : IAdBehavior
    {
        public event Action OnAdvertismentInit;
        public event Action<AdType> OnLoaded;
        public event Action<AdType> OnFailedLoad;
        public event Action<AdType> OnClosed;
        public event Action<AdType> OnFinished;
        public event Action<AdType> OnShowed;
        public event Action<AdType> OnClicked;
        public event OnRewardRecievedDelegate OnRewardRecieved;

        public void Init()
        {
            Debug.Log("[Appodeal] init: no ad will load");
            OnAdvertismentInit?.Invoke();
        }

        public bool IsAvailable(AdType adType)
        {
            return false;
        }

        public bool Show(AdType adType, string tag = "")
        {
            Debug.Log($"[Appodeal] show {adType}: no ad loaded");
            return false;
        }

        public void Hide(AdType adType)
        {
            Debug.Log($"[Appodeal] hide {adType}");
        }

        /// <summary>
        /// The consent form of a kids' app: the stand-in answers no (non-personalised ads) at once.
        /// </summary>
        public void AskConsent(Action<bool> onAnswer)
        {
            Debug.Log("[Appodeal] consent form: answered no (non-personalised ads)");
            onAnswer(false);
        }
    }
}
