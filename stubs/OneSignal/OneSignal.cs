// Stand-in for the OneSignal push SDK 1.x: registration and purchases are recorded in memory and printed; no notification ever arrives.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public delegate void IdsAvailable(string playerID, string pushToken);

    private static string playerId;

    /// <summary>Every call recorded, in order, as printed.</summary>
    public static readonly List<string> Recorded = new List<string>();

    public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate, bool autoRegister)
    {
        // one player id an install, as the SDK keeps it on the device
        playerId = "player-" + SystemInfo.deviceUniqueIdentifier;
        Record("initialized for app " + appId + ", device " + playerId + (autoRegister ? ", registered for push" : string.Empty));
    }

    /// <summary>Hands over this device's id and push token (null before Init).</summary>
    public static void GetIdsAvailable(IdsAvailable inIdsAvailableDelegate)
    {
        inIdsAvailableDelegate(playerId, playerId == null ? null : "stand-in-push-token-" + playerId);
    }

    public static void RegisterForPushNotifications()
    {
        Record("registered for push");
    }

    public static void SendPurchase(double amount)
    {
        Record("purchase " + amount);
    }

    private static void Record(string line)
    {
        Recorded.Add(line);
        Debug.Log("OneSignal: " + line);
    }
}
