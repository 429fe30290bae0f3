/*
 * Holds the player's whole saved game state (gold, crickets, buildings, level progress, task,
 * guide and ad counters) as one serializable object, together with the methods that change it. The
 * lazy Instance getter loads the object through PlayerPrefsEx or builds a fresh one with
 * LoadInitData. Init then resets per-session flags and registers the repeating tick that drives
 * the ad, shelf and healing countdowns. Mutators set mServerDataChanged, and CheckSaveData writes
 * the object back only when that flag is set and the start guide group is finished. Crickets are
 * keyed by UID in mCrickets, and battle slots, rewards and tasks reach them through that UID.
 */
using UnityEngine;
using System.Collections.Generic;
using Serialization;
using System;
using SydaVan.Core;

[System.Serializable]
public class ServerData
{
#region Instance

    /// <summary>
    /// Public backing field: reading it directly gives null until Instance has been read or
    /// assigned, and it never triggers Load.
    /// </summary>
    public static ServerData instance;
    public static ServerData Instance
    {
        get
        {
            // The first access loads the data; later accesses return the same object, so all
            // callers share one mutable state.
            if (instance == null)
            {
                instance = Load();
            }
            return instance;
        }
        set
        {
            // Assigning replaces the shared object, and later reads return it without calling
            // Load.
            instance = value;
        }
    }

    private static ServerData Load()
    {
        // Reads the object that CheckSaveData wrote under KEY_USER_SAVE_DATA.
        ServerData serverData = PlayerPrefsEx.GetObject<ServerData>(Constant.KEY_USER_SAVE_DATA);
        // Nothing saved yet means a new game built from config values; LoadInitData also marks it
        // dirty so it is written at the first allowed save.
        if(serverData==null)
        {
            serverData = new ServerData();
            serverData.LoadInitData();
        }
        return serverData;
    }
#endregion
    public long mGold = 0;        // 金币
    public int mShopSlotNumber = 0;   // 售货架个数
    public int mBackpackNumber = 0;   // 背包个数
    public string mNickName = ""; // 昵称
    public int mWinTimes = 0;   // 胜利次数
    public int mLoseTimes = 0;   // 失败次数
    public int mContinuousWinTimes = 0;         // 连续胜利次数
    /// <summary>
    /// Only set at creation and by ReceiveOnHookReward; the reward amount itself is not computed in
    /// this class.
    /// </summary>
    public long mLastReceiveOnHookTimestamp = 0;      // 上次领取挂机奖励的时间戳
    /// <summary>
    /// Counted down by UpdateRecoveCricketDowntime and cut by elapsed seconds in UpdateOffLineDate;
    /// reset to Constant.CRICKET_RECOVER_HP when a heal fires.
    /// </summary>
    public int mRecoverHpDownTime = 0;             // 蛐蛐恢复生命时间
    /// <summary>
    /// UpdateOffLineDate divides the gap between this and TimestampNow by 1000, so these timestamps
    /// are handled as milliseconds.
    /// </summary>
    public long mLastReflashTime = 0;          // 游戏上次刷新时间     离线时间计时
    /// <summary>
    /// Starts at AdsStayTime for a new game, then restarts at AdsDownTime + AdsStayTime whenever it
    /// runs out or an ad reward is claimed.
    /// </summary>
    public long mAdsRewardDownTime = 0;       // 广告奖励倒计时
    /// <summary>
    /// Also serves as the 1-based row that ReceiveAdsReward looks up in the ad reward table.
    /// </summary>
    public int mAdsTotalNumber = 0;        // 看广告总次数

    public int mCatachSceneID = 0;          // 当前捕捉场景
    public int mSampleRewardID = 0;         // 首次杀5只奖励      
    /// <summary>
    /// Stops the healing tick while true; Init clears it, so a fight running when the game closed
    /// is not resumed as a fight.
    /// </summary>
    public bool mFighting = false;           // 是否处于战斗中
    /// <summary>
    /// Level captured when a fight starts; EndFight and ReceiveGameLevelReward read it because
    /// PassGameLevel may already have moved mGameLevelInfo.levelID on.
    /// </summary>
    public int mFightingLevelID = 0;        // 战斗中的关卡ID
    public int mBattleTimeScaleIndex = 0;    // 战斗时间
    public int mGuideGroupID = 0;             // 新手引导组ID
    public int mGuideIndexID = 0;             // 新手引导ID
    public bool mAdsPush = true;              // 是否开启广告推送
    /// <summary>
    /// Daily count mirrored in ReflashDataManager and re-read from there in Init, as is
    /// mSuperCageTimes.
    /// </summary>
    public int mBoostMoraleTimes = 0;           // 提振士气使用次数
    public bool mIsBoostMorale = false;         // 是否开启提振士气
    public int mSuperCageTimes = 0;             // 超级笼子使用次数
    public bool mIsSuperCage = false;           // 是否开启超级笼子
    public int mSignInDayIndex = 0;           // 签到天数Index
    public bool mIsSignIn = false;                // 当日是否已签到
    public string mNextCricketID = "";                     
    public TaskInfo mTaskInfo = new TaskInfo();
    /// <summary>
    /// Key equals MyCricketInfo.UID, issued by GetCricketUniqueID.
    /// </summary>
    public SerializableDictionary<long, MyCricketInfo> mCrickets = new SerializableDictionary<long, MyCricketInfo>();    // 我的蛐蛐信息
    /// <summary>
    /// Per-species totals keyed by static cricket ID; EndRound indexes it through a cricket's ID,
    /// relying on CatchCrickets having created the entry.
    /// </summary>
    public SerializableDictionary<string, SampleCricketInfo> mSampleCrickets = new SerializableDictionary<string, SampleCricketInfo>();    // 样品蛐蛐信息       
    /// <summary>
    /// After LoadInitData it holds one entry per non-None BuildingType, and several methods index
    /// it directly by type.
    /// </summary>
    public SerializableDictionary<BuildingType, BuildingInfo> mBuildings = new SerializableDictionary<BuildingType, BuildingInfo>();       // 场景建造信息       
    public GameLevelInfo mGameLevelInfo = new GameLevelInfo();    // 关卡信息
    /// <summary>
    /// Battle slots 0, 1 and 2 created by LoadInitData; a slot refers to a cricket by UID, and a
    /// UID of 0 marks it empty.
    /// </summary>
    public SerializableDictionary<int, OnWarCricketInfo> mOnWarCrickets = new SerializableDictionary<int, OnWarCricketInfo>();            // 上阵蛐蛐信息

    public SerializableDictionary<int, bool> mGameLevelProgressReward = new SerializableDictionary<int, bool>();     // 关卡进度奖励领取    用于记录历史关卡

    public List<int> mFinishedGuideGroupList = new List<int>();             // 已经完成的引导组列表

    /// <summary>
    /// Dirty flag: mutators set it, and CheckSaveData clears it after a successful write.
    /// </summary>
    public bool mServerDataChanged = false;                             // 用户数据是否改变 true时自动保存


    private void LoadInitData()     // 首次加载用户数据初始化
    {
        mGold = StaticDataInterface.Configs.GetIntDataById("StartGold");
        mShopSlotNumber = StaticDataInterface.ShopSlot.GetFreeSlot();
        mBackpackNumber = StaticDataInterface.Configs.GetIntDataById("StartBackPackNumber");
        mWinTimes = 0;
        mLoseTimes = 0;
        mContinuousWinTimes = 0;
        mCatachSceneID = 1;
        mNickName = "";
        // The offline clock and the on-hook clock both start at creation, so a new player has no
        // offline time or idle reward pending.
        mLastReflashTime = WorldTimeManager.Instance.TimestampNow();
        mAdsRewardDownTime = StaticDataInterface.Configs.GetIntDataById("AdsStayTime");   // 初始奖励时间
        mLastReceiveOnHookTimestamp = mLastReflashTime;
        mAdsTotalNumber = 0;
        mSampleRewardID = 1;
        mBoostMoraleTimes = 0;
        mIsBoostMorale = false;
        mSignInDayIndex = 1;
        mSuperCageTimes = 0;
        mIsSuperCage = false;
        mFighting = false;
        mBattleTimeScaleIndex = 0;
        // Creates the three battle slots, all empty.
        UpdateOnWarCrickets(0,0);
        UpdateOnWarCrickets(1, 0);
        UpdateOnWarCrickets(2, 0);
        mRecoverHpDownTime = 0;

        // No building exists yet, so each UpgradeBuildingLevel call takes its creation branch:
        // level 0, no task progress, and its cricket loop does nothing because mCrickets is empty.
        foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
        {
            if (type != BuildingType.None)
            {
                UpgradeBuildingLevel(type);
            }
        }

        // UpdateGameLevelInfo only fills fields of mGameLevelInfo, so the object is created first.
        mGameLevelInfo = new GameLevelInfo();
        var levelID = StaticDataInterface.Configs.GetIntDataById("StartGameLevelID");
        var groupID = StaticDataInterface.Configs.GetIntDataById("StartGroupLevelID");
        UpdateGameLevelInfo(groupID, levelID);

        mTaskInfo = new TaskInfo();
        mTaskInfo.taskID = StaticDataInterface.Configs.GetIntDataById("StartTaskID");
        mTaskInfo.curTimes = 0;
        mTaskInfo.taskStatus = TaskStatus.Pending;
        mAdsPush = true;

        mServerDataChanged = true;      // 登录立刻保存
        Debug.Log("初始化用户数据");
    }

    /// <summary>
    /// Clears flags that only hold within one session, reloads the daily counters and registers the
    /// countdown callback; the loaded instance must exist first.
    /// </summary>
    public void Init()
    {
        mFighting = false;
        mIsBoostMorale = false;
        mIsSuperCage = false;

        // These values are taken from ReflashDataManager over whatever was saved in this object.
        mIsSignIn = ReflashDataManager.Instance.GetBool(Constant.KEY_SIGN_IN);
        Debug.Log("当前签到："+mIsSignIn);
        mBoostMoraleTimes = ReflashDataManager.Instance.GetInt(Constant.KEY_BOOST_MORALE);
        mSuperCageTimes = ReflashDataManager.Instance.GetInt(Constant.KEY_SUPER_CAGE);

        // Registered with the arguments 1 and -1; each run moves the ad countdown, the shelf sale
        // countdowns and the healing countdown one step.
        SchedulerManager.Instance.Scheduler(()=>{
            // While the world clock is not reported safe the run is skipped, so none of the three
            // countdowns move.
            if(!WorldTimeManager.Instance.IsWorldTimeSafe()){
                return;
            }
            UpdateAdsRewardDownTime();
            UpdateOnShopCricketDownTime();
            UpdateRecoveCricketDowntime();
        },1,-1);
    }

    #region  金币数相关
    public void UpdateGold(int gold)
    {
        // Adds the signed amount, so a negative value spends gold; the balance is not checked
        // here.
        mGold += gold;
        mServerDataChanged = true;
    }
    #endregion

    #region  背包、售货架相关
    /// <summary>
    /// 解锁一个售货架
    /// </summary>
    public void UnLockShopSlot()
    {
        mShopSlotNumber += 1;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 将背包中所有的蛐蛐全部放到售卖架上
    /// </summary>
    public void PutOnAllShopCricket(List<MyCricketInfo> crickets)
    {
        // 获取当前售货架上已占用的位置
        var shopSlotNumber = 0;
        // Counts occupied shelf slots across all owned crickets, not only the ones passed in.
        foreach (var cricket in mCrickets)
        {
            if (cricket.Value.isOnShop)
            {
                shopSlotNumber += 1;
            }
        }
        // 还能上架多少蛐蛐
        var surplus = mShopSlotNumber - shopSlotNumber;
        // 获取蛐蛐相关信息
        for (int i = 0; i < crickets.Count; i++)
        {
            // Crickets are shelved in list order until free slots run out: with 5 slots, 3
            // occupied and 4 candidates, only the first 2 are shelved.
            if (surplus <= 0)
            {
                break;
            }
            PutOnShopCricket(crickets[i].UID);
            surplus -= 1;
        }
        mServerDataChanged = true;
    }

    /// <summary>
    /// 将蛐蛐卖到售货架上
    /// </summary>
    /// <param name="uID">来自蛐蛐信息中的唯一ID</param>
    public void PutOnShopCricket(long uID)
    {
        // Starts the sale countdown from the species' CricketSellDownTime, then pulls the cricket
        // out of any battle slot it holds.
        mCrickets[uID].isOnShop = true;
        mCrickets[uID].sellDownTime = StaticDataInterface.Crickets.GetCricket(mCrickets[uID].ID).CricketSellDownTime;     // 上架售卖时间
        CheckOnWarCricket(uID);     // 上架后检查是否处于战斗状态
        mServerDataChanged = true;
    }

    /// <summary>
    /// 将蛐蛐下架到背包
    /// </summary>
    /// <param name="uID">来自蛐蛐信息中的唯一ID</param>
    public void PutOffShopCricket(long uID)
    {
        // Only clears the flag; sellDownTime keeps its value until the next PutOnShopCricket sets
        // it again.
        mCrickets[uID].isOnShop = false;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 更新所有正在出售中的蛐蛐时间
    /// </summary>
    private void UpdateOnShopCricketDownTime()
    {
        // 遍历已上架蛐蛐列表
        foreach (var cricketInfo in mCrickets)
        {
            // Decrements only while the value is 0 or more, so it runs 2, 1, 0, -1 and then rests
            // at -1, the same value PutOnAllSellCricket writes.
            if (cricketInfo.Value.isOnShop &&
                       cricketInfo.Value.sellDownTime >= 0)
            {
                cricketInfo.Value.sellDownTime -= 1;
            }
        }
        // Notifies and marks the data dirty on every tick, even when nothing is shelved.
        ApiHelper.NotifyCricketInfos();
        mServerDataChanged = true;
    }

    /// <summary>
    /// 将所有售货架上的蛐蛐取消售出弹框
    /// </summary>
    public void PutOnAllSellCricket()
    {
        foreach (var cricket in mCrickets)
        {
            // Moves every running or finished countdown (0 or more) to the resting value -1, which
            // the tick no longer decrements.
            if (cricket.Value.isOnShop &&
                cricket.Value.sellDownTime >= 0)
            {
                cricket.Value.sellDownTime = -1;
            }
        }
        mServerDataChanged = true;
    }

    /// <summary>
    /// 售出蛐蛐，包括上架蛐蛐，将蛐蛐移除
    /// </summary>
    /// <param name="uID">蛐蛐UID</param>
    public void SellCricket(long uID)
    {
        // An unknown UID does nothing and counts no task progress.
        if (!mCrickets.ContainsKey(uID))
            return;
        // Task progress is counted before removal, and CheckOnWarCricket then empties any battle
        // slot still holding the removed UID; no gold is added here.
        CompleteTask(TaskType.SellCricket);
        mCrickets.Remove(uID);      // 移除蛐蛐
        CheckOnWarCricket(uID);     // 检查是否处于战斗状态
        mServerDataChanged = true;
    }
    #endregion

    #region  捕虫相关
    /// <summary>
    /// 获取捕虫蛐蛐ID
    /// </summary>
    /// <param name="voiceIndex"></param>
    /// <returns></returns>
    private string GetNormalCatch(int voiceIndex)
    {
        // 获取场景配置表中的蛐蛐品质，及概率
        Static_Catch_t _info = StaticDataInterface.CatchCricket.GetCatchCricketByVoice(mCatachSceneID, voiceIndex);
        // Both lists come from the catch row for the current scene and voice index, paired by
        // position, so Quality and QualityWeight need the same length.
        List<int> qualityTypes = new List<int>();         // 可捕获品级
        List<float> qualityTypeWeight = new List<float>();      // 对应品级权重
        Utils.ParseStrings(_info.Quality, ref qualityTypes);
        Utils.ParseStrings(_info.QualityWeight, ref qualityTypeWeight);
        // 获取总权重
        float totalWeight = 0;
        for (int i = 0; i < qualityTypeWeight.Count; i++)
        {
            totalWeight += qualityTypeWeight[i];
        }
        // Weighted pick: weights 60, 30 and 10 total 100; a roll of 75 fails the first bound (60),
        // passes the second (90), and selects the second quality.
        float randomValue = UnityHelper.RandomRange(0, totalWeight);
        float curRandomValue = 0;
        int quality = 0;
        // 获取蛐蛐品质
        for (int i = 0; i < qualityTypeWeight.Count; i++)
        {
            if (randomValue <= curRandomValue + qualityTypeWeight[i])
            {
                quality = qualityTypes[i];
                break;
            }
            else
            {
                curRandomValue += qualityTypeWeight[i];
            }
            // A roll above every running bound, for example through float rounding, selects the
            // last quality; quality stays 0 only when the weight list is empty.
            if (i == qualityTypeWeight.Count - 1)       // 最后一人走到这里 表示生成的值=1
            {
                quality = qualityTypes[i];
            }
        }
        // 随机获取该品级的蛐蛐
        string cricketId = StaticDataInterface.Crickets.GetRandomCricketByQuality(quality);
        return cricketId;
    }

    /// <summary>
    /// Same weighted pick as GetNormalCatch, but from the SuperQuality and SuperQualityWeight
    /// columns of the same catch row.
    /// </summary>
    private string GetSuperCatch(int voiceIndex)
    {
        Static_Catch_t _info = StaticDataInterface.CatchCricket.GetCatchCricketByVoice(mCatachSceneID, voiceIndex);
        List<int> qualityTypes = new List<int>();         // 可捕获品级
        List<float> qualityTypeWeight = new List<float>();      // 对应品级权重
        Utils.ParseStrings(_info.SuperQuality, ref qualityTypes);
        Utils.ParseStrings(_info.SuperQualityWeight, ref qualityTypeWeight);
        float totalWeight = 0;
        for (int i = 0; i < qualityTypeWeight.Count; i++)
        {
            totalWeight += qualityTypeWeight[i];
        }
        float randomValue = UnityHelper.RandomRange(0, totalWeight);
        float curRandomValue = 0;
        int quality = 0;
        for (int i = 0; i < qualityTypeWeight.Count; i++)
        {
            if (randomValue <= curRandomValue + qualityTypeWeight[i])
            {
                quality = qualityTypes[i];
                break;
            }
            else
            {
                curRandomValue += qualityTypeWeight[i];
            }
            if (i == qualityTypeWeight.Count - 1)       // 最后一人走到这里 表示生成的值=1
            {
                quality = qualityTypes[i];
            }
        }
        // 随机获取该品级的蛐蛐
        string cricketId = StaticDataInterface.Crickets.GetRandomCricketByQuality(quality);
        return cricketId;
    }

    public string GetCatchCricket(int voiceIndex)
    {
        // mIsSuperCage, set by StatrSuperCage and cleared by EndSuperCage or Init, chooses which
        // weight columns decide the quality.
        if (mIsSuperCage)
        {
            return GetSuperCatch(voiceIndex);
        }
        else
        {
            return GetNormalCatch(voiceIndex);
        }       
    }

    /// <summary>
    /// 捕获蛐蛐
    /// </summary>
    /// <param name="cricketID"></param>
    public long CatchCrickets(string cricketID)
    {
        // The UID is one above the highest key in use, so it cannot collide with an owned cricket.
        long uID = GetCricketUniqueID();
        Static_Cricket_t _info = StaticDataInterface.Crickets.GetCricket(cricketID);
        MyCricketInfo cricketInfo = new MyCricketInfo();
        cricketInfo.ID = cricketID;
        cricketInfo.UID = uID;
        cricketInfo.winTimes = 0;
        cricketInfo.loseTimes = 0;
        cricketInfo.continuousWinTimes = 0;
        // Each stat is rolled between the species' min and max; fight age starts full.
        cricketInfo.maxHp = UnityHelper.RandomRange(_info.MinHp, _info.MaxHp);      // 随机属性
        // Placeholder until the cricket is stored in mCrickets.
        cricketInfo.curHp = 0;
        cricketInfo.curAttack = UnityHelper.RandomRange(_info.MinAttack, _info.MaxAttack);
        cricketInfo.curMomentum = UnityHelper.RandomRange(_info.MinMomentum, _info.MaxMomentum);
        cricketInfo.maxFightAge = UnityHelper.RandomRange(_info.MinFightAge, _info.MaxFightAge);
        cricketInfo.curFightAge = cricketInfo.maxFightAge;
        cricketInfo.sellDownTime = 0;
        cricketInfo.isRecoveFightAge = false;
        mCrickets.Add(uID, cricketInfo);
        // GetMyCricketHp receives only the UID, so the entry has to be added before this call.
        cricketInfo.curHp = GameFunction.GetMyCricketHp(uID, true);     // 最后初始化

        UpdateSampleCricketCatchTimes(cricketID);
        mServerDataChanged = true;
        // Backpack capacity is not checked here; IsEnoughBackpack is a separate check.
        return uID;
    }
    #endregion

    #region 挂机相关
    /// <summary>
    /// 获取每秒挂机奖励增加的速度
    /// </summary>
    /// <returns></returns>

    public int GetOnHookRewardAddSpeed()
    {
        var addSpeed = 0;
        // Sums OnHookRewardGold over every non-None building at its current level; the lookup
        // needs each such type in mBuildings, which LoadInitData creates.
        foreach (BuildingType type in Enum.GetValues(typeof(BuildingType)))
        {
            if (type != BuildingType.None)
            {
                addSpeed += StaticDataInterface.Building.GetBuildInfo(type, mBuildings[type].level).OnHookRewardGold;
            }
        }
        return addSpeed;
    }

    public void ReceiveOnHookReward()
    {
        // Only moves the claim timestamp to now; no gold is added by this method.
        mLastReceiveOnHookTimestamp = WorldTimeManager.Instance.TimestampNow();
        mServerDataChanged = true;
    }
    #endregion

    #region 悬浮窗广告相关
    /// <summary>
    /// 更新广告奖励倒计时
    /// </summary>
    public void UpdateAdsRewardDownTime()
    {
        // With AdsDownTime 60 and AdsStayTime 10, reaching 0 restarts the count at 70; a new
        // game's first cycle is only AdsStayTime long.
        mAdsRewardDownTime -= 1;
        if (mAdsRewardDownTime <= 0)
        {
            int adsDownTime = StaticDataInterface.Configs.GetIntDataById("AdsDownTime");
            int adsStayTime = StaticDataInterface.Configs.GetIntDataById("AdsStayTime");
            mAdsRewardDownTime = adsDownTime + adsStayTime;
        }
        ApiHelper.NotifyAdsRewardDownTime();
        mServerDataChanged = true;
    }

    /// <summary>
    /// 领取广告奖励
    /// </summary>
    public long ReceiveAdsReward()
    {
        long uid = 0;
        // The counter rises before the lookup, so the first claimed ad reads table row 1.
        mAdsTotalNumber += 1;
        int adsDownTime = StaticDataInterface.Configs.GetIntDataById("AdsDownTime");
        int adsStayTime = StaticDataInterface.Configs.GetIntDataById("AdsStayTime");
        // Claiming restarts the full cycle wherever the countdown stood.
        mAdsRewardDownTime = adsDownTime + adsStayTime;
        Static_AdsReward_t _info = StaticDataInterface.AdsReward.GetAdsRewardInfo(mAdsTotalNumber);        
        // A missing row or an empty Cricket column grants no cricket, and the method returns 0.
        if (_info!=null && !string.IsNullOrEmpty(_info.Cricket))
        {
            // 领取蛐蛐奖励
            uid = CatchCrickets(_info.Cricket);        
        }
        mServerDataChanged = true;
        return uid;
    }
    #endregion

    #region 蛐蛐样品相关
    public void UpdateCatchScene(int sceneID)
    {
        // The scene ID selects the catch rows read by GetNormalCatch and GetSuperCatch.
        mCatachSceneID = sceneID;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 更新蛐蛐累计捕获次数
    /// </summary>
    /// <param name="id"></param>
    public void UpdateSampleCricketCatchTimes(string id)
    {
        // The first catch of a species creates its record with a count of 1 and zeroed fight
        // stats.
        if (mSampleCrickets.ContainsKey(id))
        {
            mSampleCrickets[id].catchTimes += 1;
        }
        else
        {
            SampleCricketInfo info = new SampleCricketInfo();
            info.ID = id;
            info.catchTimes = 1;
            info.winTimes = 0;
            info.loseTimes = 0;
            info.continuousWinTimes = 0;
            mSampleCrickets.Add(id, info);
        }
        mServerDataChanged = true;
    }
    #endregion

    #region 关卡玩法
    /// <summary>
    /// 更新关卡玩法中蛐蛐关注值
    /// </summary>
    public void UpdateCricketWatchValue(int addValue)
    {
        // addValue may be negative; no bounds are applied.
        mGameLevelInfo.watchValue += addValue;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 更新关卡信息
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="levelID"></param>
    public void UpdateGameLevelInfo(int groupID, int levelID)
    {
        // Rebuilds the level state from the static row; it does not set mServerDataChanged, which
        // its callers do.
        Static_GameLevel_t _info = StaticDataInterface.GameLevel.GetGameLevelInfo(levelID);
        List<string> cricketIds = new List<string>();
        // cricketID and FightPower pair by position, so FightPower needs an entry for each of the
        // first three crickets listed.
        Utils.ParseStrings(_info.cricketID, ref cricketIds);
        List<int> fightPowers = new List<int>();
        Utils.ParseStrings(_info.FightPower, ref fightPowers);
        mGameLevelInfo.groupID = groupID;
        mGameLevelInfo.levelID = levelID;
        mGameLevelInfo.isPass = false;
        mGameLevelInfo.watchValue = _info.WatchValue;
        // Previous enemies are replaced; new ones are keyed 0, 1, 2 and use that index as their
        // UID.
        mGameLevelInfo.gameLevelCrickets = new Dictionary<int, EnemyCricketInfo>();
        for (int i = 0; i < cricketIds.Count; i++)
        {
            // Only indices 0 to 2 are used, so a row listing five crickets yields three enemies.
            if (i > 2)      //最多生成三只蛐蛐
            {
                break;
            }
            string cricketId = cricketIds[i];       
            int fightPower = fightPowers[i];        //战力  关卡蛐蛐 1000战力满属性    得到实际战力除以1000 得出倍数 找到对应的蛐蛐获得初始属性值
            int maxHp = 0;
            int curAttack = 0;
            int curMomentum = 0;
            // Fills the three stats by reference from level, species and fight power; fight age is
            // taken straight from the species' MaxFightAge instead of a random roll.
            GameFunction.GetCricketAddAttribute(levelID, cricketId, fightPower, ref maxHp, ref curAttack, ref curMomentum);
            Static_Cricket_t cricketInfo = StaticDataInterface.Crickets.GetCricket(cricketId);
            EnemyCricketInfo _eInfo = new EnemyCricketInfo();
            _eInfo.UID = i;
            _eInfo.ID = cricketId;
            _eInfo.maxHp = maxHp;
            _eInfo.curHp = maxHp;
            _eInfo.maxFightAge = cricketInfo.MaxFightAge;
            _eInfo.curFightAge = cricketInfo.MaxFightAge;
            _eInfo.curAttack = curAttack;
            _eInfo.curMomentum = curMomentum;
            mGameLevelInfo.gameLevelCrickets.Add(i, _eInfo);
        }
    }

    /// <summary>
    /// 通关关卡
    /// </summary>
    public void PassGameLevel(bool isTip = false)
    {
        // The loop takes the first level, in list order, whose ID is above the current one: in a
        // group listing 4, 5, 6, passing 5 moves to 6.
        List<Static_GameLevel_t> passlevelIds = StaticDataInterface.GameLevel.GetGroupLevels(mGameLevelInfo.groupID);   // 当前关卡组下关卡列表
        bool flag = true;
        for (int i = 0; i < passlevelIds.Count; i++)
        {
            if (mGameLevelInfo.levelID < passlevelIds[i].LevelID)
            {
                if (isTip)
                {
                    // The tip names the level just passed, so it is read before
                    // UpdateGameLevelInfo replaces levelID.
                    Static_GameLevel_t info = StaticDataInterface.GameLevel.GetGameLevelInfo(mGameLevelInfo.levelID);
                    DialogManager.Instance.AddTipDialog("通关"+ info.GroupName+info.LevelName);
                }
                UpdateGameLevelInfo(passlevelIds[i].GroupID, passlevelIds[i].LevelID);      // 解锁下一关卡
                flag = false;
                DataAnalyticsManager.Instance.UnlockLevel(passlevelIds[i].LevelName, passlevelIds[i].LevelID);
                break;
            }
        }
        // 如果关卡组已无关卡,获取下一个关卡组中的第一个关卡
        if (flag)
        { 
            // Only the next consecutive group ID is checked when the current group has no higher
            // level.
            List<Static_GameLevel_t> nextLevelIds = StaticDataInterface.GameLevel.GetGroupLevels(mGameLevelInfo.groupID+1);       // 下一个关卡组       
            if (nextLevelIds.Count > 0)     //关卡组有关卡
            {
                if (isTip)
                {
                    Static_GameLevel_t info = StaticDataInterface.GameLevel.GetGameLevelInfo(mGameLevelInfo.levelID);
                    DialogManager.Instance.AddTipDialog("通关" + info.GroupName + info.LevelName);
                }
                UpdateGameLevelInfo(nextLevelIds[0].GroupID, nextLevelIds[0].LevelID);      // 解锁下一关卡
                DataAnalyticsManager.Instance.UnlockLevel(nextLevelIds[0].LevelName, nextLevelIds[0].LevelID);
            }
            else
            {       
                // With no next group, levelID is raised by 1 without loading enemies for it, so
                // the previous level's crickets stay in mGameLevelInfo.
                mGameLevelInfo.levelID += 1;
                if (isTip)
                {
                    DialogManager.Instance.AddTipDialog("未完待续");
                }
            }           
        }
        // Level tasks read the new levelID: a FinishCondition of 5 completes once levelID becomes
        // 6, that is after level 5 is passed.
        CompleteTask(TaskType.Gamelevel);       // 关卡任务
        mServerDataChanged = true;
    }
    #endregion

    #region 主界面临时恢复蛐蛐生命
    /// <summary>
    /// 更新恢复生命时间，计算恢复时间
    /// </summary>
    public void UpdateRecoveCricketDowntime()
    {
        // Neither the countdown nor healing advances while fighting.
        if (mFighting)
            return;
        BuildingType type = BuildingType.RecoverHp;
        Static_Building_t _info = StaticDataInterface.Building.GetBuildInfo(type, mBuildings[type].level);
        mRecoverHpDownTime -= 1;
        // Fires when the count drops below 0, so with CRICKET_RECOVER_HP at 60 a heal comes every
        // 61 ticks.
        if (mRecoverHpDownTime < 0)
        {
            mRecoverHpDownTime = Constant.CRICKET_RECOVER_HP;
            foreach (var cricketInfo in mCrickets)
            {
                if (!cricketInfo.Value.isOnShop)    // 没有上架状态可以恢复
                {
                    CricketProperty ch = cricketInfo.Value.GetRealData();
                    if (ch.curHp < ch.maxHp)
                    {
                        // Adds a third of AddAttribute rounded down (10 gives 3); the clamp keeps
                        // curHp from falling or passing maxHp.
                        int dt = _info.AddAttribute / 3;
                        ch.curHp = Utils.CompareNumber(ch.curHp, ch.maxHp, ch.curHp + dt);
                        // The value goes both to the object from GetRealData and to the stored
                        // curHp, so the two agree.
                        cricketInfo.Value.curHp = ch.curHp;
                    }
                }
            }
            ApiHelper.NotifyCricketInfos();
        }
        mServerDataChanged = true;
    }

    /// <summary>
    /// 是否免疫寿命 true 将不扣除寿命减 1
    /// </summary>
    /// <param name="onWarInex"></param>
    /// <returns></returns>
    private bool PreventFightAge(int onWarInex)
    {
        // onWarInex is not read; the chance depends only on this building's level.
        BuildingType type = BuildingType.LowerFightAgeProbability;
        Static_Building_t _info = StaticDataInterface.Building.GetBuildInfo(type, mBuildings[type].level);     //防止寿命消耗加成

        // AddAttribute acts as the threshold, so a higher building level lets more rolls pass.
        return UnityHelper.RandomRange(0, 101) <= _info.AddAttribute;
    }
    #endregion

    #region 战斗时间
    /// <summary>
    /// 更新战斗时间倍速索引
    /// </summary>
    public void UpdateBattleTimeScaleIndex(int index)
    {
        mBattleTimeScaleIndex = index;
        mServerDataChanged = true;
    }

    public void StartFight()
    {
        // Clearing results lets EndFight tell slots that fought (Win or Lose set by EndRound) from
        // slots that did not (still None).
        foreach(var cricket in mOnWarCrickets)
        {
            cricket.Value.isPrevent = false;
            cricket.Value.fightResult = FightCricketResult.None;
            cricket.Value.bloodLoss = 0;
        }
        mFighting = true;
        mFightingLevelID = mGameLevelInfo.levelID;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 结束战斗 
    /// </summary>
    public void EndFight()
    {
        mFighting = false;
        int winCount = 0;
        int totalCount = 0;
        // totalCount includes every slot, even empty ones and ones skipped below.
        foreach (var cricket in mOnWarCrickets)
        {
            totalCount += 1;
            // A slot emptied during the fight (its cricket shelved or sold) did not fight.
            if (!mCrickets.ContainsKey(cricket.Value.UID))
                continue;
            MyCricketInfo curCricket = mCrickets[cricket.Value.UID];
            int dtid = StaticDataInterface.Configs.GetIntDataById("StartGameLevelID");
            // On the starting level the fight-age cost is taken here once per fight; on later
            // levels StartRound takes it per round.
            if (mFightingLevelID == dtid)
            {
                curCricket.curFightAge -= 1;
            }           
            // Cached stats are dropped before the HP math below, so GetRealData recomputes them.
            curCricket.ClearCacheData();
            // A slot whose result is still None did not fight. On the starting level it gets the
            // point taken above back, clamped to 0..maxFightAge; later levels took none for it.
            if (cricket.Value.fightResult == FightCricketResult.None)      // 战斗中处于下架状态的蛐蛐未参战，故不进行战斗处理
            {                       
                curCricket.curFightAge = Utils.CompareNumber(0, curCricket.maxFightAge, curCricket.curFightAge + (mFightingLevelID == dtid ? 1 : 0));
                continue;
            }
            else if(cricket.Value.fightResult == FightCricketResult.Win)
            {
                // A winner gets back half of the HP it lost, rounded down: a bloodLoss of 41
                // restores 20, clamped at maxHp.
                int dt = (int)(cricket.Value.bloodLoss * 0.5f);   // 恢复生命            
                CricketProperty curPro = curCricket.GetRealData();
                curPro.curHp = Utils.CompareNumber(curPro.curHp, curPro.maxHp, curPro.curHp + dt);
                curCricket.curHp = curPro.curHp;
                // A passing roll refunds the fight age just spent, clamped to 0..maxFightAge, and
                // is recorded in isPrevent.
                if (PreventFightAge(cricket.Key))        // 免疫寿命
                {
                    cricket.Value.isPrevent = true;
                    curCricket.curFightAge = Utils.CompareNumber(0, curCricket.maxFightAge, curCricket.curFightAge + 1);
                }
                winCount++;
            }
            else
            {
                if (PreventFightAge(cricket.Key))        // 免疫寿命
                {
                    cricket.Value.isPrevent = true;
                    curCricket.curFightAge = Utils.CompareNumber(0, curCricket.maxFightAge, curCricket.curFightAge + 1);
                }
            }            
        }
        // Strict majority over all slots: with 3 slots, 3/2 is 1, so 2 wins are needed;
        // PassGameLevel runs without a tip.
        if(winCount > totalCount/2) // 本次关卡挑战成功
        {
            PassGameLevel();
        }
        mServerDataChanged = true;
    }

    /// <summary>
    /// 开始单轮战斗
    /// </summary>
    /// <param name="roundIndex"> 作用轮</param>
    public void StartRound(int roundIndex)
    {
        var dtid = StaticDataInterface.Configs.GetIntDataById("StartGameLevelID");
        // Rounds on the starting level or earlier cost no fight age here.
        if (mGameLevelInfo.levelID <= dtid)
        {
            return;
        }
        mOnWarCrickets[roundIndex].isPrevent = false;
        mOnWarCrickets[roundIndex].fightResult = FightCricketResult.None;
        // Takes one fight age from the slot's cricket; the slot must hold a UID present in
        // mCrickets.
        mCrickets[mOnWarCrickets[roundIndex].UID].curFightAge -= 1;
    }

    /// <summary>
    /// 结束单轮战斗
    /// </summary>
    /// <param name="roundIndex">作用轮</param>
    /// <param name="isWin">是否获胜</param>
    public void EndRound(int roundIndex, bool isWin)
    {
        long cricketUID = mOnWarCrickets[roundIndex].UID;
        // EndFight later reads this result to decide healing, refunds and the win count.
        mOnWarCrickets[roundIndex].fightResult = isWin ? FightCricketResult.Win : FightCricketResult.Lose;

        if (isWin)
        {
            // Species and individual records change together; a loss resets both win streaks to 0.
            mSampleCrickets[mCrickets[cricketUID].ID].winTimes += 1;
            mSampleCrickets[mCrickets[cricketUID].ID].continuousWinTimes += 1;
            mCrickets[cricketUID].winTimes += 1;
            mCrickets[cricketUID].continuousWinTimes += 1;
        }
        else
        {
            mSampleCrickets[mCrickets[cricketUID].ID].loseTimes += 1;
            mSampleCrickets[mCrickets[cricketUID].ID].continuousWinTimes = 0;
            mCrickets[cricketUID].loseTimes += 1;
            mCrickets[cricketUID].continuousWinTimes = 0;
        }
        mServerDataChanged = true;
    }
    #endregion

    #region 上阵蛐蛐相关
    /// <summary>
    /// 上阵蛐蛐
    /// </summary>
    /// <param name="index"></param>
    /// <param name="cricketUID"></param>
    public void UpdateOnWarCrickets(int index, long cricketUID)
    {
        // A missing slot is created with a clean state; passing UID 0 leaves or makes it empty.
        if (!mOnWarCrickets.ContainsKey(index))
        {
            OnWarCricketInfo info = new OnWarCricketInfo();
            info.index = index;
            info.fightResult = FightCricketResult.None;
            info.UID = cricketUID;
            info.bloodLoss = 0;
            info.isPrevent = false;
            mOnWarCrickets.Add(index, info);
        }else
        {
            // Reassigning resets the result but keeps bloodLoss and isPrevent until StartFight
            // clears them.
            mOnWarCrickets[index].fightResult = FightCricketResult.None;
            mOnWarCrickets[index].UID = cricketUID;
        }       
        mServerDataChanged = true;
    }

    /// <summary>
    /// 更新蛐蛐临时生命值
    /// </summary>
    /// <param name="onWarIndex"></param>
    /// <param name="hp"></param>
    public void UpdateOnWarCricketHp (int onWarIndex, int hp)
    {
        MyCricketInfo _info = mCrickets[mOnWarCrickets[onWarIndex].UID];
        CricketProperty ra = _info.GetRealData();
        // With maxHp 100, an hp of 120 becomes 100 with bloodLoss 0, and -5 becomes 0 with
        // bloodLoss 100; EndFight refunds half of bloodLoss to winners.
        hp = Utils.CompareNumber(0, ra.maxHp, hp);
        ra.curHp = hp;
        _info.curHp = hp;
        mOnWarCrickets[onWarIndex].bloodLoss = ra.maxHp - hp;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 复活上阵蛐蛐
    /// </summary>
    public void RecoverOnWarCricketHp()
    {
        foreach (var warInfo in mOnWarCrickets)
        {
            // Empty slots and UIDs no longer owned are skipped.
            if(mCrickets.ContainsKey(warInfo.Value.UID))
            {
                CricketProperty ra = mCrickets[warInfo.Value.UID].GetRealData();
                ra.curHp = ra.maxHp;
                mCrickets[warInfo.Value.UID].curHp = ra.maxHp;
            }          
        }
        mServerDataChanged = true;
    }

    /// <summary>
    /// 刷新上阵蛐蛐
    /// </summary>
    public void RefreshOnWarCricket()
    {
        foreach (var warInfo in mOnWarCrickets)
        {
            if(mCrickets.ContainsKey(warInfo.Value.UID))
            {
                // A slot whose cricket has no fight age left is emptied; the cricket itself stays
                // owned.
                if (mCrickets[warInfo.Value.UID].curFightAge <= 0)      //寿命耗尽则将上阵蛐蛐设置为0
                {
                    warInfo.Value.UID = 0;
                }
                // Marks the data dirty whenever a slot holds an owned cricket, whether or not it
                // was emptied.
                mServerDataChanged = true;
            }
        }
    }

    /// <summary>
    /// 检查蛐蛐是否处于上阵中，如果是上阵中直接撤下
    /// </summary>
    /// <param name="cricketUID"></param>
    public void CheckOnWarCricket(long cricketUID)
    {
        foreach (var warInfo in mOnWarCrickets)
        {
            // Stops at the first match, so only one slot is emptied per call.
            if (warInfo.Value.UID == cricketUID)
            {
                warInfo.Value.UID = 0;
                mServerDataChanged = true;
                return;
            }
        }
    }
    #endregion

    #region 建筑面板
    /// <summary>
    /// 获取新蛐蛐的唯一ID（当前最大ID加1）
    /// </summary>
    /// <returns></returns>
    public long GetCricketUniqueID()
    {
        // With keys C+1 and C+4, C being CRICKET_UNIQUE_ID, the result is C+5; with no crickets it
        // is C+1, and removing the highest UID lets the next catch reuse it.
        long uid = Constant.CRICKET_UNIQUE_ID;
        foreach (var cricket in mCrickets)
        {
            if (cricket.Key >= uid)
            {
                uid = cricket.Key;
            }
        }
        return uid += 1;
    }

    /// <summary>
    /// 升级建筑
    /// </summary>
    /// <param name="buildType"></param>
    public void UpgradeBuildingLevel(BuildingType buildType)
    {
        // A missing entry is created at level 0 and counts no task progress.
        if (!mBuildings.ContainsKey(buildType))
        {
            BuildingInfo _info = new BuildingInfo();
            _info.buildType = buildType;
            _info.level = 0;
            mBuildings.Add(buildType, _info);
        }
        else
        {
            // An existing building rises one level and reports its type, as an int, for matching
            // against the task's QequireType.
            mBuildings[buildType].level += 1;
            CompleteTask(TaskType.UpgradeBuildLevel, (int)buildType);
        }

        // Every upgrade clears each cricket's cached stats, so the new levels count at once.
        // Raising UpHp also lifts curHp by the same amount maxHp grew (other buildings add 0).
        // This keeps the damage already taken unchanged.
        foreach(var cricketInfo in mCrickets)
        {
            int hp = cricketInfo.Value.GetRealData().maxHp;
            cricketInfo.Value.ClearCacheData();
            int dHp = cricketInfo.Value.GetRealData().maxHp-hp;     //获取增加的生命值
            cricketInfo.Value.curHp += dHp;
        }
        mServerDataChanged = true;
    }
    #endregion

    #region 任务
    /// <summary>
    /// 完成任务
    /// </summary>
    /// <param name="taskType"></param>
    /// <param name="requreType"></param>
    public void CompleteTask(TaskType taskType,int requreType = 0)
    {
        // Progress counts only while the task is Pending and only for the event type matching the
        // current task; mServerDataChanged is left to callers.
        if (mTaskInfo.taskStatus != TaskStatus.Pending)
        {
            return;
        }
        Static_Task_t task = StaticDataInterface.Task.GetTask(mTaskInfo.taskID);
        if(task == null)
        {
            return;
        }
        TaskType curTaskType = (TaskType)task.TaskType;
        if (taskType != curTaskType)
        {
            return;
        }

        switch(curTaskType)
        {
            case TaskType.CatchCricket:                 
                // A QequireType of 0 accepts any requireType.
                if(task.QequireType==0 || task.QequireType== requreType)
                { 
                    mTaskInfo.curTimes += 1;                    
                    if (mTaskInfo.curTimes >= task.FinishCondition)
                    {
                        mTaskInfo.taskStatus = TaskStatus.Complete;
                    }
                }
                break;
            case TaskType.Gamelevel:             
                // Level tasks track the current level ID and need it strictly above
                // FinishCondition.
                mTaskInfo.curTimes = mGameLevelInfo.levelID;
               
                if (mTaskInfo.curTimes > task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
            case TaskType.SellCricket:
                mTaskInfo.curTimes += 1;
              
                if (mTaskInfo.curTimes >= task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
            case TaskType.UpgradeBuildLevel:               
                // Upgrades of other buildings return here without a notification.
                if (task.QequireType != requreType)
                {
                    return;
                }
                // Progress is the building's level, not the number of upgrades made during the
                // task.
                mTaskInfo.curTimes = mBuildings[(BuildingType)requreType].level;
               
                if (mTaskInfo.curTimes >= task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
        }
        ApiHelper.NotifyUpdateTask();
    }

    /// <summary>
    /// 检查任务是否完成
    /// </summary>
    public void CheckFinishTask()
    {
        // Re-evaluates the current task without adding progress.
        if (mTaskInfo.taskStatus != TaskStatus.Pending)
        {
            return;
        }
        Static_Task_t task = StaticDataInterface.Task.GetTask(mTaskInfo.taskID);
        if (task == null)
        {
            return;
        }
        switch ((TaskType)task.TaskType)
        {
            case TaskType.CatchCricket:
                if (mTaskInfo.curTimes >= task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
            case TaskType.Gamelevel:
                // Level and building tasks recompute from current state, so a new task already met
                // completes at once, such as asking for level 3 of a building already at 3.
                mTaskInfo.curTimes = mGameLevelInfo.levelID;              
                if (mTaskInfo.curTimes > task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
            case TaskType.SellCricket:            
                if (mTaskInfo.curTimes >= task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
            case TaskType.UpgradeBuildLevel:
                mTaskInfo.curTimes = mBuildings[(BuildingType)task.QequireType].level;
               
                if (mTaskInfo.curTimes >= task.FinishCondition)
                {
                    mTaskInfo.taskStatus = TaskStatus.Complete;
                }
                break;
        }        
        ApiHelper.NotifyUpdateTask();
    }

    /// <summary>
    /// 领取奖励并开启下一个任务
    /// </summary>
    public void RecciveTaskReward()
    {
        mTaskInfo.taskStatus = TaskStatus.GetReward;       // 领取任务
        // The next task is the ID plus one, so task rows need consecutive IDs; GetReward is held
        // only until the next line and no reward is granted here.
        mTaskInfo.taskID += 1;                                  // 重置任务对象
        mTaskInfo.curTimes = 0;                                  // 重置任务进度
        mTaskInfo.taskStatus = TaskStatus.Pending;         // 开启下一个任务
        // May complete the new task immediately when its condition is already met.
        CheckFinishTask();
        ApiHelper.NotifyUpdateTask();
        mServerDataChanged = true;
    }
    #endregion
    #region 新手引导
    /// <summary>
    /// 刷新引导到指定步骤
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="guideIndx"></param>
    public void RefreshGuide(int groupID , int guideIndx)
    {
        mGuideGroupID = groupID;
        mGuideIndexID = guideIndx;
        mServerDataChanged = true;
    }

    public void AddFinishedGuideGroupID(int groupID)
    {
        // Duplicates are ignored; CheckSaveData saves nothing until the start guide group appears
        // in this list.
        if (mFinishedGuideGroupList.Contains(groupID))
        {
            return;
        }
        mFinishedGuideGroupList.Add(groupID);
        mServerDataChanged = true;
    }
    #endregion

    #region 首次杀5只蛐蛐奖励
    /// <summary>
    /// 领取样品奖励
    /// </summary>
    public void ReceiveSampleReward()
    {
        // Only advances to the next reward ID; nothing is granted here.
        mSampleRewardID += 1;
        mServerDataChanged = true;
    }
    #endregion

    #region 提振士气
    /// <summary>
    /// 提振士气开始
    /// </summary>
    public void StartBoostMorale()
    {
        mBoostMoraleTimes += 1;
        // Stored at once in ReflashDataManager so Init can restore the count.
        ReflashDataManager.Instance.SetInt(Constant.KEY_BOOST_MORALE, mBoostMoraleTimes);
        // 上阵蛐蛐生命回满
        foreach (var curOnWarCricket in mOnWarCrickets)
        {
            // An empty slot (UID 0) is passed over.
            if (!mCrickets.ContainsKey(curOnWarCricket.Value.UID))
                continue;
            // Each battle slot's cricket is healed to its computed maxHp.
            mCrickets[curOnWarCricket.Value.UID].curHp = mCrickets[curOnWarCricket.Value.UID].GetRealData().maxHp;
        }

        mIsBoostMorale = true;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 提振士气结束
    /// </summary>
    public void EndBoostMorale()
    {
        mIsBoostMorale = false;
        mServerDataChanged = true;
    }
    #endregion

    #region 超级笼子
    /// <summary>
    /// 超级笼子开始
    /// </summary>
    public void StatrSuperCage()
    {
        mSuperCageTimes += 1;
        ReflashDataManager.Instance.SetInt(Constant.KEY_SUPER_CAGE, mSuperCageTimes);
        // Makes GetCatchCricket use the Super columns until EndSuperCage or the next Init.
        mIsSuperCage = true;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 超级笼子结束
    /// </summary>
    public void EndSuperCage()
    {
        mIsSuperCage = false;
        mServerDataChanged = true;
    }
    #endregion

    #region 签到
    /// <summary>
    /// 签到成功
    /// </summary>
    public void UpdateSignIn()
    {
        // The reward row is the current day index, which starts at 1 and rises by one per sign-in
        // with no wrap here.
        Static_SignIn_t _info = StaticDataInterface.SignIn.GetSignInInfo(mSignInDayIndex);
        if(_info.Gold>0)
        {
            mGold += _info.Gold;
            DataAnalyticsManager.Instance.OnGameMoneyFlow(_info.Gold, mGold, DataConstant.Gold_LoginReward);
        }
        if(!string.IsNullOrEmpty(_info.Cricket))
        {
            CatchCrickets(_info.Cricket);
        }
        mSignInDayIndex += 1;        
        mIsSignIn = true;
        // Stored in ReflashDataManager so Init restores the signed-in flag.
        ReflashDataManager.Instance.SetBool(Constant.KEY_SIGN_IN, mIsSignIn);
        mServerDataChanged = true;
    }
    #endregion

    #region 战斗关卡领取奖励
    /// <summary>
    /// 战斗中更新ID
    /// </summary>
    public void UpdateFightGameLevelID()
    {
        // Re-captures the current level, which after PassGameLevel is the newly unlocked one.
        mFightingLevelID = mGameLevelInfo.levelID;
        mServerDataChanged = true;
    }

    /// <summary>
    /// 领取关卡奖励
    /// </summary>
    /// <param name="doubleReward"></param>
    public void ReceiveGameLevelReward(bool doubleReward)
    {
        // Reads the level captured at fight start, not the possibly advanced current level.
        int rewardValue = StaticDataInterface.GameLevel.GetGameLevelInfo(mFightingLevelID).RewardGold;
        if (doubleReward)
        {
            // The bonus triples the amount: a RewardGold of 50 pays 150.
            rewardValue *= 3;
        }
        mGold += rewardValue;
        mServerDataChanged = true;

        DataAnalyticsManager.Instance.OnGameMoneyFlow(rewardValue, mGold, DataConstant.Gold_LevelReward);   
    }

    /// <summary>
    /// 收集关卡奖励
    /// </summary>
    /// <param name="levelRewardID"></param>
    public void ReceiveGameLevelProgressReward(int levelRewardID)
    {
        Static_GameLevelReward_t _info = StaticDataInterface.GamelevelReward.GetGameLevelReward(levelRewardID);
        if(_info.RewardGold>0)
        {
            mGold += _info.RewardGold;

            // 关卡进度奖励 金币统计
            DataAnalyticsManager.Instance.OnGameMoneyFlow(_info.RewardGold, mGold, DataConstant.Gold_LevelProgressReward);
        }
        if(!string.IsNullOrEmpty(_info.RewardCricketID))
        {
            CatchCrickets(_info.RewardCricketID);
        }
        // After granting gold and cricket, the ID is recorded as claimed, either added or
        // overwritten with true.
        if(!mGameLevelProgressReward.ContainsKey(levelRewardID))
        {
            mGameLevelProgressReward.Add(levelRewardID, true);
        }else
        {
            mGameLevelProgressReward[levelRewardID] = true;
        }
        mServerDataChanged = true;
    }
    #endregion

    #region 辅助方法
    public bool IsEnoughBackpack(int requstCount = 1)
    {
        int backPackCout = 0;
        // The backpack is every owned cricket not on the shelf.
        foreach (var cricket in mCrickets)
        {
            if (!cricket.Value.isOnShop)
            {
                backPackCout += 1;
            }
        }
        // With capacity 10 and 9 in the bag, a request of 1 passes and a request of 2 fails.
        return (backPackCout + requstCount) <= mBackpackNumber;
    }
    public bool IsEnoughFreeStall()
    {
        // 当前摊位已占用个数
        int shopCount = 0;
        foreach (var cricket in mCrickets)
        {
            if (cricket.Value.isOnShop)
            {
                shopCount += 1;
            }
        }
        // True while at least one shelf slot is free.
        return mShopSlotNumber > shopCount;
    }
    #endregion

    #region 离线时间

    /// <summary>
    /// 更新离线计算时间
    /// </summary>
    public void UpdateOffLineTime()
    {
        mLastReflashTime = WorldTimeManager.Instance.TimestampNow();
        mServerDataChanged = true;
    }

    /// <summary>
    /// 计算离线时长数据
    /// 每次登录游戏时计算
    /// </summary>
    // tt 用于测试
    public void UpdateOffLineDate(long tt =0)
    {
        // The millisecond gap becomes whole seconds, truncated.
        long dt = (WorldTimeManager.Instance.TimestampNow() - mLastReflashTime) / 1000;       // 离线秒数
        
        Debug.Log("离线时长："+ dt);

        // A non-zero tt replaces the measured seconds.
        if (tt != 0)
        {
            dt = tt;
        }
        if (dt <= 0)     // 不足一秒返回
            return;

        // 直接计算离线时长中的数据
        
        // 计算广告信息
        if(dt > mAdsRewardDownTime)         // 离线时间大于广告时间，直接重置广告
        {
            int adsStayTime = StaticDataInterface.Configs.GetIntDataById("AdsStayTime");
            mAdsRewardDownTime = adsStayTime;
        }
        else
        {
            mAdsRewardDownTime -= dt;
        }

        // 计算蛐蛐增加属性信息
        int addattribute=0;
        // Absence shorter than the pending countdown only shortens it; no heal is earned and
        // addattribute stays 0.
        if (dt < mRecoverHpDownTime)        // 恢复属性增加
        {        
                mRecoverHpDownTime -= (int)dt;       
        } else
        {
            long time = dt;
            Static_Building_t _info = StaticDataInterface.Building.GetBuildInfo(BuildingType.RecoverHp,mBuildings[BuildingType.RecoverHp].level);
            // 计算恢复增加的属性     (1.先计算倒计时剩余时间增加的属性：减去过去的时间，然后再剩余的时间加上初始增加的一次  2.计算剩余时间中时间倒计时增加的属性)         
            addattribute += _info.AddAttribute;
            time -= mRecoverHpDownTime;
            int cdSecond = Constant.CRICKET_RECOVER_HP;
            // 需要增加的次数：计算增加倒计时后剩余的属性
            addattribute += (int)(time / cdSecond) * _info.AddAttribute;        // 获取整数时间
            mRecoverHpDownTime = (int)(time % cdSecond);                      // 获取当前倒计时属性
        }

        // 计算蛐蛐恢复属性
        foreach (var cricket in mCrickets)
        {
            if (!cricket.Value.isOnShop)    // 没有上架状态可以恢复
            {
                CricketProperty ch = cricket.Value.GetRealData();
                if (cricket.Value.curHp < ch.maxHp)      // 计算恢复属性
                {                               
                    // Non-shelved crickets receive the whole accumulated amount, clamped so curHp
                    // ends between its old value and maxHp.
                    cricket.Value.curHp = Utils.CompareNumber(cricket.Value.curHp, ch.maxHp, cricket.Value.curHp + addattribute);
                    Debug.Log("蛐蛐恢复：" + addattribute);
                }
            }
        }

        // 蛐蛐售卖信息
        foreach (var cricket in mCrickets)
        {
            if (cricket.Value.isOnShop)     // 已上架蛐蛐
            {
                // The sale countdown is shortened by dt and set to 0 when dt is larger.
                if (dt > cricket.Value.sellDownTime)        // 离线时间大于上架时间
                {
                    cricket.Value.sellDownTime = 0;
                }else
                {
                    cricket.Value.sellDownTime -= (int)dt;
                }                
            }
        }
        // Pushes the results to UserModel only when its instance field is already set.
        if (UserModel.instance != null)
        {
            UserModel.Instance.UpdateAdsRewardDownTime(mAdsRewardDownTime);
            UserModel.Instance.UpdateCrickets(mCrickets);
        }
        mServerDataChanged = true;
    }
    #endregion

    #region 广告推送
    /// <summary>
    /// 是否开启广告推送
    /// </summary>
    /// <param name="v"></param>
    public void UpdateAdsPush(bool v)
    {
        mAdsPush = v;
        mServerDataChanged = true;
    }
#endregion

    #region 保存数据
    /// <summary>
    /// 立即保存用户信息
    /// </summary>
    public void CheckSaveData()
    {
        // Until the start guide group is finished nothing is written; changes stay in memory with
        // the dirty flag still set, so the first save afterwards includes them.
        if(!mFinishedGuideGroupList.Contains(StaticDataInterface.Guide.GetStartGuideGroupID()))     // 新手引导之前不保存数据
        {
            return;
        }
        if (!mServerDataChanged)
            return;
        
     

     // Writes the whole object under the same key Load reads.
     PlayerPrefsEx.SetObject<ServerData>(Constant.KEY_USER_SAVE_DATA, this); 
 
       
        // The flag is cleared only after the write has been issued.
        mServerDataChanged = false;
        Debug.Log("用户信息保存成功");
    }
#endregion
}
