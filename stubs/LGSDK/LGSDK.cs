// Stand-in for the LG SDK (ByteDance.Union): the ad, analytics and real-name services of the mobile
// SDK, which cannot run here. Init succeeds, AppLogService records and logs each event, a reward
// video loads on the next frame and, when shown, plays to its end through the delegates the game
// set; the real-name callback is raised only when a test asks for it. Not the SDK's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGInitSuccessInfo { }

    public static class LGSDKCore
    {
        public static LGAppLogService AppLogService { get; } = new LGAppLogService();

        public static void Init(Action<LGInitSuccessInfo> onSuccess, Action<int, string> onFail)
        {
            Debug.Log("[LGSDK] Init");
            onSuccess?.Invoke(new LGInitSuccessInfo());
        }
    }

    public class LGAppLogService
    {
        /// <summary>Every event sent, in order: its name and its JSON parameters.</summary>
        public readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

        public void OnEventV3(string eventName, string paramsJson)
        {
            Events.Add(new KeyValuePair<string, string>(eventName, paramsJson));
            Debug.Log("[LGSDK] event " + eventName + " " + paramsJson);
        }

        public string GetDid() => "local-device";
    }

    public class LGAntiAddictionResult
    {
        public bool AutoPopup;
        public long CanPlayTime;
    }

    public static class LGAbsRealName
    {
        public static Action<LGAntiAddictionResult> GlobalAntiAddictionCallback;

        /// <summary>What the SDK does when its anti-addiction check fires; only a test calls it.</summary>
        public static void TriggerAntiAddiction(LGAntiAddictionResult result) => GlobalAntiAddictionCallback?.Invoke(result);
    }

    public static class Log
    {
        public static void D(string message) => Debug.Log("[LGSDK] " + message);
    }

    public class Singeton<T> where T : new()
    {
        static T s_Instance;
        public static T Instance => s_Instance == null ? s_Instance = new T() : s_Instance;
    }

    public class LGRewardVideoAdRequestParams
    {
        public string android_AdId;
        public string ios_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;
        public string userID;
        public string rewardName;
        public int rewardAmount;
    }

    public abstract class LGAbsRewardVideoAd
    {
        public Action<int, string> OnLoadError;
        public Action OnRewardAdLoaded;
        public Action OnRewardAdCached;
        public Action OnAdShow_Interaction;
        public Action OnAdClose_Interaction;
        public Action OnVideoError_Interaction;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;
        public Action OnAdClick_Interaction;
        public Action Android_OnSkippedVideo_Interaction;
        public Action Android_OnVideoComplete_Interaction;

        public abstract void LoadRewardAd(LGRewardVideoAdRequestParams adRequestParams);
        public abstract void ShowRewardAd();
    }

    public class LGAndroidRewardVideoAd : LGAbsRewardVideoAd
    {
        LGRewardVideoAdRequestParams m_Params;

        public override void LoadRewardAd(LGRewardVideoAdRequestParams adRequestParams)
        {
            m_Params = adRequestParams;
            Debug.Log("[LGSDK] load reward video " + adRequestParams.android_AdId);
            Action<float> loaded = null;
            loaded = _ =>
            {
                Engine.Updating -= loaded;
                OnRewardAdLoaded?.Invoke();
                OnRewardAdCached?.Invoke();
            };
            Engine.Updating += loaded;
        }

        public override void ShowRewardAd()
        {
            Debug.Log("[LGSDK] show reward video");
            OnAdShow_Interaction?.Invoke();
            OnRewardAdVerify_Interaction?.Invoke(true, m_Params?.rewardAmount ?? 0, m_Params?.rewardName);
            Android_OnVideoComplete_Interaction?.Invoke();
            OnAdClose_Interaction?.Invoke();
        }
    }

    public abstract class LGAbsFullScreenVideoAd { }
    public class LGAndroidFullScreenVideoAd : LGAbsFullScreenVideoAd { }
    public abstract class LGAbsBannerAd { }
    public class LGAndroidBannerAd : LGAbsBannerAd { }
    public abstract class LGAbsSplashAd { }
    public class LGAndroidSplashAd : LGAbsSplashAd { }

    public class LGAndroidAdTools
    {
        /// <summary>The last value the game set; personalised ads are on while it is false.</summary>
        public static bool PersonalizedAdsBlocked { get; private set; }

        public void BlockPersonalizedAds(bool block)
        {
            PersonalizedAdsBlocked = block;
            Debug.Log("[LGSDK] BlockPersonalizedAds " + block);
        }
    }
}
