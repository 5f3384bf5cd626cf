// Stand-in for the OneSignal push SDK: calls are printed, no server is reached, no push ever arrives.
using System;
using System.Collections.Generic;

public static class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static event Action<OSPermissionStateChanges> permissionObserver;
    public static event Action<OSSubscriptionStateChanges> subscriptionObserver;
    public static event Action<OSEmailSubscriptionStateChanges> emailSubscriptionObserver;

    /// <summary>
    /// Empty here; the real SDK sets its logging and on-screen alert levels.
    /// </summary>
    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
    {
    }

    public static void SetRequiresUserPrivacyConsent(bool required)
    {
    }

    public static Builder StartInit(string appId)
    {
        return new Builder();
    }

    public static void SendTag(string key, string value)
    {
        Console.WriteLine($"[OneSignal] tag {key}={value}");
    }

    /// <summary>
    /// The stand-in device has not been asked, so pushes are not authorized.
    /// </summary>
    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        return new OSPermissionSubscriptionState();
    }

    public class Builder
    {
        /// <summary>
        /// Both handlers are dropped, so none is ever called; the real SDK calls them when a
        /// notification is received or opened.
        /// </summary>
        public Builder HandleNotificationReceived(Action<OSNotification> handler) => this;

        public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) => this;

        public void EndInit()
        {
            Console.WriteLine("[OneSignal] init: no server, no push will arrive");
        }
    }
}

public enum OSNotificationPermission { NotDetermined, Denied, Authorized }

public class OSPermissionState
{
    public OSNotificationPermission status;
}

public class OSPermissionSubscriptionState
{
    public OSPermissionState permissionStatus = new OSPermissionState();
}

public class OSPermissionStateChanges
{
    public OSPermissionState from, to;
}

public class OSSubscriptionState
{
    public string userId;
    public bool subscribed;
}

public class OSSubscriptionStateChanges
{
    public OSSubscriptionState from, to;
}

public class OSEmailSubscriptionState
{
    public string emailUserId, emailAddress;
}

public class OSEmailSubscriptionStateChanges
{
    public OSEmailSubscriptionState from, to;
}

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
    public OSNotificationAction action;
}
