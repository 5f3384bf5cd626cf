using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using Zenject;

namespace PushNotifications
{
    /// <summary>
    /// Local reminders. Pushes are scheduled only after the player agreed to them
    /// (PushRequestConfirm, kept in PlayerPrefs); subclasses decide when to schedule.
    /// </summary>
    public class PushController : MonoBehaviour
    {
        private readonly SerializedPrefsBool _confirmed = new SerializedPrefsBool("PushController.IsAvailable", false);

        [Inject] protected readonly ILocalizationController _localizationController;
        [Inject] private readonly IPushService _pushService;

        public event Action OnPushRequestConfirm;

        public bool IsInitiated { get; private set; }

        public bool IsAvailable => _confirmed.Value;

        private void Start()
        {
            IsInitiated = true;
        }

        public void PushRequestConfirm()
        {
            _confirmed.Value = true;
            OnPushRequestConfirm?.Invoke();
        }

        /// <summary>
        /// Debug builds: two reminders a few minutes ahead, to check them on a device.
        /// </summary>
        protected void CreateTestPushes()
        {
            CreateReturnPushes(TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Reminders to come back one, three and seven days after the game was left.
        /// </summary>
        protected void CreateWorkPushes()
        {
            CreateReturnPushes(TimeSpan.FromDays(1), TimeSpan.FromDays(3), TimeSpan.FromDays(7));
        }

        private void CreateReturnPushes(params TimeSpan[] delays)
        {
            var title = _localizationController.GetText("Common.AppName");
            var bodies = new List<string> { "Service.Push.Return1", "Service.Push.Return2" };
            foreach (var delay in delays)
                CreateLocalPush(title, GetPushBody(bodies), DateTime.Now + delay);
        }

        /// <summary>
        /// The text of one of the given keys, picked at random.
        /// </summary>
        protected string GetPushBody(List<string> keys)
        {
            return _localizationController.GetText(keys.GetRandomItem());
        }

        protected void CreateLocalPush(string title, string body, DateTime fireTime)
        {
            if (IsAvailable)
                _pushService.CreateLocalPush(title, body, fireTime);
        }

        protected void CancelAllLocalNotifications()
        {
            _pushService.CancelAllLocalNotifications();
        }
    }
}
