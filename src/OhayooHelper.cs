/*
 * Coroutine that starts SDK initialization and waits for either its success or its failure
 * callback, then installs the anti-addiction handler. Both outcomes set the same flag, so startup
 * continues even when initialization fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ByteDance.Union;

public class OhayooHelper
{
    public static IEnumerator Init()
    {
        bool boolFinished = false;

        LGSDKCore.Init(((lgInitSuccessInfo) =>
        {
            UnityEngine.Debug.Log("ohayoo 初始化成功");
            boolFinished = true;
        }),
        ((errCode, errMsg) =>
        {
            UnityEngine.Debug.Log("ohayoo 初始化失败：" + errMsg);
            boolFinished = true;
        }));

        // WaitUntil checks the flag every frame; if neither callback ever runs, the coroutine
        // never finishes and AntiAddiction is never installed.
        yield return new WaitUntil(() => boolFinished);

        AntiAddiction();
    }

    public static void AntiAddiction()
    {
        LGAbsRealName.GlobalAntiAddictionCallback = (result) => {
            Log.D(string.Format("TriggerAntiAddiction 是否已经自动弹窗：{0}", result.AutoPopup) + string.Format("-- CanPlayTime : {0}", result.CanPlayTime));
            // The application quits only when the SDK reports that it showed its popup
            // automatically; otherwise the result is just logged.
            if (result.AutoPopup)
            {
                Application.Quit();
                Debug.Log("防沉迷弹窗已自动弹出，游戏可关闭应用");
            }
        };
    }
}
