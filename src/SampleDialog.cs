/*
 * Shows the cricket collection for one quality tier at a time, together with the current
 * collection reward task. Start plays the entrance animation and then fades in the item list.
 * InitUI rebuilds the item list whenever mCurQuality changes, then calls RefreshTask to update the
 * counters and the reward button. The player's collection data comes from UserModel, and the
 * cricket and task tables come from StaticDataInterface.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SampleDialog : BaseDialog
{
    public Transform mScrollRoot;
    public GameObject mCricketItem;
    public Image mQualityIcon;
    public Text mRewardGold;
    public Text mCurNumber;
    public Text mAllNumber;
    public Text mTaskNumber;
    public Text mTaskProgress;
    public Image mTaskSlider;
    public GameObject mLeftButton;
    public GameObject mRightButton;
    public GameObject mBottomObj;
    public Image mButtonBg;
    public Image mButtonIcon;
    public SampleAnim mUIAinm;

    private int mCurQuality = 0;
    private List<SampleItem> mSampleItems = new List<SampleItem>();

    void Start()
    {
        // The screen opens on quality 7, the top of the range that the left and right buttons
        // allow.
        mCurQuality = 7;
        InitUI();

        float allDelayTime = mUIAinm.PlayAnim();
        for (int i = 0; i < mSampleItems.Count; i++)
        {
            // The integer division i / 4 groups items in fours. With allDelayTime 1.0, items 0–3
            // start at 1.0, items 4–7 at 1.1, and items 8–11 at 1.2.
            mSampleItems[i].gameObject.AddComponent<CustomAnimCompoent>().FadeInAll(0.1f, allDelayTime + i / 4 * 0.1f);
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitUI()
    {
        //设置当前查看的蟋蟀品质
        UnityHelper.UpdateSprite(Constant.res_path_cricket_quality + "txt_pin_" + mCurQuality, mQualityIcon);
        mQualityIcon.SetNativeSize();

        //清理原始数据
        for (int i = 0; i < mSampleItems.Count; i++)
        {
            // InitUI runs again on every quality change, so the items built for the previous
            // quality must be destroyed before new ones are added.
            Destroy(mSampleItems[i].gameObject);
        }

        mSampleItems.Clear();

        //获取当前品质的蟋蟀
        List<Static_Cricket_t> allCrickets = StaticDataInterface.Crickets.GetCricketsByQuality(mCurQuality);
        for (int i = 0; i < allCrickets.Count; i++)
        {
            GameObject sampleItemObj = Instantiate(mCricketItem);
            sampleItemObj.transform.SetParent(mScrollRoot);
            sampleItemObj.transform.localScale = Vector3.one;
            SampleItem item = sampleItemObj.gameObject.GetComponent<SampleItem>();
            item.InitItem(allCrickets[i].ID);
            mSampleItems.Add(item);
        }

        // The left button raises the quality and the right button lowers it. Hiding each button at
        // its end keeps mCurQuality within 1 to 7.
        mLeftButton.SetActive(mCurQuality < 7);
        mRightButton.SetActive(mCurQuality > 1);
        RefreshTask();
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    private void RefreshTask()
    {
        // If no task matches the player's current reward ID, the bottom panel is hidden and none
        // of the counters are updated.
        Static_Sample_t taskInfo = StaticDataInterface.Sample.GetSample(UserModel.Instance.mSampleRewardID);
        if (taskInfo == null)
        {
            mBottomObj.SetActive(false);
            return;
        }
        else
        {
            mBottomObj.SetActive(true);
        }

        int progress = taskInfo.Progress;
        int allCrickets = StaticDataInterface.Crickets.GetCount();
        List<Static_Cricket_t> qualityCrickets = StaticDataInterface.Crickets.GetCricketsByQuality(mCurQuality);

        mAllNumber.text = UserModel.Instance.mSampleCrickets.Count + "/" + allCrickets;
        mCurNumber.text = GetSampleByQuality(mCurQuality) + "/" + qualityCrickets.Count;
        mTaskNumber.text = progress.ToString();
        mTaskProgress.text = UserModel.Instance.mSampleCrickets.Count + "/" + progress;
        // The fill is the collected count divided by the task target, so 3 collected out of a
        // target of 10 gives 0.3.
        mTaskSlider.fillAmount = (float) UserModel.Instance.mSampleCrickets.Count / (float) progress;
        mRewardGold.text = taskInfo.RewardGold.ToString();

        Color nowColor = new Color(1, 1, 1, 1);
        // The reward button is dimmed to half alpha until the collected count reaches the task
        // target.
        if (UserModel.Instance.mSampleCrickets.Count < progress)
        {
            nowColor = new Color(1, 1, 1, 0.5f);
        }

        mButtonBg.color = nowColor;
        mButtonIcon.color = nowColor;
    }

    private int GetSampleByQuality(int quality)
    {
        // Quality is compared as an absolute value, so -3 counts the same crickets as 3.
        quality = Mathf.Abs(quality);
        int sample = 0;
        foreach (var keyValuePair in UserModel.Instance.mSampleCrickets)
        {
            // Each collected cricket ID is looked up in the static table and counted when its
            // quality matches.
            if (StaticDataInterface.Crickets.GetCricket(keyValuePair.Key).Quality == quality)
            {
                sample++;
            }
        }

        return sample;
    }

    void Update()
    {
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "previous":
                // "previous" moves to a higher quality and "next" to a lower one, and each
                // rebuilds the list.
                mCurQuality++;
                InitUI();
                break;
            case "next":
                mCurQuality--;
                InitUI();
                break;
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "reward":
                ApiHelper.ReceiveSampleReward((int errCode) =>
                {
                    // A nonzero error code ends the callback silently, with no tip and no refresh.
                    if (errCode != 0)
                    {
                        return;
                    }

                    DialogManager.Instance.AddTipDialog("领取奖励成功");
                    RefreshTask();
                });
                break;
        }
    }
}
