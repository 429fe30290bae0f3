/*
 * Singleton factory that always builds the Android implementations of rewarded, full-screen,
 * banner and splash ads. It also forwards the player's personalized-ad consent to the Android ad
 * tools.
 */
using UnityEngine;
using ByteDance.Union;

public class LGMediationAdService : Singeton<LGMediationAdService>
{
    /// <summary>
    /// 设置是否允许穿山甲广告获取个性化设置功能
    /// 为了你的应用合规使用广告功能，在应用隐私政策中加入明确告知授权获取设备信息的条款，并取得用户的明确授权，然后通过以下代码关闭个性化广告功能。当然游戏在获得用户明确授权的情况下，可以不参考本接口。
    /// </summary>
    /// <param name="agree">用户是否允许个性化推荐 true=允许 false=关闭</param>
    public void AgreePersonalizedAds(bool agree)
    {
        // The flag is inverted: agree true calls BlockPersonalizedAds(false), and agree false
        // blocks them.
        new LGAndroidAdTools().BlockPersonalizedAds(!agree);
    }

    /// <summary>
    /// 创建激励视频广告实例
    /// </summary>
    /// <returns>激励视频广告实例</returns>
    public LGAbsRewardVideoAd CreateRewardVideoAd()
    {
        // Each call returns a new ad object; nothing is cached here.
        return new LGAndroidRewardVideoAd();
    }

    public LGAbsFullScreenVideoAd CreateFullScreenVideoAd()
    {
        Log.D("CreateFullScreenVideoAd---");
        return new LGAndroidFullScreenVideoAd();
    }

    public LGAbsBannerAd CreateBannerAd()
    {
        Log.D("CreateBannerAd---");
        return new LGAndroidBannerAd();
    }


    public LGAbsSplashAd CreateSplashAd()
    {
        Log.D("CreateSplashAd---");
        return new LGAndroidSplashAd();
    }
}
