/*
 * Static shortcut that exposes the shared LGMediationAdService singleton as MediationAdService.
 */
using ByteDance.Union;
using UnityEngine;

public class LGSDKAd
{
    /// <summary>
    /// 广告服务实例
    /// </summary>
    public static LGMediationAdService MediationAdService => Singeton<LGMediationAdService>.Instance;
}
