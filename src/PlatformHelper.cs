/*
 * Opens this app's system permission settings on Android. It calls a static Java method in a
 * custom plugin, passing Unity's current activity and the application identifier.
 */
using UnityEngine;

public class PlatformHelper
{
    /// <summary>
    /// goto configed permissions
    /// </summary>
    public static void GotoAppPermissionSettings()
    {
        // The current activity is fetched from Unity's player class on each call and handed to the
        // plugin.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass PlatformAPI = new AndroidJavaClass("com.garvenor.customplugins.PlatformAPI");
        PlatformAPI.CallStatic("GotoAppPermissionSettings", currentActivity, Application.identifier);
    }

}
