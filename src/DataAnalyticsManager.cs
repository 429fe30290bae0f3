/*
 * Lazily created singleton that turns game and ad events into analytics reports. Each public
 * method builds a Dictionary of named fields and serializes it to JSON with Newtonsoft. It sends
 * the JSON through LGSDKCore.AppLogService.OnEventV3 under a fixed event name and writes the same
 * JSON to the Unity log. Numeric codes are translated into Chinese labels before sending, with
 * private helpers mapping ad positions to a position category and cricket quality to a grade name.
 * Every ad event carries the Android ad unit id from Config.
 */
using ByteDance.Union;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class DataAnalyticsManager
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static DataAnalyticsManager instance;

    public static DataAnalyticsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataAnalyticsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// 启动初始化流程埋点
    /// </summary>
    public void OnGameInit(DataGameInitSetp setp)
    {
        // A step not listed below still reports its numeric id, but with an empty name.
        string stepName = "";
        switch (setp)
        {
            case DataGameInitSetp.Open:
                stepName = "打开App";
                break;
            case DataGameInitSetp.InitTime:
                stepName = "初始化时间";
                break;
            case DataGameInitSetp.LoadData:
                stepName = "加载配置文件";
                break;
            case DataGameInitSetp.LoadRes:
                stepName = "加载资源";
                break;
            case DataGameInitSetp.LoadSaveData:
                stepName = "加载用户存档";
                break;
            case DataGameInitSetp.EnterMain:
                stepName = "进入主界面";
                break;
        }

        // Reachability is read when the event is sent, so each step reports the network state at
        // that moment.
        string network = "";
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                network = "无网络";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                network = "移动网络";
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                network = "WiFi";
                break;
        }

        var dic = new Dictionary<string, object>();
        // The step is sent as its enum's integer value alongside the label.
        dic.Add("initid", (int)setp);
        dic.Add("initname", stepName);
        dic.Add("network", network);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_init", json);
        Debug.Log("ohayoo_game_init：" + json);
    }

    /// <summary>
    /// 引导埋点
    /// </summary>
    /// <param name="groupId">大引导id</param>
    /// <param name="index">小引导步骤id</param>
    /// <param name="desc">引导步骤描述</param>
    public void OnGuideEvent(int groupId, int index, string desc)
    {
        var dic = new Dictionary<string, object>();
        // The two ids are packed into one number: group 3, index 5 gives 3005. The index must stay
        // below 1000 to keep groups apart, because group 1 index 1000 and group 2 index 0 both
        // give 2000.
        dic.Add("guideid", groupId * 1000 + index);
        dic.Add("guidedesc", desc);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_guide", json);
        Debug.Log("ohayoo_game_guide：" + json);
    }

    /// <summary>
    /// 游戏货币流向埋点
    /// </summary>
    public void OnGameMoneyFlow(long addCount, long leftCount, string reason)
    {
        // A zero change sends nothing.
        if (addCount == 0)
            return;

        var dic = new Dictionary<string, object>();
        dic.Add("moneytype", 2);
        dic.Add("moneyname", "金币");
        // The direction and the amount are sent separately. An addCount of -250 gives addorreduce
        // 0 and mchange 250, while +250 gives 1 and 250.
        dic.Add("addorreduce", addCount > 0 ? 1 : 0);
        dic.Add("mchange", System.Math.Abs(addCount));
        dic.Add("moneyleft", leftCount);
        dic.Add("reason", reason);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_moneyflow", json);
        Debug.Log("ohayoo_game_moneyflow：" + json);
    }

    /// <summary>
    /// 请求广告埋点
    /// </summary>
    public void OnRewardVideoRequest()
    {
        var dic = new Dictionary<string, object>();
        dic.Add("ad_type", "激励视频");
        // The ad unit id is the Android constant, whatever platform the game runs on.
        dic.Add("rit_id", Config.OHAYOO_AD_ID_ANDROID);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_request", json);
        Debug.Log("ohayoo_game_request：" + json);
    }

    /// <summary>
    /// 请求广告反馈埋点
    /// </summary>
    public void OnRewardVideoSend(string errCode, bool isSuccess)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("ad_type", "激励视频");
        dic.Add("rit_id", Config.OHAYOO_AD_ID_ANDROID);
        // The SDK error code is forwarded as a string, together with a success or failure label.
        dic.Add("ad_code", errCode);
        dic.Add("result", isSuccess ? "成功" : "失败");

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_send", json);
        Debug.Log("ohayoo_game_send：" + json);
    }

    /// <summary>
    /// Maps an ad position constant to a category label. Several positions share a category, and
    /// any position not listed falls back to the initial "多倍奖励" label, the same one that HomeReward
    /// and LevelReward get.
    /// </summary>
    private string GetPositionType(string adPosition)
    {
        string positionType = "多倍奖励";
        if (adPosition == DataConstant.AdPosition_AdBoxReward)
        {
            positionType = "每日任务";
        }
        else if (adPosition == DataConstant.AdPosition_HomeReward)
        {
            positionType = "多倍奖励";
        }
        else if (adPosition == DataConstant.AdPosition_FreeCatch)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_CatchTime)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_SuperCatch)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_QuickSell)
        {
            positionType = "加速";
        }
        else if (adPosition == DataConstant.AdPosition_AddPower)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_RecoverAge)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_LevelReward)
        {
            positionType = "多倍奖励";
        }

        return positionType;
    }

    /// <summary>
    /// 广告按钮展示埋点
    /// </summary>
    public void OnRewardVideoButtonShow(string adPosition)
    {
        // AdsRewardDialog and AdsTipDialog call this from Start, so it is reported once each time
        // one of those dialogs opens.
        var dic = new Dictionary<string, object>();
        dic.Add("ad_type", "激励视频");
        dic.Add("rit_id", Config.OHAYOO_AD_ID_ANDROID);
        dic.Add("ad_position", adPosition);
        dic.Add("ad_position_type", GetPositionType(adPosition));

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_button_show", json);
        Debug.Log("ohayoo_game_button_show：" + json);
    }

    /// <summary>
    /// 广告点击埋点
    /// </summary>
    public void OnRewardVideoButtonClick(string adPosition)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("ad_type", "激励视频");
        dic.Add("rit_id", Config.OHAYOO_AD_ID_ANDROID);
        dic.Add("ad_position", adPosition);
        dic.Add("ad_position_type", GetPositionType(adPosition));

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_button_click", json);
        Debug.Log("ohayoo_game_button_click：" + json);
    }

    /// <summary>
    /// 广告播放埋点
    /// </summary>
    public void OnRewardVideoShow(string adPosition)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("ad_type", "激励视频");
        dic.Add("rit_id", Config.OHAYOO_AD_ID_ANDROID);
        dic.Add("ad_position", adPosition);
        dic.Add("ad_position_type", GetPositionType(adPosition));
        // rit_scene is always "0", and the scene description repeats the ad position.
        dic.Add("rit_scene", "0");
        dic.Add("rit_scene_describe", adPosition);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_show", json);
        Debug.Log("ohayoo_game_show：" + json);
    }

    /// <summary>
    /// 广告播放完成埋点
    /// </summary>
    public void OnRewardVideoShowEnd(string adPosition, AdCloseType closeType)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("ad_type", "激励视频");
        dic.Add("rit_id", Config.OHAYOO_AD_ID_ANDROID);
        dic.Add("ad_position", adPosition);
        dic.Add("ad_position_type", GetPositionType(adPosition));

        // FINISHED reports success, CLOSE reports skipped, and LOAD_FAILED reports failure. Any
        // other close type keeps the success label set here.
        string result = "成功";
        if (closeType == AdCloseType.FINISHED)
        {
            result = "成功";
        }
        else if (closeType == AdCloseType.CLOSE)
        {
            result = "跳过";
        }
        else if (closeType == AdCloseType.LOAD_FAILED)
        {
            result = "失败";
        }

        dic.Add("result", result);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_show_end", json);
        Debug.Log("ohayoo_game_show_end：" + json);
    }

    /// <summary>
    /// 任务开始/完成上报
    /// </summary>
    /// <param name="taskId">任务ID</param>
    public void Task(string taskId, string taskName)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("tasktype", "主线任务");
        dic.Add("taskid", taskId);
        dic.Add("taskname", taskName);
        // result is always 1, so start and completion reports look the same in this field.
        dic.Add("result", 1);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_task", json);
        Debug.Log("ohayoo_game_task：" + json);
    }

    /// <summary>
    /// 按钮点击上报
    /// </summary>
    /// <param name="buttonName">按钮id</param>
    public void ButtonClick(string buttonName)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("buttonname", buttonName);
        // buttonresult is always 1; only the button name varies.
        dic.Add("buttonresult", 1);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_buttonclick", json);
        Debug.Log("ohayoo_game_buttonclick：" + json);
    }

    /// <summary>
    /// 建筑升级埋点
    /// </summary>
    /// <param name="buildId">建筑id</param>
    /// <param name="level">建筑等级</param>
    public void UpgradeBuild(string buildId, int level)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("buildid", buildId);
        dic.Add("level", level);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_upgradebuilding", json);
        Debug.Log("custom_event_upgradebuilding：" + json);
    }

    /// <summary>
    /// qte埋点
    /// </summary>
    /// <param name="setp">埋点类型 0：开始 1：完成 2：跳过</param>
    public void QTE(int setp)
    {
        var dic = new Dictionary<string, object>();
        // Steps outside 0 to 2 keep the start label. For example, setp 5 reports "开始".
        string setpName = "开始";
        if (setp == 0)
        {
            setpName = "开始";
        }
        else if (setp == 1)
        {
            setpName = "完成";
        }
        else if (setp == 2)
        {
            setpName = "跳过";
        }
        dic.Add("step", setpName);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_qte", json);
        Debug.Log("custom_event_qte：" + json);
    }

    /// <summary>
    /// 捕捉玩法埋点
    /// </summary>
    /// <param name="setp">埋点类型 0:进入 1：抛射 2：成功捕获 3：未捕获 4：退出</param>
    public void CatchCricket(int setp)
    {
        var dic = new Dictionary<string, object>();
        // Steps outside 0 to 4 keep the enter label, the same as step 0.
        string setpName = "进入";
        if (setp == 0)
        {
            setpName = "进入";
        }
        else if (setp == 1)
        {
            setpName = "抛射";
        }
        else if (setp == 2)
        {
            setpName = "成功捕获";
        }
        else if (setp == 3)
        {
            setpName = "未捕获";
        }
        else if (setp == 4)
        {
            setpName = "退出";
        }
        dic.Add("step", setpName);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_catchcricket", json);
        Debug.Log("custom_event_catchcricket：" + json);
    }

    /// <summary>
    /// 闯关玩法埋点
    /// </summary>
    /// <param name="setp">埋点类型 0:进入 1：成功 2：失败</param>
    public void Level(int levelId, int setp = 0)
    {
        var dic = new Dictionary<string, object>();
        // The default of 0 and any step outside 0 to 2 both report entering the level.
        string setpName = "进入";
        if (setp == 0)
        {
            setpName = "进入";
        }
        else if (setp == 1)
        {
            setpName = "成功";
        }
        else if (setp == 2)
        {
            setpName = "失败";
        }
        dic.Add("step", setpName);
        dic.Add("levelid", levelId);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_level", json);
        Debug.Log("custom_event_level：" + json);
    }

    /// <summary>
    /// 解锁内容
    /// </summary>
    public void UnlockLevel(string unlockName, int unlockId)
    {
        var dic = new Dictionary<string, object>();
        dic.Add("unlocktype", "关卡解锁");
        // The unlock id is sent as a string, unlike the integer level id in Level.
        dic.Add("unlockid", unlockId.ToString());
        dic.Add("unlockname", unlockName);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("ohayoo_game_unlock", json);
        Debug.Log("ohayoo_game_unlock：" + json);
    }

    /// <summary>
    /// 闯关玩法 虫子血量 埋点
    /// </summary>
    /// <param name="quality">负数表示异种虫</param>
    /// <param name="leftHp">虫子血量</param>
    public void CricketHp(int quality, int leftHp)
    {
        // Only a few hp bands are reported. Values from 31 to 50 give 40, 11 to 30 give 20, and 10
        // or less give 0. Anything above 50 returns without sending.
        int lastHp = 40;
        if (leftHp <= 50 && leftHp > 30)
        {
            lastHp = 40;
        }
        else if (leftHp <= 30 && leftHp > 10)
        {
            lastHp = 20;
        }
        else if (leftHp <= 10)
        {
            lastHp = 0;
        }
        else
            return;

        // A negative quality marks a variant cricket; GetQualityName adds the variant prefix for
        // it.
        string name = GetQualityName(quality);

        var dic = new Dictionary<string, object>();
        dic.Add("quality", name);
        dic.Add("hp", lastHp);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_crickethp", json);
        Debug.Log("custom_event_crickethp：" + json);
    }

    /// <summary>
    /// 闯关玩法 虫子时间结束当前血量 埋点
    /// </summary>
    /// <param name="quality">负数表示异种虫</param>
    /// <param name="leftAge">虫子时间</param>
    public void CricketAge(int quality, int leftAge)
    {
        string name = GetQualityName(quality);

        var dic = new Dictionary<string, object>();
        dic.Add("quality", name);
        // Age is sent as given, without the banding that CricketHp applies to hp.
        dic.Add("age", leftAge);

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_cricketage", json);
        Debug.Log("custom_event_cricketage：" + json);
    }

    /// <summary>
    /// Looks up the grade by absolute value, then adds the variant prefix for negatives. For
    /// example, -3 gives 异种三品. A quality of 0 or above 7 keeps the default 七品.
    /// </summary>
    string GetQualityName(int quality)
    {
        string name = "七品";
        int checkValue = Mathf.Abs(quality);
        if (checkValue == 7)
        {
            name = "七品";
        }
        else if (checkValue == 6)
        {
            name = "六品";
        }
        else if (checkValue == 5)
        {
            name = "五品";
        }
        else if (checkValue == 4)
        {
            name = "四品";
        }
        else if (checkValue == 3)
        {
            name = "三品";
        }
        else if (checkValue == 2)
        {
            name = "二品";
        }
        else if (checkValue == 1)
        {
            name = "级品";
        }

        if (quality < 0)
        {
            name = "异种" + name;
        }

        return name;
    }

    /// <summary>
    /// 部队编辑埋点
    /// </summary>
    /// <param name="strategy">战术</param>
    public void FormationStrategy(int strategy)
    {
        var dic = new Dictionary<string, object>();
        // Only strategy 1 is labelled power-first; every other value is sent as "其他".
        dic.Add("strategy", strategy == 1 ? "战力优先" : "其他");

        var json = JsonConvert.SerializeObject(dic);

        LGSDKCore.AppLogService.OnEventV3("custom_event_formationstrategy", json);
        Debug.Log("custom_event_formationstrategy：" + json);
    }
}
