/*
 * Applies app-wide settings once at start: a 60 fps target, single touch, no screen sleep, and no
 * logging outside debug builds. It also keeps its GameObject across scene loads.
 */
using UnityEngine;

public class InitializerComponent : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!Debug.isDebugBuild)
        {
            Debug.unityLogger.logEnabled = false;
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
