/*
 * Row types for static game tables, each built from one row given as a dictionary from column name
 * to cell text. Every constructor looks up a fixed list of column names. A numeric column becomes
 * 0 when its cell is exactly the empty string and is otherwise parsed with int.Parse or
 * float.Parse; text columns are copied unchanged. The dictionary is passed by ref but is never
 * reassigned or modified. A missing column throws KeyNotFoundException, and text that does not
 * parse (for example "abc", " ", or an int above 2147483647) throws from the Parse call, so one
 * bad cell stops the whole row.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One building level. Numbers follow the empty-means-zero rule: a row with Type "2", Level "" and
/// UpGradeGold "150" gives Type 2, Level 0 and UpGradeGold 150.
/// </summary>
public class Static_Building_t
{
    public Static_Building_t(ref Dictionary<string, string> rValueSet)
    {
        // Only exactly "" falls back to 0. A null cell is not equal to "", so it reaches
        // int.Parse, which throws ArgumentNullException.
        string value = rValueSet["Type"];
        if (value != "")
        {
            this.Type = int.Parse(value);
        }
        else
        {
            this.Type = 0;
        }
        string value2 = rValueSet["Level"];
        if (value2 != "")
        {
            this.Level = int.Parse(value2);
        }
        else
        {
            this.Level = 0;
        }
        string value3 = rValueSet["AddAttribute"];
        if (value3 != "")
        {
            this.AddAttribute = int.Parse(value3);
        }
        else
        {
            this.AddAttribute = 0;
        }
        string value4 = rValueSet["UpGradeGold"];
        if (value4 != "")
        {
            this.UpGradeGold = int.Parse(value4);
        }
        else
        {
            this.UpGradeGold = 0;
        }
        string value5 = rValueSet["RequireGameLevel"];
        if (value5 != "")
        {
            this.RequireGameLevel = int.Parse(value5);
        }
        else
        {
            this.RequireGameLevel = 0;
        }
        string value6 = rValueSet["OnHookRewardGold"];
        if (value6 != "")
        {
            this.OnHookRewardGold = int.Parse(value6);
        }
        else
        {
            this.OnHookRewardGold = 0;
        }
        // Resource columns are stored as raw text; an empty cell stays an empty string rather than
        // becoming null.
        string resIcon = rValueSet["ResIcon"];
        this.ResIcon = resIcon;
        string resName = rValueSet["ResName"];
        this.ResName = resName;
        string resMainScene = rValueSet["ResMainScene"];
        this.ResMainScene = resMainScene;
    }

    /// <summary>
    /// These public fields are written here only by the constructor, but nothing stops later code
    /// from changing them.
    /// </summary>
    public int Type;

    public int Level;

    public int AddAttribute;

    public int UpGradeGold;

    public int RequireGameLevel;

    public int OnHookRewardGold;

    public string ResIcon;

    public string ResName;

    public string ResMainScene;
}
/// <summary>
/// One catch setup. Its numbers use the empty-means-zero rule, while Quality, QualityWeight,
/// SuperQuality and SuperQualityWeight are kept as unparsed strings for later code to convert.
/// </summary>
public class Static_Catch_t
{
    public Static_Catch_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["ID"];
        if (value != "")
        {
            this.ID = int.Parse(value);
        }
        else
        {
            this.ID = 0;
        }
        string bgIcon = rValueSet["BgIcon"];
        this.BgIcon = bgIcon;
        string value2 = rValueSet["VoiceIndex"];
        if (value2 != "")
        {
            this.VoiceIndex = int.Parse(value2);
        }
        else
        {
            this.VoiceIndex = 0;
        }
        string value3 = rValueSet["VoiceWeight"];
        if (value3 != "")
        {
            // float.Parse follows the current culture, so a cell like "0.5" parses as expected
            // only where the decimal separator is a dot.
            this.VoiceWeight = float.Parse(value3);
        }
        else
        {
            this.VoiceWeight = 0f;
        }
        string quality = rValueSet["Quality"];
        this.Quality = quality;
        string qualityWeight = rValueSet["QualityWeight"];
        this.QualityWeight = qualityWeight;
        string value4 = rValueSet["DownTime"];
        if (value4 != "")
        {
            this.DownTime = int.Parse(value4);
        }
        else
        {
            this.DownTime = 0;
        }
        // The Super columns form a second set of weight, quality and down-time values, parsed the
        // same way as the first set.
        string value5 = rValueSet["SuperVoiceWeight"];
        if (value5 != "")
        {
            this.SuperVoiceWeight = float.Parse(value5);
        }
        else
        {
            this.SuperVoiceWeight = 0f;
        }
        string superQuality = rValueSet["SuperQuality"];
        this.SuperQuality = superQuality;
        string superQualityWeight = rValueSet["SuperQualityWeight"];
        this.SuperQualityWeight = superQualityWeight;
        string value6 = rValueSet["SuperDownTime"];
        if (value6 != "")
        {
            this.SuperDownTime = int.Parse(value6);
        }
        else
        {
            this.SuperDownTime = 0;
        }
        string value7 = rValueSet["CostGold"];
        if (value7 != "")
        {
            this.CostGold = int.Parse(value7);
        }
        else
        {
            this.CostGold = 0;
        }
        string value8 = rValueSet["CatchNumber"];
        if (value8 != "")
        {
            this.CatchNumber = int.Parse(value8);
        }
        else
        {
            this.CatchNumber = 0;
        }
        string value9 = rValueSet["RequireGameLevel"];
        if (value9 != "")
        {
            this.RequireGameLevel = int.Parse(value9);
        }
        else
        {
            this.RequireGameLevel = 0;
        }
        string heterogeneous = rValueSet["Heterogeneous"];
        this.Heterogeneous = heterogeneous;
    }

    public int ID;

    public string BgIcon;

    public int VoiceIndex;

    public float VoiceWeight;

    public string Quality;

    public string QualityWeight;

    public int DownTime;

    public float SuperVoiceWeight;

    public string SuperQuality;

    public string SuperQualityWeight;

    public int SuperDownTime;

    public int CostGold;

    public int CatchNumber;

    public int RequireGameLevel;

    public string Heterogeneous;
}
/// <summary>
/// Text for one voice index. The index comes from the lower-case voiceIndex column, whereas
/// Static_Catch_t reads a column named VoiceIndex.
/// </summary>
public class Static_CatchDescription_t
{
    public Static_CatchDescription_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["ID"];
        if (value != "")
        {
            this.ID = int.Parse(value);
        }
        else
        {
            this.ID = 0;
        }
        string value2 = rValueSet["voiceIndex"];
        if (value2 != "")
        {
            this.voiceIndex = int.Parse(value2);
        }
        else
        {
            this.voiceIndex = 0;
        }
        string description = rValueSet["Description"];
        this.Description = description;
    }

    public int ID;

    public int voiceIndex;

    public string Description;
}
/// <summary>
/// A key–value row with no parsing. Value stays text, so readers convert it themselves, and an
/// empty cell gives "".
/// </summary>
public class Static_Config_t
{
    public Static_Config_t(ref Dictionary<string, string> rValueSet)
    {
        string key = rValueSet["Key"];
        this.Key = key;
        string value = rValueSet["Value"];
        this.Value = value;
        string description = rValueSet["Description"];
        this.Description = description;
    }

    public string Key;

    public string Value;

    public string Description;
}
/// <summary>
/// Stat ranges for one cricket kind. Each Min/Max pair is read independently, and nothing checks
/// that the minimum does not exceed the maximum.
/// </summary>
public class Static_Cricket_t
{
    public Static_Cricket_t(ref Dictionary<string, string> rValueSet)
    {
        string iD = rValueSet["ID"];
        this.ID = iD;
        string name = rValueSet["Name"];
        this.Name = name;
        string value = rValueSet["Heterogeneous"];
        if (value != "")
        {
            this.Heterogeneous = int.Parse(value);
        }
        else
        {
            this.Heterogeneous = 0;
        }
        string description = rValueSet["Description"];
        this.Description = description;
        string icon = rValueSet["Icon"];
        this.Icon = icon;
        string configResId = rValueSet["ConfigResId"];
        this.ConfigResId = configResId;
        string value2 = rValueSet["SellPrice"];
        if (value2 != "")
        {
            this.SellPrice = int.Parse(value2);
        }
        else
        {
            this.SellPrice = 0;
        }
        string value3 = rValueSet["Quality"];
        if (value3 != "")
        {
            this.Quality = int.Parse(value3);
        }
        else
        {
            this.Quality = 0;
        }
        string value4 = rValueSet["MinHp"];
        if (value4 != "")
        {
            this.MinHp = int.Parse(value4);
        }
        else
        {
            this.MinHp = 0;
        }
        string value5 = rValueSet["MaxHp"];
        if (value5 != "")
        {
            this.MaxHp = int.Parse(value5);
        }
        else
        {
            this.MaxHp = 0;
        }
        string value6 = rValueSet["MinAttack"];
        if (value6 != "")
        {
            this.MinAttack = int.Parse(value6);
        }
        else
        {
            this.MinAttack = 0;
        }
        string value7 = rValueSet["MaxAttack"];
        if (value7 != "")
        {
            this.MaxAttack = int.Parse(value7);
        }
        else
        {
            this.MaxAttack = 0;
        }
        string value8 = rValueSet["MinSpeed"];
        if (value8 != "")
        {
            this.MinSpeed = int.Parse(value8);
        }
        else
        {
            this.MinSpeed = 0;
        }
        string value9 = rValueSet["MaxSpeed"];
        if (value9 != "")
        {
            this.MaxSpeed = int.Parse(value9);
        }
        else
        {
            this.MaxSpeed = 0;
        }
        string value10 = rValueSet["MinMomentum"];
        if (value10 != "")
        {
            this.MinMomentum = int.Parse(value10);
        }
        else
        {
            this.MinMomentum = 0;
        }
        string value11 = rValueSet["MaxMomentum"];
        if (value11 != "")
        {
            this.MaxMomentum = int.Parse(value11);
        }
        else
        {
            this.MaxMomentum = 0;
        }
        string value12 = rValueSet["MinFightAge"];
        if (value12 != "")
        {
            this.MinFightAge = int.Parse(value12);
        }
        else
        {
            this.MinFightAge = 0;
        }
        string value13 = rValueSet["MaxFightAge"];
        if (value13 != "")
        {
            this.MaxFightAge = int.Parse(value13);
        }
        else
        {
            this.MaxFightAge = 0;
        }
        string value14 = rValueSet["AttackInterval"];
        if (value14 != "")
        {
            // AttackInterval and MoveSpeed are floats, so their parsing depends on the current
            // culture's decimal separator.
            this.AttackInterval = float.Parse(value14);
        }
        else
        {
            this.AttackInterval = 0f;
        }
        string value15 = rValueSet["MoveSpeed"];
        if (value15 != "")
        {
            this.MoveSpeed = float.Parse(value15);
        }
        else
        {
            this.MoveSpeed = 0f;
        }
        string value16 = rValueSet["CricketSellDownTime"];
        if (value16 != "")
        {
            // The return after the last assignment has the same effect as falling through to the
            // end; both branches leave every field assigned.
            this.CricketSellDownTime = int.Parse(value16);
            return;
        }
        this.CricketSellDownTime = 0;
    }

    /// <summary>
    /// Kept as a string rather than an int, so "7" and "07" count as different IDs.
    /// </summary>
    public string ID;

    public string Name;

    public int Heterogeneous;

    public string Description;

    public string Icon;

    public string ConfigResId;

    public int SellPrice;

    public int Quality;

    public int MinHp;

    public int MaxHp;

    public int MinAttack;

    public int MaxAttack;

    public int MinSpeed;

    public int MaxSpeed;

    public int MinMomentum;

    public int MaxMomentum;

    public int MinFightAge;

    public int MaxFightAge;

    public float AttackInterval;

    public float MoveSpeed;

    public int CricketSellDownTime;
}
/// <summary>
/// A level row within a group. GroupID, LevelID and PointIndex are numbers, while cricketID and
/// FightPower stay as raw text.
/// </summary>
public class Static_GameLevel_t
{
    public Static_GameLevel_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["GroupID"];
        if (value != "")
        {
            this.GroupID = int.Parse(value);
        }
        else
        {
            this.GroupID = 0;
        }
        string groupName = rValueSet["GroupName"];
        this.GroupName = groupName;
        string value2 = rValueSet["LevelID"];
        if (value2 != "")
        {
            this.LevelID = int.Parse(value2);
        }
        else
        {
            this.LevelID = 0;
        }
        string value3 = rValueSet["PointIndex"];
        if (value3 != "")
        {
            this.PointIndex = int.Parse(value3);
        }
        else
        {
            this.PointIndex = 0;
        }
        string levelName = rValueSet["LevelName"];
        this.LevelName = levelName;
        string playerName = rValueSet["PlayerName"];
        this.PlayerName = playerName;
        string cricketID = rValueSet["cricketID"];
        this.cricketID = cricketID;
        string fightPower = rValueSet["FightPower"];
        this.FightPower = fightPower;
        string value4 = rValueSet["WatchValue"];
        if (value4 != "")
        {
            this.WatchValue = int.Parse(value4);
        }
        else
        {
            this.WatchValue = 0;
        }
        string value5 = rValueSet["RewardGold"];
        if (value5 != "")
        {
            this.RewardGold = int.Parse(value5);
        }
        else
        {
            this.RewardGold = 0;
        }
        string value6 = rValueSet["Addition"];
        if (value6 != "")
        {
            // Addition is a float; an empty cell yields 0f.
            this.Addition = float.Parse(value6);
        }
        else
        {
            this.Addition = 0f;
        }
        string value7 = rValueSet["QTENumber"];
        if (value7 != "")
        {
            this.QTENumber = int.Parse(value7);
        }
        else
        {
            this.QTENumber = 0;
        }
        string value8 = rValueSet["QTEAddProperty"];
        if (value8 != "")
        {
            this.QTEAddProperty = int.Parse(value8);
            return;
        }
        this.QTEAddProperty = 0;
    }

    public int GroupID;

    public string GroupName;

    public int LevelID;

    public int PointIndex;

    public string LevelName;

    public string PlayerName;

    /// <summary>
    /// Raw cell text, not parsed here.
    /// </summary>
    public string cricketID;

    public string FightPower;

    public int WatchValue;

    public int RewardGold;

    public float Addition;

    public int QTENumber;

    public int QTEAddProperty;
}
/// <summary>
/// Reward row holding gold, a reward cricket ID kept as text, the required game level and a scene
/// number.
/// </summary>
public class Static_GameLevelReward_t
{
    public Static_GameLevelReward_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["ID"];
        if (value != "")
        {
            this.ID = int.Parse(value);
        }
        else
        {
            this.ID = 0;
        }
        string value2 = rValueSet["RewardGold"];
        if (value2 != "")
        {
            this.RewardGold = int.Parse(value2);
        }
        else
        {
            this.RewardGold = 0;
        }
        string rewardCricketID = rValueSet["RewardCricketID"];
        this.RewardCricketID = rewardCricketID;
        string value3 = rValueSet["RequireGameLevel"];
        if (value3 != "")
        {
            this.RequireGameLevel = int.Parse(value3);
        }
        else
        {
            this.RequireGameLevel = 0;
        }
        string value4 = rValueSet["SceneID"];
        if (value4 != "")
        {
            this.SceneID = int.Parse(value4);
            return;
        }
        this.SceneID = 0;
    }

    public int ID;

    public int RewardGold;

    public string RewardCricketID;

    public int RequireGameLevel;

    public int SceneID;
}
/// <summary>
/// Guide step. ID, Index, RequireStage and RequireGuideGroupID default to 0 when empty, while
/// Remark and Tip are copied as text.
/// </summary>
public class Static_Guide_t
{
    public Static_Guide_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["ID"];
        if (value != "")
        {
            this.ID = int.Parse(value);
        }
        else
        {
            this.ID = 0;
        }
        string value2 = rValueSet["Index"];
        if (value2 != "")
        {
            this.Index = int.Parse(value2);
        }
        else
        {
            this.Index = 0;
        }
        string remark = rValueSet["Remark"];
        this.Remark = remark;
        string tip = rValueSet["Tip"];
        this.Tip = tip;
        string value3 = rValueSet["RequireStage"];
        if (value3 != "")
        {
            this.RequireStage = int.Parse(value3);
        }
        else
        {
            this.RequireStage = 0;
        }
        string value4 = rValueSet["RequireGuideGroupID"];
        if (value4 != "")
        {
            this.RequireGuideGroupID = int.Parse(value4);
            return;
        }
        this.RequireGuideGroupID = 0;
    }

    public int ID;

    public int Index;

    public string Remark;

    public string Tip;

    public int RequireStage;

    public int RequireGuideGroupID;
}
/// <summary>
/// Pairs a numeric ID with a nickname string.
/// </summary>
public class Static_NickName_t
{
    public Static_NickName_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["ID"];
        if (value != "")
        {
            this.ID = int.Parse(value);
        }
        else
        {
            this.ID = 0;
        }
        string nickName = rValueSet["NickName"];
        this.NickName = nickName;
    }

    public int ID;

    public string NickName;
}
/// <summary>
/// Id, Progress and RewardGold are all integers under the empty-means-zero rule. For example,
/// Progress "" and RewardGold "300" give 0 and 300.
/// </summary>
public class Static_Sample_t
{
    public Static_Sample_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["Id"];
        if (value != "")
        {
            this.Id = int.Parse(value);
        }
        else
        {
            this.Id = 0;
        }
        string value2 = rValueSet["Progress"];
        if (value2 != "")
        {
            this.Progress = int.Parse(value2);
        }
        else
        {
            this.Progress = 0;
        }
        string value3 = rValueSet["RewardGold"];
        if (value3 != "")
        {
            this.RewardGold = int.Parse(value3);
            return;
        }
        this.RewardGold = 0;
    }

    public int Id;

    public int Progress;

    public int RewardGold;
}
/// <summary>
/// Shop slot row; its columns are read under exactly the field names index, price and
/// RequreGameLevel.
/// </summary>
public class Static_ShopSolt_t
{
    public Static_ShopSolt_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["index"];
        if (value != "")
        {
            this.index = int.Parse(value);
        }
        else
        {
            this.index = 0;
        }
        string value2 = rValueSet["price"];
        if (value2 != "")
        {
            this.price = int.Parse(value2);
        }
        else
        {
            this.price = 0;
        }
        string value3 = rValueSet["RequreGameLevel"];
        if (value3 != "")
        {
            this.RequreGameLevel = int.Parse(value3);
            return;
        }
        this.RequreGameLevel = 0;
    }

    public int index;

    public int price;

    public int RequreGameLevel;
}
/// <summary>
/// Sign-in entry. index and Gold are numbers, and Cricket is kept as text.
/// </summary>
public class Static_SignIn_t
{
    public Static_SignIn_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["index"];
        if (value != "")
        {
            this.index = int.Parse(value);
        }
        else
        {
            this.index = 0;
        }
        string value2 = rValueSet["Gold"];
        if (value2 != "")
        {
            this.Gold = int.Parse(value2);
        }
        else
        {
            this.Gold = 0;
        }
        string cricket = rValueSet["Cricket"];
        this.Cricket = cricket;
    }

    public int index;

    public int Gold;

    public string Cricket;
}
/// <summary>
/// Skill row. Only Quality is parsed; every other column, including ID and Effect, is stored as
/// text.
/// </summary>
public class Static_Skill_t
{
    public Static_Skill_t(ref Dictionary<string, string> rValueSet)
    {
        string iD = rValueSet["ID"];
        this.ID = iD;
        string value = rValueSet["Quality"];
        if (value != "")
        {
            this.Quality = int.Parse(value);
        }
        else
        {
            this.Quality = 0;
        }
        string name = rValueSet["Name"];
        this.Name = name;
        string description = rValueSet["Description"];
        this.Description = description;
        string icon = rValueSet["Icon"];
        this.Icon = icon;
        string effect = rValueSet["Effect"];
        this.Effect = effect;
        string configResId = rValueSet["ConfigResId"];
        this.ConfigResId = configResId;
    }

    public string ID;

    public int Quality;

    public string Name;

    public string Description;

    public string Icon;

    public string Effect;

    public string ConfigResId;
}
/// <summary>
/// Task row. Every column except Des is an integer, read from a column named exactly as its field,
/// QequireType included.
/// </summary>
public class Static_Task_t
{
    public Static_Task_t(ref Dictionary<string, string> rValueSet)
    {
        string value = rValueSet["ID"];
        if (value != "")
        {
            this.ID = int.Parse(value);
        }
        else
        {
            this.ID = 0;
        }
        string value2 = rValueSet["TaskType"];
        if (value2 != "")
        {
            this.TaskType = int.Parse(value2);
        }
        else
        {
            this.TaskType = 0;
        }
        string value3 = rValueSet["QequireType"];
        if (value3 != "")
        {
            this.QequireType = int.Parse(value3);
        }
        else
        {
            this.QequireType = 0;
        }
        string value4 = rValueSet["FinishCondition"];
        if (value4 != "")
        {
            this.FinishCondition = int.Parse(value4);
        }
        else
        {
            this.FinishCondition = 0;
        }
        string des = rValueSet["Des"];
        this.Des = des;
        string value5 = rValueSet["RewardGold"];
        if (value5 != "")
        {
            this.RewardGold = int.Parse(value5);
            return;
        }
        this.RewardGold = 0;
    }

    public int ID;

    public int TaskType;

    public int QequireType;

    public int FinishCondition;

    public string Des;

    public int RewardGold;
}
/// <summary>
/// Text entry keyed by TID, with one string per language column. None is parsed, so an empty
/// translation stays an empty string.
/// </summary>
public class Static_Texts_t
{
    public Static_Texts_t(ref Dictionary<string, string> rValueSet)
    {
        string tid = rValueSet["TID"];
        this.TID = tid;
        string zh = rValueSet["ZH"];
        this.ZH = zh;
        string tw = rValueSet["TW"];
        this.TW = tw;
        string jp = rValueSet["JP"];
        this.JP = jp;
        string vn = rValueSet["VN"];
        this.VN = vn;
        string en = rValueSet["EN"];
        this.EN = en;
    }

    public string TID;

    public string ZH;

    public string TW;

    public string JP;

    public string VN;

    public string EN;
}
