using UnityEngine;

/// <summary>
/// Reminder notification. The player's permission is kept in PlayerPrefs, so it survives restarts
/// (StatusManager.Reset's PlayerPrefs.DeleteAll clears it too). AddNotification schedules a local
/// notification through the app's Android plugin and returns false when permission is missing or
/// the device has no such plugin.
/// </summary>
public class LocaleNotificationManager : SingletonMonoBehaviour<LocaleNotificationManager>
{
    private const string ST_PERMIT = "notificationPermit";
    private const string NOTIFICATION_CLASS = "net.renrolix.goriojump.LocaleNotification";

    /// <summary>
    /// 通知が許可されているか
    /// </summary>
    public bool IsPermit()
    {
        return PlayerPrefs.GetInt(ST_PERMIT, 0) == 1;
    }

    /// <summary>
    /// 通知を許可する
    /// </summary>
    public void PermitNotification()
    {
        PlayerPrefs.SetInt(ST_PERMIT, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// sec秒後に通知を出す
    /// </summary>
    public bool AddNotification(string message, int sec)
    {
        if (!IsPermit())
        {
            return false;
        }
        // Any JNI failure, a missing plugin class included, is swallowed and reported as false.
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass notification = new AndroidJavaClass(NOTIFICATION_CLASS);
            notification.CallStatic("sendNotification", activity, message, sec);

            notification.Dispose();
            unityPlayer.Dispose();
            return true;
        }
        catch
        {
        }
        return false;
    }
}
