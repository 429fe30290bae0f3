/*
 * Keeps one reward-video ad from the LGSDK mediation service loaded and shows it on request. A
 * repeating scheduler started in Awake calls LoadAd whenever no ad is loading or ready. LoadAd's
 * callbacks update those two flags and, once the ad is loaded, attach the playback handlers.
 * ShowRewardAd stores the caller's callback and position, then either answers at once or plays the
 * ad. Each playback outcome goes through Invoke, which clears the ad state before reporting the
 * close type, so the scheduler can load a fresh ad afterward.
 */
using ByteDance.Union;
using SydaVan.Core;
using System;
using UnityEngine;

public class AdManager : CustomBehaviour
    {
        /// <summary>
        /// Set by the most recent Awake; a second AdManager would replace the first one here.
        /// </summary>
        public static AdManager Instance;

        private void Awake()
        {
            AdManager.Instance = this;
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
            // The scheduled check returns while an ad is loading or ready. This path therefore
            // starts a load only when both flags are false, for example after Invoke or a load
            // error.
            base.StartScheduler(delegate ()
            {
                if (this.mIsAdReady || this.mIsLoadingAd)
                {
                    return;
                }
                this.LoadAd();
            }, 10f, -1);
        }

        /// <summary>
        /// Forgets the current ad rather than disposing it. Nulling the reference makes a later
        /// OnRewardAdLoaded from that ad fail the identity check in LoadAd. The callback is left
        /// for Invoke to clear.
        /// </summary>
        private void ReleaseAdObject()
        {
            this.mIsLoadingAd = false;
            this.mIsAdReady = false;
            this.mLGAbsRewardVideoAd = null;
            this.mAdPosition = "";
        }

        public void LoadAd()
        {
            // Set before the SDK call, so a scheduler tick during the request sees a load in
            // progress.
            this.mIsLoadingAd = true;
            this.mLGAbsRewardVideoAd = LGSDKAd.MediationAdService.CreateRewardVideoAd();
            // Local copy captured by the loaded handler, so it can tell this request apart from a
            // newer one.
            LGAbsRewardVideoAd rewardVideoAd = this.mLGAbsRewardVideoAd;
            // Clears only the loading flag and leaves the ad unready, so the next scheduler tick
            // retries. The error code is reported as text.
            this.mLGAbsRewardVideoAd.OnLoadError = delegate (int code, string msg)
            {
                this.mIsLoadingAd = false;
                DataAnalyticsManager.Instance.OnRewardVideoSend(code.ToString(), false);
            };
            this.mLGAbsRewardVideoAd.OnRewardAdLoaded = delegate ()
            {
                // A load that ReleaseAdObject dropped may still answer; only the current ad counts.
                if (rewardVideoAd != this.mLGAbsRewardVideoAd)
                {
                    return;
                }
                this.mIsLoadingAd = false;
                this.mIsAdReady = true;
                // Playback handlers are attached only once loading succeeds. The method skips this
                // step if the ad reference is already null.
                this.RegisterRewardVideoAdInteractionListener();
                DataAnalyticsManager.Instance.OnRewardVideoSend("2000", true);
            };
            // A cached ad ends the loading state without marking it ready; readiness comes only
            // from OnRewardAdLoaded.
            this.mLGAbsRewardVideoAd.OnRewardAdCached = delegate ()
            {
                this.mIsLoadingAd = false;
            };
            LGRewardVideoAdRequestParams lgrewardVideoAdRequestParams = new LGRewardVideoAdRequestParams();
            lgrewardVideoAdRequestParams.android_AdId = Config.OHAYOO_AD_ID_ANDROID;
            lgrewardVideoAdRequestParams.ios_AdId = Config.OHAYOO_AD_ID_IOS;
            lgrewardVideoAdRequestParams.videoPlayOrientation = 1;
            lgrewardVideoAdRequestParams.isExpressAd = false;
            lgrewardVideoAdRequestParams.userID = LGSDKCore.AppLogService.GetDid();
            lgrewardVideoAdRequestParams.rewardName = "金币";
            lgrewardVideoAdRequestParams.rewardAmount = 5;
            this.mLGAbsRewardVideoAd.LoadRewardAd(lgrewardVideoAdRequestParams);
            DataAnalyticsManager.Instance.OnRewardVideoRequest();
        }

        public void ShowRewardAd(string adPosition, Action<AdType, AdCloseType> callback)
        {
            // Callback and position are stored before any branch, so even the early-exit paths
            // read them from the fields.
            this.mRewardAdCallback = callback;
            this.mAdPosition = adPosition;
            // With ads disabled, the caller gets FINISHED at once, as if the video had been
            // watched. mAdPosition stays set until the next release.
            if (!Config.AD_ENABLE)
            {
                Action<AdType, AdCloseType> rewardAdCallback = this.mRewardAdCallback;
                if (rewardAdCallback != null)
                {
                    rewardAdCallback(AdType.REWARD, AdCloseType.FINISHED);
                }
                this.mRewardAdCallback = null;
                return;
            }
            // Invoke releases the ad object here and drops any load in progress. Both flags become
            // false, the next scheduler tick starts a new load, and the older request's loaded
            // callback is ignored.
            if (!this.mIsAdReady)
            {
                this.Invoke(AdCloseType.LOAD_FAILED);
                DialogManager.Instance.AddTipDialog("广告正在加载中...");
                return;
            }
            // The result arrives later through the handlers attached in
            // RegisterRewardVideoAdInteractionListener.
            this.mLGAbsRewardVideoAd.ShowRewardAd();
        }

        private void Invoke(AdCloseType closeType)
        {
            // Releases first, so the callback already sees no ad ready. Nulling afterwards means a
            // second outcome for the same show, such as a close after completion, finds no
            // callback and only resets state again.
            this.ReleaseAdObject();
            Action<AdType, AdCloseType> rewardAdCallback = this.mRewardAdCallback;
            if (rewardAdCallback != null)
            {
                rewardAdCallback(AdType.REWARD, closeType);
            }
            this.mRewardAdCallback = null;
        }

        private void RegisterRewardVideoAdInteractionListener()
        {
            if (this.mLGAbsRewardVideoAd == null)
            {
                return;
            }
            this.mLGAbsRewardVideoAd.OnAdShow_Interaction = new Action(this.OnRewardedAdShow);
            this.mLGAbsRewardVideoAd.OnAdClose_Interaction = new Action(this.OnRewardedAdClosed);
            this.mLGAbsRewardVideoAd.OnVideoError_Interaction = new Action(this.OnVideoError);
            this.mLGAbsRewardVideoAd.OnRewardAdVerify_Interaction = new Action<bool, float, string>(this.OnRewardVerify);
            this.mLGAbsRewardVideoAd.OnAdClick_Interaction = new Action(this.OnRewardClick);
            this.mLGAbsRewardVideoAd.Android_OnSkippedVideo_Interaction = new Action(this.Android_OnSkippedVideo);
            this.mLGAbsRewardVideoAd.Android_OnVideoComplete_Interaction = new Action(this.Android_OnVideoComplete);
        }

        private void OnRewardedAdShow()
        {
            Debug.Log("OnRewardedAdShow");
            DataAnalyticsManager.Instance.OnRewardVideoShow(this.mAdPosition);
        }

        private void OnRewardClick()
        {
            Debug.Log("OnRewardClick");
        }

        private void OnRewardedAdClosed()
        {
            Debug.Log("OnRewardClick");
            this.Invoke(AdCloseType.CLOSE);
        }

        private void OnVideoError()
        {
            Debug.Log("OnVideoError");
            this.Invoke(AdCloseType.LOAD_FAILED);
        }

        /// <summary>
        /// Only logs; nothing is granted here. The FINISHED result comes from
        /// Android_OnVideoComplete.
        /// </summary>
        private void OnRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
        {
            Debug.Log("OnRewardVerify : rewardVerify = " + rewardVerify.ToString() + "--rewardAmount = " + rewardAmount + "--rewardName = " + rewardName);
        }

        private void Android_OnVideoComplete()
        {
            Debug.Log("onVideoComplete");
            // Copied before Invoke because ReleaseAdObject resets mAdPosition to an empty string,
            // which analytics would otherwise receive.
            string adPosition = this.mAdPosition;
            this.Invoke(AdCloseType.FINISHED);
            DataAnalyticsManager.Instance.OnRewardVideoShowEnd(adPosition, AdCloseType.FINISHED);
        }

        private void Android_OnSkippedVideo()
        {
            Debug.Log("OnSkippedVideo");
            this.Invoke(AdCloseType.CLOSE);
        }

        private LGAbsRewardVideoAd mLGAbsRewardVideoAd;

        private string mAdPosition;

        private bool mIsLoadingAd;

        private bool mIsAdReady;

        /// <summary>
        /// Holds at most one pending caller. A new ShowRewardAd replaces it, and Invoke clears it
        /// after calling it.
        /// </summary>
        private Action<AdType, AdCloseType> mRewardAdCallback;
    }
