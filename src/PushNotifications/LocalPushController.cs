/*
 * Schedules local notifications when the app goes to the background and cancels all pending ones
 * when it comes back. Debug builds use the test schedules instead of the production ones. Sale
 * reminders are added only while a sale is active, and they are timed from the sale's remaining
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Zenject;

namespace PushNotifications
{
    public class LocalPushController : PushController
    {
        [Inject]
        private SaleController _saleController;

        private void CreatePushes()
        {
            if (Debug.isDebugBuild)
                CreateTestPushes();
            else
                CreateWorkPushes();
        }

        /// <summary>
        /// Does nothing when no sale is active.
        /// </summary>
        public void CreateSalePushes()
        {
            if (!_saleController.SaleIsActive)
                return;

            if (Debug.isDebugBuild)
                CreateTestSalePushes();
            else
                CreateWorkSalePushes();
        }

        private void OnApplicationPause(bool isPaused)
        {
            // Nothing is scheduled or cancelled until the base controller reports it is initiated.
            if (!IsInitiated)
                return;

            if (isPaused)
            {
                CreatePushes();
                CreateSalePushes();
            }
            else
                CancelAllLocalNotifications();
        }

        private void CreateTestSalePushes()
        {
            var title = _localizationController.GetText("Common.AppName");

            var body = GetPushBody(new List<string>()
            {
                 "Service.Push.Timer60"
            });
            // Debug builds use short offsets: the sixty-minute text 125 s and the ten-minute text
            // 33 s before the sale ends. If less time is left than the offset, the date lands
            // before now.
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(_saleController.TimeToEndOfSale - 125));

            body = GetPushBody(new List<string>()
            {
                 "Service.Push.Timer10"
            });
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(_saleController.TimeToEndOfSale - 33));
        }

        private void CreateWorkSalePushes()
        {
            var title = _localizationController.GetText("Common.AppName");

            var body = GetPushBody(new List<string>()
            {
                 "Service.Push.Timer10"
            });
            // The ten-minute text fires 600 s before the end: with 21600 s left, that is 21000 s
            // from now.
            CreateLocalPush(title, body, DateTime.Now.AddSeconds(_saleController.TimeToEndOfSale - 600));

            body = GetPushBody(new List<string>()
            {
                 "Service.Push.Timer60"
            });
            // Integer division rounds down to whole minutes: 3659 s left gives 60 − 60 = 0
            // minutes, so it fires now rather than 59 s from now.
            CreateLocalPush(title, body, DateTime.Now.AddMinutes(_saleController.TimeToEndOfSale  / 60 - 60));
        }
    }
}
