/*
 * Serves as the entry point for player actions in the cricket game. Each method checks
 * preconditions against the ServerData singleton, changes ServerData through its own methods, and
 * then pushes the changed fields into the UserModel singleton so the two match. Callbacks receive
 * 0 on success. On refusal they receive a code of 10 or more (or 1 in WatchCricketInfo), usually
 * after a tip is queued through DialogManager. Actions that spend or earn copper go through
 * UpdateGold and make their real change inside its callback, which UpdateGold runs before it
 * returns. Configuration comes from StaticDataInterface, and money and formation events are
 * reported to DataAnalyticsManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has only static methods and no fields. All state lives in ServerData, which is checked and
/// changed first, and in UserModel, which is refreshed from ServerData afterward.
/// </summary>
public class ApiHelper
{
    //获取本地数据
    public static void LoadLocalData()
    {
        // Seeds UserModel by plain field assignment instead of the UserModel Update methods that
        // every other method here uses, so none of the work those Update methods do runs here.
        UserModel.Instance.mGold = ServerData.Instance.mGold;
        UserModel.Instance.mShopSlotNumber = ServerData.Instance.mShopSlotNumber;
        UserModel.Instance.mBackpackNumber = ServerData.Instance.mBackpackNumber;
        UserModel.Instance.mAdsRewardDownTime = ServerData.Instance.mAdsRewardDownTime;

        UserModel.Instance.mAdsTotalNumber = ServerData.Instance.mAdsTotalNumber;
        UserModel.Instance.mTaskInfo = ServerData.Instance.mTaskInfo;
        UserModel.Instance.mLastReceiveOnHookTimestamp = ServerData.Instance.mLastReceiveOnHookTimestamp;
        UserModel.Instance.mCatachSceneID = ServerData.Instance.mCatachSceneID;
        UserModel.Instance.mSampleRewardID = ServerData.Instance.mSampleRewardID;

        UserModel.Instance.mCrickets = ServerData.Instance.mCrickets;
        UserModel.Instance.mSampleCrickets = ServerData.Instance.mSampleCrickets;
        UserModel.Instance.mBuildings = ServerData.Instance.mBuildings;
        UserModel.Instance.mGameLevelInfo = ServerData.Instance.mGameLevelInfo;
        UserModel.Instance.mOnWarCrickets = ServerData.Instance.mOnWarCrickets;
        UserModel.Instance.mFightingLevelID = ServerData.Instance.mFightingLevelID;
        UserModel.Instance.mBattleTimeScaleIndex = ServerData.Instance.mBattleTimeScaleIndex;
        UserModel.Instance.mGuideGroupID = ServerData.Instance.mGuideGroupID;
        UserModel.Instance.mGuideIndexID = ServerData.Instance.mGuideIndexID;
        UserModel.Instance.mFinishedGuideGroupList = ServerData.Instance.mFinishedGuideGroupList;
        UserModel.Instance.mGameLevelProgressReward = ServerData.Instance.mGameLevelProgressReward;
        UserModel.Instance.mBoostMoraleTimes = ServerData.Instance.mBoostMoraleTimes;
        UserModel.Instance.mIsBoostMorale = ServerData.Instance.mIsBoostMorale;

        UserModel.Instance.mSignInDayIndex = ServerData.Instance.mSignInDayIndex;
        UserModel.Instance.mIsSignIn = ServerData.Instance.mIsSignIn;
        UserModel.Instance.mSuperCageTimes = ServerData.Instance.mSuperCageTimes;
        UserModel.Instance.mIsSuperCage = ServerData.Instance.mIsSuperCage;
        UserModel.Instance.mAdsPush = ServerData.Instance.mAdsPush;
    }

    //更新铜币数量
    public static void UpdateGold(int gold, System.Action<int> callBack = null)
    {
        // gold is a signed delta: negative spends, positive earns. Example: with a balance of 50,
        // gold -80 gives -30, so the callback gets 10 and nothing changes. Gold -50 leaves 0 and
        // is allowed.
        if (ServerData.Instance.mGold + gold < 0)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("铜币不足");
            return;
        }

        // ServerData applies the delta, and UserModel then takes the resulting total rather than
        // applying the delta a second time.
        ServerData.Instance.UpdateGold(gold);

        UserModel.Instance.UpdateGold(ServerData.Instance.mGold);
        // The callback runs before UpdateGold returns, so work that callers put inside it finishes
        // in the same call.
        callBack?.Invoke(0);
    }


    //解锁商店摊位
    public static void UnLockShopSlot(System.Action<int> callBack = null)
    {
        // mShopSlotNumber counts unlocked slots. Once it reaches the row count of the ShopSlot
        // table, there is no next slot to look up.
        if (ServerData.Instance.mShopSlotNumber >= StaticDataInterface.ShopSlot.GetCount())
        {
            DialogManager.Instance.AddTipDialog("已达到解锁上限");
            callBack?.Invoke(10);
            return;
        }
        // Slots are numbered from 1, so the next slot is mShopSlotNumber + 1. With 3 unlocked,
        // slot 4's required level and price are read. A level equal to the required one passes,
        // because the test is strict less-than.
        int maxLevelID = StaticDataInterface.ShopSlot.GetSlotUnlockGameLevelID(ServerData.Instance.mShopSlotNumber + 1);
        if (ServerData.Instance.mGameLevelInfo.levelID < maxLevelID)
        {
            // The tip names the last level to pass: the one before the level the slot requires.
            Static_GameLevel_t gameConfig = StaticDataInterface.GameLevel.GetGameLevelInfo(maxLevelID - 1);
            callBack?.Invoke(11);
            DialogManager.Instance.AddTipDialog("需通关" + gameConfig.GroupName + gameConfig.LevelName);
            return;
        }

        int price = StaticDataInterface.ShopSlot.GetSlotPrice(ServerData.Instance.mShopSlotNumber + 1);
        // Payment comes first. When UpdateGold refuses, this callback returns without calling the
        // caller's callBack, so UpdateGold's tip is the only feedback and the slot stays locked.
        UpdateGold(-price, (errCode) =>
        {
            if (errCode != 0)
            {
                return;
            }
            // UserModel.mGold already holds the new balance here, because UpdateGold refreshed it
            // before calling back.
            DataAnalyticsManager.Instance.OnGameMoneyFlow(-price, UserModel.Instance.mGold, DataConstant.Gold_UnlockSellPosition);
            ServerData.Instance.UnLockShopSlot();
            // Passes the new count, already raised by ServerData on the line above.
            UserModel.Instance.UnLockShopSlot(ServerData.Instance.mShopSlotNumber);
            callBack?.Invoke(0);
        });

    }


    //一键上架
    public static void PutOnAllShopCricket(System.Action<int> callBack = null)
    {
        // max is the number of crickets the batch leaves off the shop. With six or fewer crickets
        // owned, nothing can be listed.
        int max = 6;
        if (ServerData.Instance.mCrickets.Count <= max)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前没有符合一键上架的蛐蛐");
            return;
        }

        // 99 is the starting minimum. If every cricket is already on the shop it stays 99, both
        // lists below stay empty, and the call ends with code 11. Negative qualities count here by
        // their absolute value, so a quality of -1 can set the minimum to 1.
        int minQuality = 99;
        foreach (var item in ServerData.Instance.mCrickets)//找出基础品质最低的那个
        {
            if (item.Value.isOnShop)
            {
                continue;
            }
            int quality = StaticDataInterface.Crickets.GetCricket(item.Value.ID).Quality;
            quality = Mathf.Abs(quality);
            if (quality < minQuality)
            {
                minQuality = quality;
            }
        }

        List<MyCricketInfo> biggerList = new List<MyCricketInfo>();
        List<MyCricketInfo> smallerList = new List<MyCricketInfo>();
        foreach (var item in ServerData.Instance.mCrickets)//等于基础品质最低的那个，找出所有大于它的
        {
            if (item.Value.isOnShop)
            {
                continue;
            }
            int quality = StaticDataInterface.Crickets.GetCricket(item.Value.ID).Quality;
            // Crickets whose configured quality is negative go into neither list and are never
            // listed by this batch.
            if (quality >= 0)//负条件
            {
                quality = Mathf.Abs(quality);
                if (quality > minQuality)
                {
                    biggerList.Add(item.Value);
                }
                else
                {
                    smallerList.Add(item.Value);
                }
            }
        }

        // Needs at least one cricket above the lowest quality and more than six candidates in
        // total, so at least six stay behind after listing.
        if (biggerList.Count <= 0 || biggerList.Count + smallerList.Count <= max)
        {
            DialogManager.Instance.AddTipDialog("当前没有符合一键上架的蛐蛐");
            callBack?.Invoke(11);
            return;
        }

        if (!ServerData.Instance.IsEnoughFreeStall())
        {
            callBack?.Invoke(12);
            DialogManager.Instance.AddTipDialog("摊位已满");
            return;
        }

        // Sorts ascending, so the strongest crickets sit at the end. Fight power is recomputed on
        // every comparison.
        biggerList.Sort((a, b) =>//按战力从小到大排序
        {
            int powerA = GameFunction.GetMyCricketFightPower(a.UID, true);
            int powerB = GameFunction.GetMyCricketFightPower(b.UID, true);
            return (powerA).CompareTo(powerB);
        });

        // Keeps six crickets back: all of the lowest-quality ones, topped up with the strongest of
        // the rest. Example: 2 in smallerList and 8 in biggerList give gap 4. The 4 strongest are
        // removed, and the 4 weakest are listed. When smallerList already holds six or more, gap
        // is not positive and all of biggerList is listed.
        int gap = max - smallerList.Count;
        if (gap > 0)
        {
            //清除最小战力范围外的内容
            biggerList.RemoveRange(biggerList.Count - gap, gap);
        }

        // Only biggerList is handed over. Crickets in smallerList are never listed by this method.
        ServerData.Instance.PutOnAllShopCricket(biggerList);

        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
        DialogManager.Instance.AddTipDialog("上架成功");
    }


    //上街摆摊
    public static void PutOnShopCricket(long uID, System.Action<int> callBack = null)
    {
        // Counts crickets not on the shop. When there are none, the call fails with code 10 before
        // uID is even looked at.
        int num = 0;
        foreach (var item in ServerData.Instance.mCrickets)
        {
            if (!item.Value.isOnShop)
            {
                num++;
            }
        }

        if (num <= 0)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前没有可上架蛐蛐");
            return;
        }

        // An unknown uID also gets code 10, the same code as the empty case above.
        if (!ServerData.Instance.mCrickets.ContainsKey(uID))
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("uID不存在：" + uID);
            return;
        }

        if (ServerData.Instance.mCrickets[uID].isOnShop)
        {
            callBack?.Invoke(11);
            DialogManager.Instance.AddTipDialog("不能重复上架" + uID);
            return;
        }

        // Stall space is checked only after the cricket itself has been validated.
        if (!ServerData.Instance.IsEnoughFreeStall())
        {
            callBack?.Invoke(12);
            DialogManager.Instance.AddTipDialog("摊位已满");
            return;
        }

        ServerData.Instance.PutOnShopCricket(uID);

        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
    }

    //下架摆摊蛐蛐
    public static void PutOffShopCricket(long uID, System.Action<int> callBack = null)
    {
        if (!ServerData.Instance.mCrickets.ContainsKey(uID))
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("uID不存在：" + uID);
            return;
        }

        if (!ServerData.Instance.mCrickets[uID].isOnShop)
        {
            callBack?.Invoke(11);
            DialogManager.Instance.AddTipDialog(uID + "没有上架");
            return;
        }

        // sellDownTime is read in three ways in this class. Above zero, the cricket is still
        // waiting and SellShopCricket refuses it. Zero or below, it can be sold. Below zero, this
        // method treats it as already sold.
        if (ServerData.Instance.mCrickets[uID].sellDownTime < 0)
        {
            callBack?.Invoke(12);
            DialogManager.Instance.AddTipDialog(uID + "已经售出");
            return;
        }

        // Needs one free backpack place before the cricket leaves the shop.
        if (!ServerData.Instance.IsEnoughBackpack(1))
        {
            callBack?.Invoke(13);
            DialogManager.Instance.AddTipDialog("背包已满");
            return;
        }

        ServerData.Instance.PutOffShopCricket(uID);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
    }



    //一键售出
    public static void PutOnAllSellCricket(System.Action<int> callBack)
    {
        // Counts only on-shop crickets whose sellDownTime is still above zero. If there are none,
        // ServerData is not called.
        int num = 0;
        foreach (var item in ServerData.Instance.mCrickets)
        {
            if (item.Value.isOnShop && item.Value.sellDownTime > 0)
            {
                num++;
            }
        }

        if (num <= 0)
        {
            DialogManager.Instance.AddTipDialog("当前没有可售出的蛐蛐");
            callBack?.Invoke(10);
            return;
        }

        ServerData.Instance.PutOnAllSellCricket();

        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
    }

    //售出蛐蛐
    public static void SellShopCricket(long uID, System.Action<int> callBack = null)
    {
        if (!ServerData.Instance.mCrickets.ContainsKey(uID))
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("uID不存在：" + uID);
            return;
        }

        if (!ServerData.Instance.mCrickets[uID].isOnShop)
        {
            callBack?.Invoke(11);
            DialogManager.Instance.AddTipDialog(uID + "没有上架");
            return;
        }

        // A positive sellDownTime means the cricket has not been on the shop long enough. Only
        // zero or less passes.
        if (ServerData.Instance.mCrickets[uID].sellDownTime > 0)
        {
            callBack?.Invoke(12);
            DialogManager.Instance.AddTipDialog(uID + "上架时间不足");
            return;
        }

        // Every cricket sold here earns the same fixed 100 copper, whatever its configuration.
        int sellPrice = 100;
        // Gold is credited before the cricket is removed. A positive delta is refused only when
        // the balance would still be below zero afterward.
        UpdateGold(sellPrice, errCode =>
        {
            if (errCode != 0)
            {
                return;
            }
            ServerData.Instance.SellCricket(uID);
            UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
            DataAnalyticsManager.Instance.OnGameMoneyFlow(sellPrice, UserModel.Instance.mGold, DataConstant.Gold_SellReward);
            callBack?.Invoke(0);
        });
    }

    //进入捉虫界面
    public static void EntryCatchScene(int Id, bool isFree, System.Action<int> callBack = null)
    {
        // Entering the catch scene needs three free backpack places, while a single catch in
        // CatchCrickets needs one.
        if (!ServerData.Instance.IsEnoughBackpack(3))
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("背包容量不足");
            return;
        }

        // The current level must be strictly above RequireGameLevel. With RequireGameLevel 5,
        // level 5 is refused and level 6 passes. The shop and building checks use less-than
        // instead, so there an equal level passes.
        if (ServerData.Instance.mGameLevelInfo.levelID <= StaticDataInterface.CatchCricket.GetCatchInfo(Id).RequireGameLevel)
        {
            callBack?.Invoke(11);
            DialogManager.Instance.AddTipDialog("通关条件不足");
            return;
        }

        // The configured cost is negated into a spending delta. A free entry sends 0, which still
        // goes through UpdateGold and is reported as a money flow of 0.
        int gold = -StaticDataInterface.CatchCricket.GetCatchInfo(Id).CostGold;
        if (isFree)
        {
            gold = 0;
        }
        // A refused payment is only passed on to the caller: the scene is not switched and no
        // money flow is reported.
        UpdateGold(gold, errCode =>
        {
            if (errCode != 0)
            {
                callBack?.Invoke(errCode);
                return;
            }
            // The chosen scene ID is stored in ServerData, where CatchCrickets later reads it as
            // mCatachSceneID.
            ServerData.Instance.UpdateCatchScene(Id);
            UserModel.Instance.UpdateCatchScene(Id);
            DataAnalyticsManager.Instance.OnGameMoneyFlow(gold, UserModel.Instance.mGold, DataConstant.Gold_CatchCricket);
            callBack?.Invoke(errCode);
        });
    }

    //开启超级虫笼
    public static void UpdateSuperCage(bool isStart)
    {
        // Starting or ending is delegated to ServerData. Both branches then push the use count and
        // the active flag to UserModel.
        if (isStart)
        {
            ServerData.Instance.StatrSuperCage();
        }
        else
        {
            ServerData.Instance.EndSuperCage();
        }
        UserModel.Instance.UpdateSuperCage(ServerData.Instance.mSuperCageTimes, ServerData.Instance.mIsSuperCage);
    }


    //开启冠军赏金诱惑捕捉
    public static void StartSuperCage(System.Action<int> callBack = null)
    {
        // Both refusals, already active and no uses left, report code 10.
        if (ServerData.Instance.mIsSuperCage)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前已经是超级虫笼");
            return;
        }

        // mSuperCageTimes is compared with the configured limit SuperCageTimes. When it reaches
        // the limit, the cage cannot start.
        int maxTimes = StaticDataInterface.Configs.GetIntDataById("SuperCageTimes");
        if (ServerData.Instance.mSuperCageTimes >= maxTimes)
        {
            DialogManager.Instance.AddTipDialog("超级虫笼次数已用完");
            callBack?.Invoke(10);
            return;
        }

        UpdateSuperCage(true);
        callBack?.Invoke(0);
    }


    //捕捉蛐蛐
    public static void CatchCrickets(int voiceIndex, System.Action<int, long> callBack = null)
    {
        // On every refusal the second callback argument is 0, because no cricket was created.
        if (!ServerData.Instance.IsEnoughBackpack(1))
        {
            callBack?.Invoke(10, 0);
            DialogManager.Instance.AddTipDialog("背包已满");
            return;
        }

        // The requirement comes from the scene last stored by EntryCatchScene, and the same strict
        // greater-than rule applies.
        int requireLevelID = StaticDataInterface.CatchCricket.GetCatchInfo(ServerData.Instance.mCatachSceneID).RequireGameLevel;
        if (ServerData.Instance.mGameLevelInfo.levelID <= requireLevelID)
        {
            callBack?.Invoke(11, 0);
            DialogManager.Instance.AddTipDialog("通关条件不足");
            return;
        }

        string cricketID;
        // Chooses which cricket to catch in priority order. While the start guide group is
        // unfinished, a scripted cricket is chosen. Otherwise a one-shot override in
        // mNextCricketID is used. Failing both, the voice index decides.
        int guideGroupID = StaticDataInterface.Guide.GetStartGuideGroupID();
        if (!ServerData.Instance.mFinishedGuideGroupList.Contains(guideGroupID))
        {
            // The scripted cricket depends on how many crickets are owned: 0 gives FirstCricketID,
            // 1 gives SecondCricketID, and 2 or more give ThirdCricketID.
            if (ServerData.Instance.mCrickets.Count == 0)
            {
                cricketID = StaticDataInterface.Configs.GetDataById("FirstCricketID");
            }
            else if(ServerData.Instance.mCrickets.Count == 1)
            {
                cricketID = StaticDataInterface.Configs.GetDataById("SecondCricketID");
            }
            else
            {
                cricketID = StaticDataInterface.Configs.GetDataById("ThirdCricketID");
            }
        }
        else if(!string.IsNullOrEmpty(ServerData.Instance.mNextCricketID))
        {
            cricketID = ServerData.Instance.mNextCricketID;
            // The override is cleared as soon as it is read, so it applies to one catch only.
            ServerData.Instance.mNextCricketID = "";
        }
        else
        {
            // A voice index of 0 or less means the catch UI was cancelled. It returns code 11, the
            // same code as the level refusal but without a tip.
            if (voiceIndex <= 0)
            {
                callBack?.Invoke(11, 0);
                return; //捕捉界面取消
            }
            cricketID = ServerData.Instance.GetCatchCricket(voiceIndex);
        }

        // ServerData creates the cricket and returns its new UID, which goes to the callback on
        // success.
        long uID = ServerData.Instance.CatchCrickets(cricketID);
        // Walks the war slots in enumeration order. The first slot whose UID is not an owned
        // cricket receives the new catch. The number passed on is the enumeration position, not
        // the dictionary key.
        int requireWarIndex = 0;//第几个初始格子为空
        foreach (var item in ServerData.Instance.mOnWarCrickets)
        {
            if (!ServerData.Instance.mCrickets.ContainsKey(item.Value.UID))
            {
                //上阵
                PutOnWarCrickt(requireWarIndex, uID);
                break;
            }
            requireWarIndex++;
        }

        Static_Cricket_t temp = StaticDataInterface.Crickets.GetCricket(cricketID);
        // Task progress is reported with the configured quality of the caught cricket.
        ServerData.Instance.CompleteTask(TaskType.CatchCricket, temp.Quality);
        // Any catch ends the super cage, whether or not it was active.
        UpdateSuperCage(false);

        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        UserModel.Instance.UpdateSampleCricket(ServerData.Instance.mSampleCrickets);
        callBack?.Invoke(0, uID);
    }




    //升级建筑
    public static void UpgradeBuilding(BuildingType buildType, System.Action<int> callBack = null)
    {
        // A building missing from mBuildings counts as level 0, so its first upgrade reads the
        // level-1 configuration.
        int maxLevel = StaticDataInterface.Building.GetBuildingMaxLevel(buildType);
        int curLevel = 0;
        if (ServerData.Instance.mBuildings.ContainsKey(buildType))
        {
            curLevel = ServerData.Instance.mBuildings[buildType].level;
        }

        if (curLevel >= maxLevel)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("已达到最大等级！");

            return;
        }

        // Reads the configuration for the next level, which gives both its required game level and
        // its price.
        Static_Building_t buildConfig = StaticDataInterface.Building.GetBuildInfo(buildType, curLevel + 1);
        // The tip names the last level to pass: the one before the level the building requires.
        Static_GameLevel_t gameConfig = StaticDataInterface.GameLevel.GetGameLevelInfo(buildConfig.RequireGameLevel - 1);
        // A level equal to the requirement passes. gameConfig is fetched before this test, whether
        // or not the test fails.
        if (ServerData.Instance.mGameLevelInfo.levelID < buildConfig.RequireGameLevel)
        {
            callBack?.Invoke(11);
            DialogManager.Instance.AddTipDialog("需通关" + gameConfig.GroupName + gameConfig.LevelName);
            return;
        }

        // UpGradeGold is negated into a spending delta. A refused payment returns without calling
        // callBack.
        int costGold = -buildConfig.UpGradeGold;
        UpdateGold(costGold, (errCode) =>
        {
            if (errCode != 0)
            {
                return;
            }
            ServerData.Instance.UpgradeBuildingLevel(buildType);
            UserModel.Instance.UpdateBuildingInfo(ServerData.Instance.mBuildings);
            DataAnalyticsManager.Instance.OnGameMoneyFlow(costGold, UserModel.Instance.mGold, DataConstant.Gold_UpgradeBuild);
            callBack?.Invoke(0);
        });


    }


    //领取挂机奖励
    public static void ReceiveOnHookReward(bool isAdsReward, System.Action<int> callBack = null)
    {
        // The reward is derived by GameFunction from the time of the last claim. Zero or less
        // means there is nothing to collect.
        int gold = GameFunction.GetOnHookReward(ServerData.Instance.mLastReceiveOnHookTimestamp);
        if (gold <= 0)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前没有奖励！");
            return;
        }

        //广告2倍
        if (isAdsReward)
        {
            // Example: 120 accumulated copper becomes 240. The doubled value is both credited and
            // reported.
            gold *= 2;
        }

        UpdateGold(gold, (errCode) =>
        {
            if (errCode != 0)
            {
                return;
            }
            // The claim is recorded only after the gold has been added, so a refused update leaves
            // the accumulated reward in place.
            ServerData.Instance.ReceiveOnHookReward();
            UserModel.Instance.UpdateOnHookTimestamp(ServerData.Instance.mLastReceiveOnHookTimestamp);
            callBack?.Invoke(0);
            DialogManager.Instance.AddTipDialog("领取奖励成功！");
            DataAnalyticsManager.Instance.OnGameMoneyFlow(gold, UserModel.Instance.mGold, DataConstant.Gold_HomeReward);
        });

    }

    //触发广告倒计时
    public static void NotifyAdsRewardDownTime()
    {
        // This and the next two methods copy one ServerData field into UserModel, with no checks
        // and no change to ServerData.
        UserModel.Instance.UpdateAdsRewardDownTime(ServerData.Instance.mAdsRewardDownTime);
    }

    //通知更新蛐蛐信息
    public static void NotifyCricketInfos()
    {
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
    }

    //通知更新任务
    public static void NotifyUpdateTask()
    {
        UserModel.Instance.UpdateTask(ServerData.Instance.mTaskInfo);
    }

    //领取任务奖励
    public static void RecciveTaskReward(System.Action<int> callBack = null)
    {
        // Only the Complete status passes. Any other status is refused with code 10.
        if (ServerData.Instance.mTaskInfo.taskStatus != TaskStatus.Complete)
        {
            DialogManager.Instance.AddTipDialog("任务还未完成");
            callBack?.Invoke(10);
            return;
        }

        // The reward is looked up from the current task ID, and the task event is reported before
        // any gold moves.
        Static_Task_t reward = StaticDataInterface.Task.GetTask(ServerData.Instance.mTaskInfo.taskID);

        int addGold = reward.RewardGold;
        DataAnalyticsManager.Instance.Task(reward.ID.ToString(), reward.Des);
        UpdateGold(addGold, (errCode) =>
        {
            ServerData.Instance.RecciveTaskReward();
            DataAnalyticsManager.Instance.OnGameMoneyFlow(addGold, UserModel.Instance.mGold, DataConstant.Gold_TaskReward);
            callBack?.Invoke(0);
        });
    }

    //领取广告奖励
    public static void ReceiveAdsReward(System.Action<int, long> callBack = null)
    {
        // The reward amount is keyed by the level held in UserModel, not in ServerData.
        int addGold = StaticDataInterface.AdsNormalReward.GetAdsRewardGold(UserModel.Instance.mGameLevelInfo.levelID);
        UpdateGold(addGold, (errCode) =>
        {
            if (errCode != 0)
            {
                return;
            }
            // ServerData records the ad reward and returns a long, which goes to the callback with
            // code 0. The countdown, ad count, crickets and samples are then all refreshed in
            // UserModel.
            long uID = ServerData.Instance.ReceiveAdsReward();
            NotifyAdsRewardDownTime();

            UserModel.Instance.UpdateReceiveAdsTimes(ServerData.Instance.mAdsTotalNumber);
            UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
            UserModel.Instance.UpdateSampleCricket(ServerData.Instance.mSampleCrickets);
            DataAnalyticsManager.Instance.OnGameMoneyFlow(addGold, UserModel.Instance.mGold, DataConstant.Gold_AdReward);
            callBack?.Invoke(0, uID);
        });
    }

    //观察
    public static void WatchCricketInfo(int gameLevelID, System.Action<int> callBack = null)
    {
        // Needs 10 points but deducts only 5. Example: 12 passes and leaves 7, while 9 is refused
        // with code 1 instead of the usual 10.
        int needWatchValue = 10;
        //判断是否在当前关卡
        if (ServerData.Instance.mGameLevelInfo.levelID != gameLevelID)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前关卡没有开启");
            return;
        }

        //判断观察力是否足够
        if (ServerData.Instance.mGameLevelInfo.watchValue < needWatchValue)
        {
            callBack?.Invoke(1);
            DialogManager.Instance.AddTipDialog("观察力不足");
            return;
        }

        //扣除观察力
        int addValue = -5;
        ServerData.Instance.UpdateCricketWatchValue(addValue);
        UserModel.Instance.UpdateGameLevelInfo(ServerData.Instance.mGameLevelInfo);
        callBack?.Invoke(0);
    }

    //领取观察力
    public static void AddWatchValue(int gameLevelID, System.Action<int> callBack = null)
    {
        //判断是否在当前关卡
        if (ServerData.Instance.mGameLevelInfo.levelID != gameLevelID)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前关卡没有开启");
            return;
        }

        // Adds 5 points. No upper limit is checked here.
        int addValue = 5;
        ServerData.Instance.UpdateCricketWatchValue(addValue);
        UserModel.Instance.UpdateGameLevelInfo(ServerData.Instance.mGameLevelInfo);
        callBack?.Invoke(0);
    }

    //关卡失败一次回复蛐蛐生命
    public static void RecoverOnWarCricketHp(System.Action<int> callback = null)
    {
        // Delegates without checks and refreshes the crickets in UserModel.
        ServerData.Instance.RecoverOnWarCricketHp();
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callback?.Invoke(0);
    }


    //关卡直接恢复蛐蛐活力
    public static void RecoverCricketFightAge(long cricketId, System.Action<int> callback = null)
    {
        if (!ServerData.Instance.mCrickets.ContainsKey(cricketId))
        {
            callback?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前蛐蛐不存在Id：" + cricketId);
            return;
        }

        // Restores fight age to its maximum by writing the cricket's fields directly. Because the
        // fields are written directly, the flag on the next lines is what marks ServerData as
        // changed.
        ServerData.Instance.mCrickets[cricketId].curFightAge = ServerData.Instance.mCrickets[cricketId].maxFightAge;
        ServerData.Instance.mCrickets[cricketId].isRecoveFightAge = true;
        ServerData.Instance.mServerDataChanged = true;

        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callback?.Invoke(0);
    }

    //刷新上战场的蛐蛐
    public static void RefreshOnWarCricket()
    {
        ServerData.Instance.RefreshOnWarCricket();

        UserModel.Instance.UpdateOnWarCrickets(ServerData.Instance.mOnWarCrickets);
    }



    //上战场
    public static void PutOnWarCrickt(int warIndex, long cricketUID, System.Action<int> callBack = null)
    {
        // Only ownership of the cricket is checked before the slot assignment is handed to
        // ServerData.
        if (!ServerData.Instance.mCrickets.ContainsKey(cricketUID))
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("当前蛐蛐不存在Id：" + cricketUID);
            return;
        }

        ServerData.Instance.UpdateOnWarCrickets(warIndex, cricketUID);
        UserModel.Instance.UpdateOnWarCrickets(ServerData.Instance.mOnWarCrickets);
        callBack?.Invoke(0);
    }

    //交换战场蛐蛐位置
    public static void ChangeOnWarCricketIndex(int warIndex1, int warIndex2, System.Action<int> callBack = null)
    {
        // 0 stands for an empty or missing slot. If both slots are 0, there is nothing to swap and
        // code 10 is returned.
        long uID1 = 0;
        long uID2 = 0;
        if (ServerData.Instance.mOnWarCrickets.ContainsKey(warIndex1))
        {
            uID1 = ServerData.Instance.mOnWarCrickets[warIndex1].UID;
        }
        if (ServerData.Instance.mOnWarCrickets.ContainsKey(warIndex2))
        {
            uID2 = ServerData.Instance.mOnWarCrickets[warIndex2].UID;
        }
        if (uID1 == 0 && uID2 == 0)
        {
            DialogManager.Instance.AddTipDialog("请先上阵蛐蛐");
            callBack?.Invoke(10);
            return;
        }

        // Both writes use UIDs read before either write, so one slot can be empty. Example: slot 0
        // holds 111 and slot 2 is missing. Slot 0 then gets 0, and slot 2 gets 111.
        ServerData.Instance.UpdateOnWarCrickets(warIndex1, uID2);
        ServerData.Instance.UpdateOnWarCrickets(warIndex2, uID1);
        UserModel.Instance.UpdateOnWarCrickets(ServerData.Instance.mOnWarCrickets);
        callBack?.Invoke(0);
    }

    //鼓舞士气
    public static void BoostMoraler(System.Action<int> callBack = null)
    {
        // The flag set by UpdateBoostMorale(true) stays set until ExitFight clears it, which
        // limits the boost to once per fight.
        if (ServerData.Instance.mIsBoostMorale)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("每场战斗只能鼓舞一次气势");
            return;
        }

        UpdateBoostMorale(true);

        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);

    }

    //开启Boost
    public static void UpdateBoostMorale(bool isBoostMorale)
    {
        // Starting or ending is delegated to ServerData. Both branches then push the count and the
        // flag to UserModel.
        if (isBoostMorale)
        {
            ServerData.Instance.StartBoostMorale();
        }
        else
        {
            ServerData.Instance.EndBoostMorale();
        }
        UserModel.Instance.UpdateBoostMorale(ServerData.Instance.mBoostMoraleTimes, ServerData.Instance.mIsBoostMorale);
    }

    //调整战斗速度
    public static void UpdateBattleTimeScaleIndex(int index, System.Action<int> callBack = null)
    {
        // index is passed to ServerData without a range check here.
        ServerData.Instance.UpdateBattleTimeScaleIndex(index);
        UserModel.Instance.UpdateBattleTimeScaleIndex(ServerData.Instance.mBattleTimeScaleIndex);
        callBack?.Invoke(0);
    }

    //开始挑战
    public static void StartFight(System.Action<int> callback = null)
    {
        // The first loop makes sure every war slot holds an owned cricket, which lets the second
        // loop index mCrickets without a key check.
        foreach (var mCricket in ServerData.Instance.mOnWarCrickets)
        {
            if (!ServerData.Instance.mCrickets.ContainsKey(mCricket.Value.UID))
            {
                callback?.Invoke(10);
                DialogManager.Instance.AddTipDialog("请上阵3只蛐蛐");
                return;
            }
        }

        foreach (var mCricket in ServerData.Instance.mOnWarCrickets)
        {
            // Any slotted cricket with fight age 0 or less blocks the fight with code 11.
            if (ServerData.Instance.mCrickets[mCricket.Value.UID].curFightAge <= 0)
            {
                callback?.Invoke(11);
                DialogManager.Instance.AddTipDialog("蛐蛐斗龄为0时不能上阵");
                return;
            }
        }

        //进入战局数据统计
        FormationStrategy();

        ServerData.Instance.StartFight();

        UserModel.Instance.UpdateFightGameLevelID(ServerData.Instance.mFightingLevelID);
        callback?.Invoke(0);
    }


    //开始战斗回合回主角色血量达到满
    public static void StartRound(int roundIndex, System.Action<int> callBack = null)
    {
        // Delegates the round start to ServerData and refreshes the crickets in UserModel.
        ServerData.Instance.StartRound(roundIndex);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
    }

    //结束战斗回合
    public static void EndRound(int roundIndex, bool isWin, System.Action<int> callBack = null)
    {
        // After a round, the war slots, samples and crickets are all refreshed, since
        // ServerData.EndRound may change any of them.
        ServerData.Instance.EndRound(roundIndex, isWin);
        UserModel.Instance.UpdateOnWarCrickets(ServerData.Instance.mOnWarCrickets);
        UserModel.Instance.UpdateSampleCricket(ServerData.Instance.mSampleCrickets);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
    }

    //结束战斗
    public static void EndFight(System.Action<int> callback = null)
    {
        // EndFight also refreshes the game level info, because level progress is held there.
        ServerData.Instance.EndFight();

        UserModel.Instance.UpdateOnWarCrickets(ServerData.Instance.mOnWarCrickets);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        UserModel.Instance.UpdateGameLevelInfo(ServerData.Instance.mGameLevelInfo);
        callback?.Invoke(0);
    }

    //领取战斗奖励
    public static void ReceiveGameLevelReward(bool isAdsReward, System.Action<int> callBack)
    {
        // ServerData credits the gold itself, bypassing UpdateGold. No balance check or money flow
        // is reported here, and UserModel's gold is refreshed directly.
        ServerData.Instance.ReceiveGameLevelReward(isAdsReward);
        UserModel.Instance.UpdateGold(ServerData.Instance.mGold);
        callBack?.Invoke(0);
    }


    public static void UpdateFightGameLevelID(System.Action<int> callBack = null)
    {
        // Asks ServerData to update the fighting level ID, then copies it into UserModel.
        ServerData.Instance.UpdateFightGameLevelID();
        UserModel.Instance.UpdateFightGameLevelID(ServerData.Instance.mFightingLevelID);
    }

    //领取进度奖励
    public static void ReceiveGameLevelProgressReward(int levelRewardID, System.Action<int> callBack = null)
    {
        // A missing key and a false value both count as not yet received. Only a stored true is
        // refused.
        if (ServerData.Instance.mGameLevelProgressReward.ContainsKey(levelRewardID) && ServerData.Instance.mGameLevelProgressReward[levelRewardID])
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("已领取过奖励");
            return;
        }

        // After the grant, gold, crickets and samples are all refreshed in UserModel along with
        // the reward flags.
        ServerData.Instance.ReceiveGameLevelProgressReward(levelRewardID);
        UserModel.Instance.UpdateGameLevelProgressReward(ServerData.Instance.mGameLevelProgressReward);
        UserModel.Instance.UpdateGold(ServerData.Instance.mGold);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        UserModel.Instance.UpdateSampleCricket(ServerData.Instance.mSampleCrickets);
        callBack?.Invoke(0);
    }

    public static void ExitFight(System.Action<int> callBack = null)
    {
        // Clears the boost flag so BoostMoraler can be used again in the next fight.
        UpdateBoostMorale(false);
        callBack?.Invoke(0);
    }

    //调整蛐蛐血量
    public static void RefreshCricketHp(int onWarIndex, int hp, System.Action<int> callBack = null)
    {
        // Sets the HP of the cricket in the given war slot through ServerData.
        ServerData.Instance.UpdateOnWarCricketHp(onWarIndex, hp);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        callBack?.Invoke(0);
    }

    //领取图鉴奖励
    public static void ReceiveSampleReward(System.Action<int> callBack = null)
    {
        // The configuration comes from the current reward ID. Example: with Progress 10, nine
        // collected samples are refused.
        Static_Sample_t sample = StaticDataInterface.Sample.GetSample(ServerData.Instance.mSampleRewardID);
        if (ServerData.Instance.mSampleCrickets.Count < sample.Progress)
        {
            callBack?.Invoke(10);
            DialogManager.Instance.AddTipDialog("未达到领奖条件");
            return;
        }

        UpdateGold(sample.RewardGold, (int errCode) =>
        {
            // After the gold is credited, ServerData advances the reward state and UserModel
            // receives the current mSampleRewardID.
            ServerData.Instance.ReceiveSampleReward();
            UserModel.Instance.UpdateSampleReward(ServerData.Instance.mSampleRewardID);
            callBack?.Invoke(0);
            DataAnalyticsManager.Instance.OnGameMoneyFlow(sample.RewardGold, UserModel.Instance.mGold, DataConstant.Gold_IllustratedBookReward);
        });
    }

    //更新新手引导
    public static void RefreshGuide(int groupID, int guideIndx, System.Action<int> callBack = null)
    {
        // Stores the guide position in ServerData and mirrors it into UserModel.
        ServerData.Instance.RefreshGuide(groupID, guideIndx);
        UserModel.Instance.UpdateGuide(ServerData.Instance.mGuideGroupID, ServerData.Instance.mGuideIndexID);
        callBack?.Invoke(0);
    }

    public static void AddFinishedGuideGroupID(int groupId, System.Action<int> callBack = null)
    {
        // The finished list is what CatchCrickets checks to decide whether scripted tutorial
        // crickets are still handed out.
        ServerData.Instance.AddFinishedGuideGroupID(groupId);
        UserModel.Instance.UpdateFinishedGuideGroupIDList(ServerData.Instance.mFinishedGuideGroupList);
        callBack?.Invoke(0);
    }

    //更新签到
    public static void UpdateSignIn(System.Action<int> callBack = null)
    {
        // Signing in twice on the same day and running past the last configured day both report
        // code 10.
        if (ServerData.Instance.mIsSignIn)
        {
            DialogManager.Instance.AddTipDialog("今日已签到");
            callBack?.Invoke(10);
            return;
        }
        // A null entry for the current day index means no sign-in day is left.
        if (StaticDataInterface.SignIn.GetSignInInfo(ServerData.Instance.mSignInDayIndex) == null)
        {
            DialogManager.Instance.AddTipDialog("已完成签到");
            callBack?.Invoke(10);
            return;
        }

        // ServerData grants the day's reward. Gold, sign-in state, crickets and samples are then
        // all refreshed.
        ServerData.Instance.UpdateSignIn();

        UserModel.Instance.UpdateGold(ServerData.Instance.mGold);
        UserModel.Instance.UpdateSignIn(ServerData.Instance.mSignInDayIndex, ServerData.Instance.mIsSignIn);
        UserModel.Instance.UpdateCrickets(ServerData.Instance.mCrickets);
        UserModel.Instance.UpdateSampleCricket(ServerData.Instance.mSampleCrickets);
        callBack?.Invoke(0);
    }

    //更新推送设置
    public static void UpdatePush(bool AdsPush, System.Action<int> callBack = null) {
        // Stores the ads push setting in ServerData and mirrors it into UserModel.
        ServerData.Instance.UpdateAdsPush(AdsPush);
        UserModel.Instance.UpdateAdsPush(ServerData.Instance.mAdsPush);
        callBack?.Invoke(0);
    }


    /*
     * 作弊子函数
     * */
    public static void PassGameLevel()
    {
        // Marks the current level as passed through ServerData and refreshes the level info in
        // UserModel.
        ServerData.Instance.PassGameLevel(true);
        UserModel.Instance.UpdateGameLevelInfo(ServerData.Instance.mGameLevelInfo);
    }

    public static void GetCricketsById(string cricketID)
    {
        // Sets the one-shot override and catches with voiceIndex 0. The override is used only once
        // the start guide is finished, and the usual backpack and level checks still apply.
        ServerData.Instance.mNextCricketID = cricketID;
        CatchCrickets(0, (errCode, Uid) =>
        {
            if (errCode != 0)
            {
                return;
            }
            DialogManager.Instance.AddTipDialog("获取" + StaticDataInterface.Crickets.GetCricket(cricketID).Name);
        });
    }

    public static void NextCatchCricketById(string cricketID)
    {
        // Only sets the override. The next call to CatchCrickets consumes it.
        ServerData.Instance.mNextCricketID = cricketID;
        DialogManager.Instance.AddTipDialog("当前抓捕必定获得" + StaticDataInterface.Crickets.GetCricket(cricketID).Name);
    }

    #region 统计数据
    /*
     * 进入战局时统计初始出战策略
     * 上场的蛐蛐为战力最高的三只时为第一档，否则为第二档
     * */
    public static void FormationStrategy()
    {
        // Candidates are crickets that are off the shop and have fight age above 0.
        List<MyCricketInfo> candidateCrickets = new List<MyCricketInfo>();
        foreach (var cricket in ServerData.Instance.mCrickets)
        {
            if (!cricket.Value.isOnShop && cricket.Value.curFightAge > 0)
            {
                candidateCrickets.Add(cricket.Value);
            }
        }

        // Sorts by fight power from strongest to weakest by negating the ascending comparison.
        candidateCrickets.Sort((a, b) =>//按战力从大到小排序
        {
            int powerA = GameFunction.GetMyCricketFightPower(a.UID, true);
            int powerB = GameFunction.GetMyCricketFightPower(b.UID, true);
            return -(powerA).CompareTo(powerB);
        });

        // Collects the UIDs of the three strongest candidates.
        List<long> temp1 = new List<long>();
        for (int i = 0; i < 3; i++)
        {
            temp1.Add(candidateCrickets[i].UID);
        }

        // Stays 1 when every slotted UID is among the top three. The first slot outside them
        // raises it to 2 and stops the loop, so the value is always 1 or 2.
        int strategy = 1;
        //策略1
        foreach (var cricket in ServerData.Instance.mOnWarCrickets)
        {
            if (!temp1.Contains(cricket.Value.UID))
            {
                strategy ++;
                break;
            }
        }
        DataAnalyticsManager.Instance.FormationStrategy(strategy);
    }
    #endregion
}
