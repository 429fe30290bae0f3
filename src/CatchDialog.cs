/*
 * Runs one timed cricket-catching round in the scene chosen in UserModel. InitUI loads the scene's
 * quota and countdown, Update counts the time down and spawns VoiceCtrl calls at the scene's
 * "_click" points, and the CatchCricket coroutine hit-tests the call nearest a cast position and
 * sends a catch to the server. mIsCanCatch is the shared switch: clearing it freezes the timer and
 * makes every VoiceCtrl pause, and setting it resumes both. mIsHasGuide also freezes the timer
 * while a tutorial step runs. A round ends with an offer to watch a rewarded ad for more time, the
 * results dialog or a return to the main scene.
 */
using DG.Tweening;
using SydaVan.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CatchDialog : BaseDialog
{
    public CatchCricketScene mCatchCricketScene;
    public CastController mCastCtrl;
    public Image mSceneName;
    public Sprite[] mSceneNameSprite;
    public Text mCatchNumber;
    public Image mCatchProgress;
    public GameObject mButtonClose;
    public Image[] mCatchCricketIcons;

    public List<Transform> mSceneRoots;
    public List<Transform> mScenePoints;
    /// <summary>
    /// Spawn points are the children of the active scene's point root whose names contain "_click",
    /// collected once in InitUI. Normal calls take a random free point; guide calls always take the
    /// last one.
    /// </summary>
    private List<Transform> mVoiceParents = new List<Transform>();
    public GameObject mVoiceWidget;

    private int mCatchNumberValue = 0;
    /// <summary>
    /// Together with mEndOffTime this sets the spawn interval: the spawning window, DownTime minus
    /// mEndOffTime, is split into this many slots.
    /// </summary>
    private int mVoiceNumber = 15;// 虫笼中出现的生物数量
    /// <summary>
    /// Also a hard cap, since AddCricketVoice returns early while this many calls are live.
    /// </summary>
    private int mMaxVoiceCount = 2;// 普通虫笼中最多同时出现的生物数量

    private float mAllDownTime = 0f;
    /// <summary>
    /// Remaining seconds of the round; the progress bar shows it as a fraction of mAllDownTime.
    /// </summary>
    private float mCurDownTime = 0f;
    private float mEndOffTime = 4f;// 停止叫的时间
    /// <summary>
    /// Countdown to the next spawn; it starts as a fraction of a second and is later refilled with
    /// one full spawn interval.
    /// </summary>
    private float mVoiceInterval = 0f;
    /// <summary>
    /// Server-assigned UIDs caught this round. The count is the progress toward mCatchNumberValue,
    /// and the list itself is handed to the info dialogs.
    /// </summary>
    private List<long> mCatchCricketUIDs = new List<long>();
    /// <summary>
    /// Live calls that can be hit-tested; each one removes itself through its destroy callback.
    /// </summary>
    private List<VoiceCtrl> mVoiceCtrlList = new List<VoiceCtrl>();

    private Sequence mSeq;// 特殊笼特效
    public GameObject mSuperCageButton;
    public Image mSuperCageLight;

    public bool mIsHasGuide = false;// 是否有引导在运行
    /// <summary>
    /// Public because every VoiceCtrl polls it each frame to pause or resume itself.
    /// </summary>
    public bool mIsCanCatch = false;

    public Image mGMSampleButton;

    // Use this for initialization
    void Start()
    {
        InitUI();
        AudioManager.Instance.PlayBgMusic("Sound/CatchSceneBg", true, 0.5f);

        // Reports stage code 0 on entry. CatchCricket reports 1, 2 or 3, and OnDestroy reports 4.
        DataAnalyticsManager.Instance.CatchCricket(0);
    }

    // 开始抓虫引导
    public void StartGuideIndex(string index)
    {
        // "1_1" freezes the round, hides the close button, progress bar and super-cage controls,
        // and places a guide call. "1_5" and "1_11" add more guide calls, and "3_5" freezes the
        // round again. Only EndGuideIndex("3_7") clears the flag, and unknown IDs are ignored.
        switch (index)
        {
            case "1_1":
                mIsHasGuide = true;
                mButtonClose.SetActive(false);
                mCatchProgress.transform.parent.gameObject.SetActive(false);
                mSuperCageLight.transform.parent.gameObject.SetActive(false);
                AddGuideCricketVoice(3);
                break;
            case "1_5":
                AddGuideCricketVoice(2);
                break;
            case "1_11":
                AddGuideCricketVoice(2);
                break;
            case "3_5":
                mIsHasGuide = true;
                break;
        }
    }

    public void EndGuideIndex(string index)
    {
        switch (index)
        {
            case "3_7":
                mIsHasGuide = false;
                break;
        }
    }

    private void InitUI()
    {
        // Scene IDs are 1-based. The name sprites, scene roots and point roots are all indexed by
        // ID - 1, so each list needs an entry for every scene.
        Static_Catch_t catchScene = StaticDataInterface.CatchCricket.GetCatchInfo(UserModel.Instance.mCatachSceneID);
        // 抓虫场景
        mSceneName.sprite = mSceneNameSprite[catchScene.ID - 1];
        mCatchNumberValue = catchScene.CatchNumber;

        mAllDownTime = catchScene.DownTime;
        mCurDownTime = mAllDownTime;
        // First spawn delay. For example, DownTime 34 gives (34 - 4) / 34 ≈ 0.88 s before the
        // first call, after which Update refills it with 30 / 15 = 2 s.
        mVoiceInterval = (mAllDownTime - mEndOffTime) / mAllDownTime;

        UpdateCatchNumber();

        mSceneRoots[UserModel.Instance.mCatachSceneID - 1].gameObject.SetActive(true);
        foreach (Transform child in mScenePoints[UserModel.Instance.mCatachSceneID - 1])
        {
            if (child.name.Contains("_click"))
            {
                mVoiceParents.Add(child);
            }
        }

        StartCatch();
        mCastCtrl.InitCast();


        // 特殊笼
        int iSuperCageTimes = StaticDataInterface.Configs.GetIntDataById("SuperCageTimes");
        // The super-cage offer is hidden once the user's super-cage count reaches the configured
        // SuperCageTimes.
        if (UserModel.Instance.mSuperCageTimes >= iSuperCageTimes)
        {
            mSuperCageButton.SetActive(false);
        }
        else
        {
            mSuperCageButton.SetActive(true);
            // The light fades out and back in over 0.5 s each, looping without end. The sequence
            // is kept so OnDestroy can kill it.
            mSeq = DOTween.Sequence();
            mSeq.Append(mSuperCageLight.DOFade(0f, 0.5f).SetEase(Ease.Linear));
            mSeq.Append(mSuperCageLight.DOFade(1f, 0.5f).SetEase(Ease.Linear));
            mSeq.SetLoops(-1);
        }
        mGMSampleButton.gameObject.SetActive(false);
    }

    private void Update()
    {
        // While a guide step runs or catching is stopped, the timer, the spawn countdown and the
        // progress bar all hold.
        if (mIsHasGuide)
        {
            return;
        }
        if (!mIsCanCatch)
        {
            return;
        }

        mCurDownTime -= Time.deltaTime;
        if (mCurDownTime <= 0)
        {
            mCurDownTime = 0f;
            // FinishCatch clears mIsCanCatch, so later frames return early until an ad extension
            // restarts the round.
            FinishCatch();
        }

        // No new calls spawn in the last mEndOffTime seconds of the round.
        if (mCurDownTime >= mEndOffTime)
        {
            mVoiceInterval -= Time.deltaTime;
            if (mVoiceInterval <= 0 && mIsCanCatch)
            {
                mVoiceInterval = (mAllDownTime - mEndOffTime) / mVoiceNumber;
                AddCricketVoice();
            }
        }

        // The fill runs from 1 down to 0 as the round elapses.
        mCatchProgress.fillAmount = mCurDownTime / mAllDownTime;
    }

    private void OnDestroy()
    {
        if (mSeq != null)
        {
            // Kills the endless fade loop so it no longer drives the light image once the dialog
            // is gone.
            mSeq.Kill(false);
        }
        mSeq = null;

        DataAnalyticsManager.Instance.CatchCricket(4);
    }

    private void UpdateCatchNumber()
    {
        // Shown as caught/quota, for example "2/5".
        mCatchNumber.text = $"{mCatchCricketUIDs.Count}/{mCatchNumberValue}";
    }

    // 更新抓到的虫
    private void UpdateCatchCricketIcon(string cricketID)
    {
        // The slot is the catch count minus one, so the first catch fills slot 0 and the icon
        // array needs at least mCatchNumberValue entries.
        mCatchCricketIcons[mCatchCricketUIDs.Count - 1].gameObject.SetActive(true);
        GameFunction.SetCricketInfo(cricketID, null, mCatchCricketIcons[mCatchCricketUIDs.Count - 1], null, null, null);
    }

    // 添加引导虫
    private void AddGuideCricketVoice(int voiceIndex)
    {
        // Guide calls always go to the last spawn point, whether or not it already holds a call,
        // which keeps tutorial placement fixed.
        List<Transform> ignorePoints = new List<Transform>();
        foreach (Transform item in mVoiceParents)
        {
            ignorePoints.Add(item);
        }
        GameObject cricketVoice = Instantiate(mVoiceWidget);
        cricketVoice.transform.SetParent(ignorePoints[ignorePoints.Count - 1]);
        cricketVoice.transform.localScale = Vector3.one;
        cricketVoice.transform.localPosition = new Vector3(0f, 0f, -5f);
        VoiceCtrl voiceCtrl = cricketVoice.GetComponent<VoiceCtrl>();
        mVoiceCtrlList.Add(voiceCtrl);
        // The lifetime is mMaxVoiceCount spawn intervals. For example, 30 s of spawning over 15
        // calls gives 2 s per interval, so 4 s, before VoiceCtrl adds its own offset.
        float destoryTime = (mAllDownTime - mEndOffTime) / mVoiceNumber * mMaxVoiceCount;// 虫叫存在的时间
        // The callback drops the call from the hit-test list when it expires or is destroyed.
        voiceCtrl.InitGuideVoice(this, voiceIndex, destoryTime, () =>
        {
            mVoiceCtrlList.Remove(voiceCtrl);
        });
    }

    // 添加虫
    private void AddCricketVoice()
    {
        // 虫叫小于最大同时出现数时才继续
        if (mVoiceCtrlList.Count >= mMaxVoiceCount)
        {
            return;
        }

        // 筛选没有虫叫的位置
        List<Transform> ignorePoints = new List<Transform>();
        // A point is free only when it has no child. A call parented to a point occupies it until
        // its GameObject is destroyed, including the fade-out time after expiry.
        for (int i = 0; i < mVoiceParents.Count; i++)
        {
            if (mVoiceParents[i].childCount <= 0)
            {
                ignorePoints.Add(mVoiceParents[i]);
            }
        }
        int randomIndex = UnityHelper.RandomRange(0, ignorePoints.Count);
        GameObject cricketVoice = Instantiate(mVoiceWidget);
        cricketVoice.transform.SetParent(ignorePoints[randomIndex]);
        cricketVoice.transform.localScale = Vector3.one;
        cricketVoice.transform.localPosition = new Vector3(0f, 0f, -5f);
        VoiceCtrl voiceCtrl = cricketVoice.GetComponent<VoiceCtrl>();
        mVoiceCtrlList.Add(voiceCtrl);
        float destoryTime = (mAllDownTime - mEndOffTime) / mVoiceNumber * mMaxVoiceCount;// 虫叫存在的时间

        // InitVoce rolls the call type from the scene's weights, using normal or super weights
        // depending on the cage.
        voiceCtrl.InitVoce(this, destoryTime, () =>
        {
            mVoiceCtrlList.Remove(voiceCtrl);
        });
    }

    // 开始抓虫
    private void StartCatch()
    {
        // Besides unfreezing this dialog's timer, the flag is polled by every VoiceCtrl, which
        // resumes its sound and rings when the flag turns true.
        mIsCanCatch = true;
    }

    // 停止抓虫
    private void StopCatch()
    {
        mIsCanCatch = false;
    }

    // 完成抓虫
    private void FinishCatch()
    {
        StopCatch();
        // Below the quota, a rewarded ad is offered. Watching it refills the timer to the full
        // DownTime and resumes the round; declining goes to the results.
        if (mCatchCricketUIDs.Count < mCatchNumberValue)
        {
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_CatchTime);
            string dialog_content = $"未达到捕捉次数上限，是否要观看广告增加时长?";
            DialogManager.Instance.AddPopDialog(dialog_content, () =>
            {
                GameFunction.ShowRewardAd(DataConstant.AdPosition_CatchTime, () =>
                {
                    mCurDownTime = mAllDownTime;
                    StartCatch();
                });
            }, () =>
            {
                ShowCatchCrickets();
            }, "", "");
        }
        else
        {
            ShowCatchCrickets();
        }
    }

    // 显示捕捉到的虫子
    private void ShowCatchCrickets()
    {
        // With nothing caught, the results are skipped and the game returns straight to the main
        // scene.
        if (mCatchCricketUIDs.Count <= 0)
        {
            DialogManager.Instance.DestroyAllDialog();
            GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);
        }
        else
        {
            // isFinish true marks this as the end-of-round view, unlike the per-catch dialog that
            // CatchCricket opens with isFinish false.
            Dictionary<string, object> dic = new Dictionary<string, object>
            {
                { "catchCrickets", mCatchCricketUIDs },
                { "isFinish", true },
                { "isSuperCage", UserModel.Instance.mIsSuperCage }
            };
            DialogManager.Instance.CreateDialog("UI/CatchCricket/CatchCricketInfoDialog", dic);
        }
    }

    // 是否抓到虫
    public int IsCatchCricket(Vector3 pos)
    {
        // Finds the call nearest to pos in the XY plane, because the Vector2 conversion drops z.
        // With the start value 99, an empty list leaves voiceIndex at -1.
        float minDistance = 99;
        int voiceIndex = -1;
        for (int i = 0; i < mVoiceCtrlList.Count; i++)
        {
            float distance = Vector2.Distance(mVoiceCtrlList[i].transform.position, pos);
            if (minDistance > distance)
            {
                minDistance = distance;
                voiceIndex = i;
            }
        }

        // The hit radius is 1 world unit normally and 3 in a super cage. For example, a call 2
        // units away counts as a hit only in a super cage.
        float num = UserModel.Instance.mIsSuperCage ? 3 : 1;
        if (minDistance > num)
        {
            return -1;
        }

        // The index points into mVoiceCtrlList and is valid only until that list changes.
        return voiceIndex;
    }

    // 发送信息抓虫
    public IEnumerator CatchCricket(Vector3 pos, float delayTime)
    {
        DataAnalyticsManager.Instance.CatchCricket(1);
        // Catching stops before the wait, so the round timer and every call freeze and nothing
        // expires during the delay.
        StopCatch();
        yield return new WaitForSeconds(delayTime);
        int voiceIndex = IsCatchCricket(pos);
        if (voiceIndex == -1)
        {
            // On a miss, the round resumes and the cast is reset.
            StartCatch();
            mCastCtrl.InitCast();

            DataAnalyticsManager.Instance.CatchCricket(3);
        }
        else
        {
            DataAnalyticsManager.Instance.CatchCricket(2);
            // The call's type index is read before its object is destroyed; this index is what the
            // server receives.
            int cricketIndex = mVoiceCtrlList[voiceIndex].mVoiceIndex;
            Destroy(mVoiceCtrlList[voiceIndex].gameObject);
            // Removing the call now keeps it out of any later hit test, because Destroy takes
            // effect only at the end of the frame. The destroy callback's own Remove later finds
            // nothing and does nothing.
            mVoiceCtrlList.Remove(mVoiceCtrlList[voiceIndex]);

            // Captured before the request so the dialog shows the cage state at the moment of the
            // catch, even if it changes before the reply.
            bool isSupCage = UserModel.Instance.mIsSuperCage;
            ApiHelper.CatchCrickets(cricketIndex, (errCode, cricketUID) =>
            {
                // If the server returns an error, catching resumes and the cast is reset, as
                // after a miss.
                if (errCode != 0)
                {
                    StartCatch();
                    mCastCtrl.InitCast();
                    return;
                }

                mCatchCricketUIDs.Add(cricketUID);
                Dictionary<string, object> dic = new Dictionary<string, object>
                {
                    { "catchCrickets", mCatchCricketUIDs }
                };
                // The dialog gets a callback that resets the cast and resumes only while catches
                // remain. At the quota, nothing here restarts the round.
                if (mCatchCricketUIDs.Count < mCatchNumberValue)
                {
                    Action act1 = () =>
                    {
                        mCastCtrl.InitCast();
                        StartCatch();
                    };
                    dic.Add("callBack", act1);
                }
                else
                {
                    dic.Add("callBack", null);
                }
                dic.Add("cricketPos", pos);
                dic.Add("isFinish", false);
                dic.Add("isSuperCage", isSupCage);
                DialogManager.Instance.CreateDialog("UI/CatchCricket/CatchCricketInfoDialog", dic);
                mCastCtrl.mCatchCastObj.UpdateCage();

                // Invoke looks up ShowCatchCricketInfo by name, so renaming that method silently
                // drops the delayed counter and icon update.
                Invoke("ShowCatchCricketInfo", 2f);
            });
        }
    }

    public void ShowCatchCricketInfo()
    {
        // Looks up the newest UID in UserModel.mCrickets, so that entry has to exist by the time
        // this runs, 2 s after the server reply.
        string cricketID = UserModel.Instance.mCrickets[mCatchCricketUIDs[mCatchCricketUIDs.Count - 1]].ID;
        UpdateCatchNumber();
        UpdateCatchCricketIcon(cricketID);
    }

    private void Exit()
    {
        // With catches left, the player is asked first. Confirming calls
        // ApiHelper.UpdateSuperCage(false) before leaving, and cancelling keeps the round as it
        // is.
        if (mCatchCricketUIDs.Count < mCatchNumberValue)
        {
            string dialog_content = $"还有抓捕次数，确定要直接退出？";
            DialogManager.Instance.AddPopDialog(dialog_content, () =>
            {
                ApiHelper.UpdateSuperCage(false);
                DialogManager.Instance.DestroyAllDialog();
                GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);
            }, () =>
            {

            }, "", "");
        }
        else
        {
            DialogManager.Instance.DestroyAllDialog();
            GameFunction.LoadSceneAsync(Constant.MAIN_SCENE, null, TransitionScene.MaskType.FadeOut);
        }
    }

    // 切换特殊笼
    private void ChangeSuperCage()
    {
        // During a guide the upgrade is free; otherwise a rewarded ad runs first. In both paths a
        // nonzero error code returns without refreshing anything, and success refreshes the cage
        // and shows a tip.
        if (mIsHasGuide)
        {
            Debug.Log("免费超级笼");
            ApiHelper.StartSuperCage((errCode) =>
            {
                if (errCode != 0)
                {
                    return;
                }

                mCastCtrl.mCatchCastObj.UpdateCage();
                DialogManager.Instance.AddTipDialog($"已升级为超级虫笼");
            });
        }
        else
        {
            GameFunction.ShowRewardAd(DataConstant.AdPosition_SuperCatch, () =>
            {
                ApiHelper.StartSuperCage((errCode) =>
                {
                    if (errCode != 0)
                    {
                        return;
                    }

                    mCastCtrl.mCatchCastObj.UpdateCage();
                    DialogManager.Instance.AddTipDialog($"已升级为超级虫笼");
                });
            });
        }
    }

    // button callback
    public void ButtonClick(string parameter)
    {
        // Parameters come from the UI buttons, and unknown ones only play the click sound. The
        // super-cage path shows an ad prompt before ChangeSuperCage.
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                {
                    Exit();
                }
                break;
            case "superCage":
                {
                    GameFunction.OpenAdsTip("superCage", () => ChangeSuperCage(), null);
                }
                break;
            case "GM_sample":
                {
                    DialogManager.Instance.CreateDialog("UI/Sample/SampleDialog");
                }
                break;
        }
    }
}
