/*
 * Holds the player's state as a serializable singleton. Instance creates it lazily and then runs
 * LoadInitData, which calls ApiHelper.LoadLocalData. The Update methods replace whole fields or
 * collections. Those for gold, ads countdown, idle timestamp, shop slots, buildings, task and
 * level progress reward also emit a MessageManager message so views such as MainScene redraw. Init
 * sets per-session flags and is called once loading has filled the fields.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家数据
/// </summary>
[Serializable]
public class UserModel
{
    /// <summary>
    /// 实例
    /// </summary>
    public static UserModel instance;
    /// <summary>
    /// 金币
    /// </summary>
    public long mGold;

    /// <summary>
    /// 商店槽拥有数量
    /// </summary>
    public int mShopSlotNumber;
    /// <summary>
    /// 背包数量
    /// </summary>
    public int mBackpackNumber;
    /// <summary>
    /// 拥有的蛐蛐
    /// </summary>
    public Dictionary<long, MyCricketInfo> mCrickets = new Dictionary<long, MyCricketInfo>();
    /// <summary>
    /// 样本库含有蛐蛐的Id
    /// </summary>
    public Dictionary<string, SampleCricketInfo> mSampleCrickets = new Dictionary<string, SampleCricketInfo>();

    /// <summary>
    /// 建筑
    /// </summary>
    public Dictionary<BuildingType, BuildingInfo> mBuildings = new Dictionary<BuildingType, BuildingInfo>();
    /// <summary>
    /// 最后一次领取挂机收益时间戳
    /// </summary>
    public long mLastReceiveOnHookTimestamp;

    /// <summary>
    /// 挂机奖励金币
    /// </summary>
    public int mOnHookGold;

    /// <summary>
    /// 挂机奖励是否开启
    /// </summary>
    public bool mOnHookIsOpened;
    /// <summary>
    /// Set true by Init; MainScene plays its intro animation while this is true.
    /// </summary>
    public bool mFirstEntryMainScene;
    /// <summary>
    /// Compared against the AdsStayTime config by MainScene to decide whether to open the ads
    /// reward dialog.
    /// </summary>
    public long mAdsRewardDownTime;
    /// <summary>
    /// Set by MainScene once the ads dialog is shown, and cleared when the countdown grows.
    /// </summary>
    public bool mIsShowAdsReward;
    public int mAdsTotalNumber;
    public int mCatachSceneID;

    /// <summary>
    /// 游戏关卡信息
    /// </summary>
    public GameLevelInfo mGameLevelInfo = new GameLevelInfo();
    /// <summary>
    /// 出战蛐蛐信息
    /// </summary>
    public Dictionary<int, OnWarCricketInfo> mOnWarCrickets = new Dictionary<int, OnWarCricketInfo>();
    /// <summary>
    /// 关卡进度奖励
    /// </summary>
    public Dictionary<int, bool> mGameLevelProgressReward = new Dictionary<int, bool>();
    /// <summary>
    /// 当前任务
    /// </summary>
    public TaskInfo mTaskInfo = new TaskInfo();
    /// <summary>
    /// 样本奖励ID
    /// </summary>
    public int mSampleRewardID;

    /// <summary>
    /// 战斗倍数
    /// </summary>
    public int mBattleTimeScaleIndex;

    /// <summary>
    /// 当前战斗的关卡ID
    /// </summary>
    public int mFightingLevelID;

    /// <summary>
    /// 当前引导
    /// </summary>
    public int mGuideGroupID;
    /// <summary>
    /// Reset to 0 with mGuideGroupID in Init and set together with it in UpdateGuide.
    /// </summary>
    public int mGuideIndexID;
    /// <summary>
    /// 已经完成的引导ID
    /// </summary>
    public List<int> mFinishedGuideGroupList = new List<int>();

    public int mBoostMoraleTimes;
    /// <summary>
    /// When true, BattleScene.PreBattle scales the player cricket's hp, momentum and attack by the
    /// AdsAddFightPowerValue percent.
    /// </summary>
    public bool mIsBoostMorale;

    /// <summary>
    /// 签到相关
    /// </summary>
    public int mSignInDayIndex;
    public bool mIsSignIn;

    /// <summary>
    /// 防止主场景唤起任务弹窗以后二级弹窗唤起
    /// </summary>
    public string mNeedOpenDialogName { get; set; }

    public int mSuperCageTimes;
    /// <summary>
    /// Starts true for a new object until UpdateSuperCage sets it.
    /// </summary>
    public bool mIsSuperCage=true;

    // 添加广告增加出售比例
    public bool mAdsPush;

    /// <summary>
    /// instance
    /// </summary>
    public static UserModel Instance
    {
        // The field is assigned before LoadInitData runs, so code inside the local-data load that
        // reads Instance gets this object instead of creating another.
        get
        {
            if (instance == null)
            {
                instance = new UserModel();
                instance.LoadInitData();
            }
            return instance;
        }
        // Replaces the singleton without running LoadInitData.
        set
        {
            instance = value;
        }
    }
    public void Init()
    {
        // Idle rewards count as open when the stored timestamp already yields a positive reward.
        // The first-entry flag is set and the guide position resets to 0, 0.
        this.mOnHookIsOpened = GameFunction.GetOnHookReward(this.mLastReceiveOnHookTimestamp) > 0;
        this.mFirstEntryMainScene = true;
        this.mGuideGroupID = 0;
        this.mGuideIndexID = 0;
    }


    private void LoadInitData()
    {
        ApiHelper.LoadLocalData();
        UnityEngine.Debug.Log("初始化用户数据");
    }

    /**
 * 更新金币值
 */
    public void UpdateGold(long gold)
    {
        // Only an increase shows a gain popup, cast to int: 100 to 250 shows 150. A decrease
        // updates silently, and MSG_UPDATE_GOLD is emitted either way.
        if (gold > this.mGold)
        {
            ShowRewardComponent.Instance.ShowGoldGet((int)(gold - this.mGold));
        }
        this.mGold = gold;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_UPDATE_GOLD);
    }

    /// <summary>
    /// 更新广告倒计时
    /// </summary>
    public void UpdateAdsRewardDownTime(long downTime)
    {
        // A countdown larger than the stored one clears mIsShowAdsReward, which lets MainScene
        // show the ads dialog again.
        if (downTime > this.mAdsRewardDownTime)
        {
            this.mIsShowAdsReward = false;
        }
        this.mAdsRewardDownTime = downTime;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_UPDATE_ADS_DOWN_TIME);
    }

    public void UpdateReceiveAdsTimes(int totalTimes)
    {
        this.mAdsTotalNumber = totalTimes;
    }

    /**
       * 更新挂机奖励领取时间
       */
    public void UpdateOnHookTimestamp(long timestamp)
    {
        // MainScene listens for this message and redraws its idle-gold icon.
        this.mLastReceiveOnHookTimestamp = timestamp;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_UPDATE_ONHOOK_GOLD);
    }

    /// <summary>
    /// 解锁商店槽
    /// </summary>
    /// <param name="number"></param>
    public void UnLockShopSlot(int number)
    {
        this.mShopSlotNumber = number;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_UPDATE_SHOP_SLOT);
    }

    public void UpdateCatchScene(int sceneID)
    {
        this.mCatachSceneID = sceneID;
    }

    public void UpdateCrickets(Dictionary<long, MyCricketInfo> crickets)
    {
        // Stores the passed dictionary itself, so later changes to it by the caller show up here.
        // The same holds for the other collection setters below.
        this.mCrickets = crickets;
    }
    public void UpdateSampleCricket(Dictionary<string, SampleCricketInfo> crickets)
    {
        this.mSampleCrickets = crickets;
    }
    public void UpdateBuildingInfo(Dictionary<BuildingType, BuildingInfo> buildings)
    {
        // The upgrade message makes MainScene redraw building sprites and ornaments.
        this.mBuildings = buildings;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_NOTIFY_UPGRADE_BUILDING);
    }

    public void UpdateGameLevelInfo(GameLevelInfo gameLevelInfo)
    {
        this.mGameLevelInfo = gameLevelInfo;
    }

    public void UpdateOnWarCrickets(Dictionary<int, OnWarCricketInfo> crickets)
    {
        this.mOnWarCrickets = crickets;
    }

    public void UpdateTask(TaskInfo taskInfo)
    {
        this.mTaskInfo = taskInfo;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_UPDATE_TASK);
    }

    public void UpdateSampleReward(int sampleRewardId)
    {
        this.mSampleRewardID = sampleRewardId;
    }

    public void UpdateGuide(int groupID, int guideIndx)
    {
        this.mGuideGroupID = groupID;
        this.mGuideIndexID = guideIndx;
    }

    public void UpdateFinishedGuideGroupIDList(List<int> list)
    {
        this.mFinishedGuideGroupList = list;
    }

    public void UpdateBoostMorale(int times,bool isBoostMorale)
    {
        this.mBoostMoraleTimes = times;
        this.mIsBoostMorale = isBoostMorale;
    }
    public void UpdateSuperCage(int times, bool isSuperCage)
    {
        this.mSuperCageTimes = times;
        this.mIsSuperCage = isSuperCage;
    }

    public void UpdateSignIn(int index,bool isSign)
    {
        this.mSignInDayIndex = index;
        this.mIsSignIn = isSign;
    }

    public void UpdateBattleTimeScaleIndex(int index)
    {
        this.mBattleTimeScaleIndex = index;
    }

    public void UpdateGameLevelProgressReward(Dictionary<int, bool> mProgressReward)
    {
        this.mGameLevelProgressReward = mProgressReward;
        MessageManager.GetInstance().EmitMessage(Constant.MSG_RECEIVE_GAMELEVEL_PROGRESS_REWARD);
    }

    public void UpdateFightGameLevelID(int levelID)
    {

        this.mFightingLevelID = levelID;
    }

    public void UpdateAdsPush(bool v)
    {
        this.mAdsPush=v;
    }
}
