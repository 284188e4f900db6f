using UnityEngine;
using System.Runtime.InteropServices;

public class LocalNotification_iOS
{
    // Explicit declaration of native methods to be called
    // This method registers a local notification with the given string array
    [DllImport("__Internal")]
    private static extern void registerLocalNotification(string[] obj);

    // This method cancels local notification by key
    [DllImport("__Internal")]
    private static extern void cancelLocalNotificationWithKey(string key);

    // Set Local Notification push message
    public static void setLocalNotification(string[] jsonStr)
    {
        // The native symbols exist only in the iOS player, so on other platforms this does
        // nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Logger.Log("LocalNoti_iOS registerLocalNotification " + jsonStr);
            LocalNotification_iOS.registerLocalNotification(jsonStr);
        }
    }

    // Cancel Local Notification push message by key
    public static void cancelLocalNotification(string key)
    {
        // Same platform guard as registration; elsewhere cancelling does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Logger.Log("LocalNoti_iOS cancelLocalNotification " + key);
            // On the iOS player a null key throws here before the native call.
            LocalNotification_iOS.cancelLocalNotificationWithKey(key.ToString());
        }
    }
}
