/*
 * Static helpers shared by UI, battle and scene code. They map cricket quality to sprite names,
 * labels and colours. They also apply building bonuses from static data to the player's crickets
 * in UserModel.Instance to derive HP, attack, momentum and fight power. Other helpers summarise
 * the deployed crickets and compute idle rewards. They also drive the catch-scene flow: unlock,
 * backpack and gold checks, an optional rewarded ad, the server call, then an async scene load
 * behind a transition mask. Ads, purchases and URLs go through thin wrappers over their managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameFunction
{
    #region 蛐蛐相关

    /// <summary>
    /// 获取蛐蛐背景资源名
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static string GetCricketBgRes(int quality)
    {
        // Negative qualities map to the same sprite as their absolute value, so -3 and 3 both give
        // guanzi_3.
        quality = Mathf.Abs(quality);
        return "guanzi_" + quality;
    }

    public static string GetCricketBgRes(bool isSpecial)
    {
        // SetCricketInfo calls this overload with Heterogeneous != 0 as the flag.
        if (isSpecial)
        {
            return "guanzi_6";
        }
        else
        {
            return "guanzi_4";
        }
    }

    public static string GetCricketQualityName(int quality)
    {
        // The sign is dropped here as well. A quality of 0 or anything above 7 falls to the
        // default label.
        quality = Mathf.Abs(quality);
        switch (quality)
        {
            case 1:
                return "异品";
            case 2:
                return "二品";
            case 3:
                return "三品";
            case 4:
                return "四品";
            case 5:
                return "五品";
            case 6:
                return "六品";
            case 7:
                return "七品";
            default:
                return "无品";
        }
    }
    /// <summary>
    /// 获取蛐蛐名字颜色
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static Color32 GetColorByQuality(int quality)
    {
        // The sign is dropped here too. Quality 6 and every unlisted value return the same opaque
        // white.
        quality = Mathf.Abs(quality);
        switch (quality)
        {
            case 1:
                return new Color32(255, 66, 75, 255);
            case 2:
                return new Color32(255, 153, 33, 255);
            case 3:
                return new Color32(235, 100, 255, 255);
            case 4:
                return new Color32(42, 227, 255, 255);
            case 5:
                return new Color32(55, 255, 155, 255);
            case 6:
                return new Color32(255, 255, 255, 255);
            case 7:
                return new Color32(190, 200, 170, 255);
            default:
                return new Color32(255, 255, 255, 255);
        }
    }

    #endregion

    #region 建筑相关
    /// <summary>
    /// 获取建筑描述
    /// </summary>
    /// <param name="buildType"></param>
    /// <returns></returns>
    public static string GetBuildingDes(BuildingType buildType)
    {
        // Building types without a case, including None, get an empty string.
        switch (buildType)
        {
            case BuildingType.UpHp:
                return "提高所有蛐蛐的生命值";
            case BuildingType.UpAttack:
                return "提高所有蛐蛐的攻击力";
            case BuildingType.UpMomentum:
                return "提高所有蛐蛐的气势";
            case BuildingType.RecoverHp:
                return "提高所有蛐蛐的战斗力恢复";
            case BuildingType.LowerFightAgeProbability:
                return "蛐蛐战斗不消耗龄概率";
            default:
                return "";
        }
    }

    /// <summary>
    /// 获取建筑加成属性
    /// </summary>
    /// <param name="buildType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetBuildAddAttribute(BuildingType buildType, int level)
    {
        var buildInfo = StaticDataInterface.Building.GetBuildInfo(buildType, level);
        // -1 marks a level with no row in the building table, so callers must tell it apart from a
        // real bonus of 0.
        if (buildInfo == null)
        {
            return -1;
        }
        return buildInfo.AddAttribute;
    }
    #endregion

    #region 蛐蛐属性

    /// <summary>
    /// 获取蛐蛐生命
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public static int GetMyCricketHp(long uID, bool isMaxHp)
    {
        // A UID not in mCrickets yields 0. The bonus is a percentage from the UpHp building at its
        // current level, applied with integer division: maxHp 100 with AddAttribute 15 gives 100 ×
        // 115 / 100 = 115.
        if (!UserModel.Instance.mCrickets.ContainsKey(uID))
        {
            return 0;
        }
         
        BuildingType buildType = BuildingType.UpHp;
        var buildLevel = UserModel.Instance.mBuildings[buildType].level;
        Static_Building_t buildInfo = StaticDataInterface.Building.GetBuildInfo(buildType, buildLevel);
        return (isMaxHp ? UserModel.Instance.mCrickets[uID].maxHp : UserModel.Instance.mCrickets[uID].curHp) * (100 + buildInfo.AddAttribute) / 100;
    }

    public static int GetMyCricketAttack(long uID)
    {
        if (!UserModel.Instance.mCrickets.ContainsKey(uID))
        {
            return 0;
        }

        // Same percentage scheme, using the UpAttack building. Attack 33 with a bonus of 10 gives
        // 33 × 110 / 100 = 36, with the fraction dropped.
        BuildingType buildType = BuildingType.UpAttack;
        var buildLevel = UserModel.Instance.mBuildings[buildType].level;
        Static_Building_t buildInfo = StaticDataInterface.Building.GetBuildInfo(buildType, buildLevel);
        return UserModel.Instance.mCrickets[uID].curAttack * (100 + buildInfo.AddAttribute) / 100;
    }

    public static int GetMyCricketMomentum(long uID)
    {
        if (!UserModel.Instance.mCrickets.ContainsKey(uID))
        {
            return 0;
        }

        // Same scheme, using the UpMomentum building.
        BuildingType buildType = BuildingType.UpMomentum;
        var buildLevel = UserModel.Instance.mBuildings[buildType].level;
        Static_Building_t buildInfo = StaticDataInterface.Building.GetBuildInfo(buildType, buildLevel);
        return UserModel.Instance.mCrickets[uID].curMomentum * (100 + buildInfo.AddAttribute) / 100;
    }

    /// <summary>
    /// 战力为不带鼓舞加成的战力
    /// 战力公式 原本战力后乘以 "生命/最大生命"
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public static int GetMyCricketFightPowerNoBuf(long uID, bool isReal)
    {
        if (!UserModel.Instance.mCrickets.ContainsKey(uID))
        {
            return 0;
        }
        // GetRealData supplies the building-adjusted stats. For MyCricketInfo those stats are
        // cached, so a building upgrade shows only after ClearCacheData.
        var cricket = UserModel.Instance.mCrickets[uID].GetRealData();

        int curHp = cricket.curHp;
        int Hp = cricket.maxHp;
        int Momentum = cricket.curMomentum;
        int Attack = cricket.curAttack;
        // Example: attack 20, maxHp 100 and momentum 30 give 20 × 5 + 100 + 30 = 230.
        int fightPower = GetCricketBaseFightPower(Hp, Momentum, Attack);
  
        if (isReal)
        {
            return fightPower;
        }
        else
        {
            // Non-real power is scaled by the share of HP left: curHp 50 of 100 turns 230 into
            // 115.
            return (int)((float)curHp / Hp * fightPower);
        }
    }

    /// <summary>
    /// 战力
    /// 战力公式 原本战力后乘以 "生命/最大生命"
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public static int GetMyCricketFightPower(long uID, bool isReal = false)
    {
        if (!UserModel.Instance.mCrickets.ContainsKey(uID))
        {
            return 0;
        }

        var cricket = UserModel.Instance.mCrickets[uID].GetRealData();

        int curHp = cricket.curHp;
        int Hp = cricket.maxHp;
        int Momentum = cricket.curMomentum;
        int Attack = cricket.curAttack;
        // With the morale boost, HP, momentum and attack all rise by the configured percentage,
        // and curHp is set to the raised maximum. That makes the HP ratio below 1, so the non-real
        // power equals the real one. Example: Hp 200 with a value of 10 becomes 220.
        if (UserModel.Instance.mIsBoostMorale)
        {
            int addDiscount = StaticDataInterface.Configs.GetIntDataById("AdsAddFightPowerValue");
            int addHp = Hp * addDiscount / 100;
            Hp += addHp;
            Momentum = Momentum * (100 + addDiscount) / 100;
            Attack = Attack * (100 + addDiscount) / 100;
            curHp = Hp;
        }
        int fightPower = GetCricketBaseFightPower(Hp, Momentum, Attack);

        if (isReal)
        {
            return fightPower;
        }
        else
        {
            return (int)((float)curHp / Hp * fightPower);
        }
    }

    //获取蛐蛐基础战力
    public static int GetCricketBaseFightPower(int maxHp, int momentum, int attack)
    {
        // Attack weighs five times as much as HP or momentum.
        return attack * 5 + maxHp + momentum;
    }
    /// <summary>
    /// 获取关卡中蛐蛐的最终属性
    /// </summary>
    /// <param name="gameLevelID"></param>
    /// <param name="cricketId"></param>
    /// <param name="fightPower"></param>
    /// <param name="hp"></param>
    /// <param name="attack"></param>
    /// <param name="momentum"></param>
    public static void GetCricketAddAttribute(int gameLevelID, string cricketId, int fightPower, ref int hp, ref int attack, ref int momentum)
    {
        // The level's Addition value, turned into a percentage: 0.1 becomes 10.
        float randomValue = StaticDataInterface.GameLevel.GetGameLevelInfo(gameLevelID).Addition * 100;
        //最终属性随机加属性系数
        Static_Cricket_t cricketInfo = StaticDataInterface.Crickets.GetCricket(cricketId);
        //原始蛐蛐战力
        int ysfightPower = GetCricketBaseFightPower(cricketInfo.MinHp, cricketInfo.MinMomentum, cricketInfo.MinAttack);
        // fightValue + 1 is the ratio of the requested fight power to the cricket's base power at
        // its minimum stats.
        float fightValue = (float)fightPower / ysfightPower - 1;

        // Each minimum stat is scaled by that ratio and then by the Addition percentage, then
        // truncated to int. Example: MinHp 100, ratio 2 and Addition 10 give 100 × 2 × 110 / 100 =
        // 220.
        hp = (int)(cricketInfo.MinHp * (fightValue + 1) * (100 + randomValue) / 100);
        attack = (int)(cricketInfo.MinAttack * (fightValue + 1) * (100 + randomValue) / 100);
        momentum = (int)(cricketInfo.MinMomentum * (fightValue + 1) * (100 + randomValue) / 100);
    }

    #endregion

    /// <summary>
    /// 设置蛐蛐信息
    /// </summary>
    public static void SetCricketInfo(string cricketID, Image cricketBg, Image cricketIcon, Text cricketName = null, Image cricketQuality = null, Image quality = null)
    {
        Static_Cricket_t cricketInfo = StaticDataInterface.Crickets.GetCricket(cricketID);
        // An unknown cricket ID leaves every widget untouched.
        if (cricketInfo == null)
        {
            return;
        }

        // Each widget is optional and is updated only when passed. SetNativeSize after each sprite
        // swap resizes the Image to fit the new sprite.
        if (cricketBg != null)
        {
            UnityHelper.UpdateSprite(Constant.res_path_cricket_bg + GetCricketBgRes(cricketInfo.Heterogeneous!=0), cricketBg);
            cricketBg.SetNativeSize();
        }

        if (cricketIcon != null)
        {
            UnityHelper.UpdateSprite(Constant.res_path_cricket_icon + cricketInfo.Icon, cricketIcon);
            cricketIcon.SetNativeSize();
        }

        if (cricketName != null)
        {
            cricketName.text = cricketInfo.Name;
            cricketName.color = GetColorByQuality(cricketInfo.Quality);
        }

        if (cricketQuality != null)
        {
            // The quality sprites use the absolute quality, like the other quality helpers.
            UnityHelper.UpdateSprite(Constant.res_path_cricket_quality + "txt_pin_" + Math.Abs(cricketInfo.Quality), cricketQuality);
            cricketQuality.SetNativeSize();
        }

        if (quality != null)
        {
            UnityHelper.UpdateSprite(Constant.res_path_cricket_quality + "txt_shupin_" + Math.Abs(cricketInfo.Quality), quality);
            quality.SetNativeSize();
        }
    }

    public static FightCricketResult GetBattleResult()
    {
        int winCount = 0;
        int loseCount = 0;
        // A result needs a strict majority. With 5 crickets the half is 2, so 3 wins are needed.
        // With 4 crickets a 2 to 2 split gives None, and so does an empty line-up.
        int crickeNumber = UserModel.Instance.mOnWarCrickets.Count / 2;
        foreach (var cricket in UserModel.Instance.mOnWarCrickets)
        {
            if (cricket.Value.fightResult == FightCricketResult.Win)
            {
                winCount++;
            }
            else if (cricket.Value.fightResult == FightCricketResult.Lose)
            {
                loseCount++;
            }
        }
        
        if (winCount > crickeNumber)
        {
            return FightCricketResult.Win;
        }
        else if (loseCount > crickeNumber)
        {
            return FightCricketResult.Lose;
        }
        else
        {
            return FightCricketResult.None;
        }
    }

    /// <summary>
    /// Returns the keys of all crickets whose isOnShop is set, in dictionary enumeration order. The
    /// caller gets UIDs, not a count.
    /// </summary>
    public static List<long> GetOnShopCricketNumber()
    {
        List<long> cricketNumber = new List<long>();
        foreach (var cricket in UserModel.Instance.mCrickets)
        {
            if (cricket.Value.isOnShop)
            {
                cricketNumber.Add(cricket.Key);
            }
        }
        return cricketNumber;
    }

    public static bool IsOnWarCricket(long uid)
    {
        // Linear scan of the deployed crickets by UID.
        foreach (var item in UserModel.Instance.mOnWarCrickets)
        {
            if (item.Value.UID == uid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 上阵的血量是否满
    /// </summary>
    /// <returns></returns>
    public static bool OnWarCricketHpIsFull()
    {
        // Returns true for an empty line-up and stops at the first cricket below its maximum.
        // maxHp comes from GetRealData and includes the UpHp building bonus.
        bool isFull = true;
        foreach (var cricket in UserModel.Instance.mOnWarCrickets)
        {
            var cricketData = UserModel.Instance.mCrickets[cricket.Value.UID].GetRealData();
            if (cricketData.curHp < cricketData.maxHp)
            {
                isFull = false;
                break;
            }
        }
        return isFull;
    }

    /// <summary>
    /// 上阵的战斗龄是否足够
    /// </summary>
    /// <returns></returns>
    public static bool OnWarCricketFightAgeIsEnoug()
    {
        bool isEnoug = true;
        foreach (var cricket in UserModel.Instance.mOnWarCrickets)
        {
            // A cricket blocks the fight only when it has no fight age left and isRecoveFightAge
            // is not set.
            if (UserModel.Instance.mCrickets[cricket.Value.UID].curFightAge<=0 && !UserModel.Instance.mCrickets[cricket.Value.UID].isRecoveFightAge)
            {
                isEnoug = false;
                break;
            }
        }
        return isEnoug;
    }

    /// <summary>
    /// 获取离线收益
    /// </summary>
    /// <param name="timestamp">上次时间戳</param>
    /// <returns></returns>
    public static int GetOnHookReward(long timestamp)
    {
        //离线总时长
        int totalTime = Constant.MAX_ONHOOK_GRAND_TOTAL;

        //离线时长
        long offlineTime = (WorldTimeManager.Instance.TimestampNow() - timestamp) / 1000;
        Debug.Log("上次时间戳：" + timestamp);
        Debug.Log("当前时间戳：" + WorldTimeManager.Instance.TimestampNow());
        Debug.Log("_时长：" + offlineTime);
        // Timestamps are in milliseconds, hence the division by 1000. The offline seconds are then
        // capped at MAX_ONHOOK_GRAND_TOTAL.
        if (offlineTime > totalTime)
        {
            offlineTime = totalTime;
        }

        //获取间隔
        int tempValue = (int)(offlineTime / Constant.ONHOOK_REWARD_INTERVAL);

        // Only whole intervals count. With a 60-second interval, 3,700 seconds gives 61 intervals,
        // and each pays GetOnHookRewardAddSpeed.
        int addSpeed = ServerData.Instance.GetOnHookRewardAddSpeed();

        return tempValue * addSpeed;
    }

    /// <summary>
    /// 打开广告提示
    /// </summary>
    public static void OpenAdsTip(string tittle, Action confirm, Action cancel = null)
    {
        // The dialog reads these three keys. cancel is stored even when it is null.
        var param = new Dictionary<string, object>();
        param.Add("tittleName", tittle);
        param.Add("confirm", confirm);
        param.Add("cancel", cancel);
        DialogManager.Instance.CreateDialog("UI/AdsTip/AdsTipDialog", param);
    }

    /// <summary>
    /// 选择抓蛐蛐场景
    /// </summary>
    /// <param name="sceneID"></param>
    public static void SelectCatchScene(int sceneID)
    {
        //判断该场景是否解锁
        Static_Catch_t cacthInfo = StaticDataInterface.CatchCricket.GetCatchInfo(sceneID);
        // The scene stays locked unless the player's current levelID is past the requirement.
        // RequireGameLevel 5 is still locked at level 5 and opens at level 6.
        if (cacthInfo.RequireGameLevel >= UserModel.Instance.mGameLevelInfo.levelID)
        {
            Static_GameLevel_t level = StaticDataInterface.GameLevel.GetGameLevelInfo(cacthInfo.RequireGameLevel);
            DialogManager.Instance.AddTipDialog("通关"+ level.GroupName+level.LevelName+"解锁");
            return;
        }
        //判断背包是否满了
        if (!ServerData.Instance.IsEnoughBackpack(3))
        {
            // The backpack check comes before the gold check, so a full backpack stops entry even
            // when an ad could pay for it.
            DialogManager.Instance.AddTipDialog("蛐蛐太多，出售一部分再抓吧");
            return;
        }
        //判断金币是否够不够
        if (UserModel.Instance.mGold < cacthInfo.CostGold)
        {
            // When gold is short, the ad button showing is logged and an ad is offered. Only a
            // finished ad enters the scene for free, and declining does nothing.
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_FreeCatch);
            string text = "入场费不足，是否观看广告免费入场?";
            DialogManager.Instance.AddPopDialog(text, () => {
                ShowRewardAd(DataConstant.AdPosition_FreeCatch, () => {
                    EntryScene(sceneID, true);
                });
            }, () => { });
            return;
        }
        EntryScene(sceneID, false);
    }

    public static void EntryScene(int sceneID, bool isFree)
    {
        ApiHelper.EntryCatchScene(sceneID, isFree, (int errCode) =>
        {
            // Any non-zero server error code aborts silently, before the music, dialogs or scene
            // change.
            if (errCode != 0)
            {
                return;
            }
            AudioManager.Instance.StopBgMusic();
            DialogManager.Instance.DestroyAllDialog();
            // Scene IDs 1 to 4 map to analytics button types. Any other ID logs an empty button
            // type.
            string buttonType = "";
            if (sceneID == 1)
            {
                buttonType = DataConstant.ButtonType_CatchCricket_CaoCong;
            }
            else if (sceneID == 2)
            {
                buttonType = DataConstant.ButtonType_CatchCricket_YeWai;
            }
            else if (sceneID == 3)
            {
                buttonType = DataConstant.ButtonType_CatchCricket_XiBian;
            }
            else if (sceneID == 4)
            {
                buttonType = DataConstant.ButtonType_CatchCricket_ShanLin;
            }
            DataAnalyticsManager.Instance.ButtonClick(buttonType);
            // Loaded with MaskOut instead of the default FadeOut.
            LoadSceneAsync(Constant.CATCH_CRICKET_SCENE, null, TransitionScene.MaskType.MaskOut);
        });
    }

    #region SDK相关

    public static void OpenUrl(string url)
    {
        // Null or empty URLs are ignored.
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        Application.OpenURL(url);
    }

    /// <summary>
    /// 获取广告奖励金币
    /// </summary>
    /// <returns></returns>
    public static int GetAdsRewardGold()
    {
        int rewardGold = 0;
        // Sums over every BuildingType except None, reading each building's level from ServerData
        // rather than UserModel. Each level's OnHookRewardGold is multiplied by the
        // ReceiveAdsGoldByBuildingReward config. Example: gold 10 and 20 with a multiplier of 3
        // give 90.
        foreach (BuildingType buildType in Enum.GetValues(typeof(BuildingType)))
        {
            if (buildType == BuildingType.None)
            {
                continue;
            }
            int gold = StaticDataInterface.Building.GetBuildInfo(buildType, ServerData.Instance.mBuildings[buildType].level).OnHookRewardGold;
            rewardGold += gold* StaticDataInterface.Configs.GetIntDataById("ReceiveAdsGoldByBuildingReward");
        }

        return rewardGold;
    }

    public static string GetTime(long t)
    {
        // Formats seconds as m:ss with no hours field: 125 gives 2:05 and 3725 gives 62:05.
        long min = t / 60;
        long sec = t - (min * 60);

        return String.Format("{0:d1}:{1:d2}", min, sec);
    }

    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="adPosition"></param>
    /// <param name="callBack"></param>
    public static void ShowRewardAd(string adPosition, Action callBack)
    {
        DataAnalyticsManager.Instance.OnRewardVideoButtonClick(adPosition);
        // The callback runs only when the ad closes as FINISHED. Other close types drop it.
        AdManager.Instance.ShowRewardAd(adPosition, (adType, closeType) =>
        {
            if (closeType == AdCloseType.FINISHED)
            {
                callBack?.Invoke();
            }
        });
    }

    /// <summary>
    /// 展示插页广告
    /// </summary>
    /// <param name="closeCallback"></param>
    public static void ShowInterstitialAd(Action closeCallback)
    {
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="productID"></param>
    /// <param name="successAction"></param>
    /// <param name="failAction"></param>
    public static void Purchase(string productID, Action successAction=null, Action failAction=null)
    {
        // Passes both callbacks straight to the IAP manager singleton.
        IAPManager.GetInstance().Purchase(productID, successAction, failAction);
    }

    #endregion

    #region SCENES

    public static void LoadSceneAsync(string sceneName, Action completed = null, TransitionScene.MaskType showMask =TransitionScene.MaskType.FadeOut)
    {
        // The mask is shown before loading starts, and completed runs before the mask is hidden.
        // Any setup done in completed therefore happens behind the mask.
        TransitionScene.Instance.ShowMask(showMask);
        UnityHelper.LoadSceneAsync(sceneName, () =>
        {
            completed?.Invoke();
            TransitionScene.Instance.HideMask(showMask);
            
        });
    }

    #endregion
}
