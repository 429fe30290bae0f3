/*
 * Gathers shared constants: a product ID, scene names, folder prefixes for images, storage keys,
 * message names and gameplay limits. Each KEY_ and MSG_ field holds a string equal to its own
 * name, so a logged value shows which field it came from. The fields are static but not const, so
 * other code can reassign them at run time. The only exception is MSG_UPDATE_GOLD, which is const
 * and can therefore appear as a switch case label.
 */
using UnityEngine;

public class Constant
{
    //==================产品ID
    public static string PRODUCT_REMOVE_ADS = "remove_ads";
    public static float APPLICATION_FOCUS_TIME = 10.0f;

    //==================场景
    public static string START_SCENE = "StartScene";
    public static string MAIN_SCENE = "MainScene";
    public static string BATTLE_SCENE = "BattleScene";
    public static string CATCH_CRICKET_SCENE = "CatchCricketScene";

    //==================缓存路径
    public static string res_path_cricket_bg = "Image/UI/CricketBg/";
    public static string res_path_cricket_icon = "Image/Game/Cricket/";
    public static string res_path_cricket_quality = "Image/UI/Quality/";
    public static string res_path_group_level_name = "Image/UI/LevelGroup/";
    public static string res_path_game_level_name = "Image/UI/LevelName/";
    public static string res_path_build = "Image/UI/BuildIcon/";
    public static string res_path_select_cricket_bg = "Image/UI/CatchCricket/"; //抓虫本地背景图片

    //==================UserDeaf缓存
    public static string KEY_GAME_BGM = "KEY_GAME_BGM";
    public static string KEY_GAME_SOUND = "KEY_GAME_SOUND";
    public static string KEY_VERSION_LANGUARE = "KEY_VERSION_LANGUARE";
    public static string KEY_USER_SAVE_DATA = "KEY_USER_SAVE_DATA";
    public static string KEY_RANK_SAVE_DATA = "KEY_RANK_SAVE_DATA";
    public static string KEY_MY_LAST_RANK_DATA = "KEY_MY_LAST_RANK_DATA";

    public static string MSG_DATE_REFRESH_NOTIFY = "MSG_DATE_REFRESH_NOTIFY";
    public static string MSG_SAVE_DATA = "MSG_SAVE_DATA";
    public static string KEY_GAME_SAVE_DATA = "KEY_GAME_SAVE_DATA";
    public static string MSG_CHANGE_LANGUAGE = "MSG_CHANGE_LANGUAGE";
    public static string MSG_UPDATE_ADS_DOWN_TIME = "MSG_UPDATE_ADS_DOWN_TIME";
    /// <summary>
    /// Being const, this value is fixed at compile time and cannot be reassigned like its static
    /// neighbours.
    /// </summary>
    public const string MSG_UPDATE_GOLD = "MSG_UPDATE_GOLD";
    public static string MSG_UPDATE_SHOP_SLOT = "MSG_UPDATE_SHOP_SLOT";
    public static string MSG_PUT_ON_WAR_CRICKET = "MSG_PUT_ON_WAR_CRICKET";
    public static string MSG_UPDATE_USERNAME = "MSG_UPDATE_USERNAME";
    public static string MSG_UPDATE_RECORD = "MSG_UPDATE_RECORD";
    public static string MSG_UPDATE_ONHOOK_GOLD = "MSG_UPDATE_ONHOOK_GOLD";
    public static string MSG_UPDATE_TASK = "MSG_UPDATE_TASK";
    public static string MSG_RECEIVE_GAMELEVEL_PROGRESS_REWARD = "MSG_RECEIVE_GAMELEVEL_PROGRESS_REWARD";
    public static string MSG_NOTIFY_ENTRY_GAME = "MSG_NOTIFY_ENTRY_GAME";
    public static string MSG_NOTIFY_UPGRADE_BUILDING = "MSG_NOTIFY_UPGRADE_BUILDING";

    public static string KEY_SIGN_IN = "KEY_SIGN_IN";
    public static string KEY_SUPER_CAGE = "KEY_SUPER_CAGE";
    public static string KEY_BOOST_MORALE = "KEY_BOOST_MORALE";

    //抓虫免费次数
    public static int FREE_CRICKET_COUNT = 5;
    public static long CRICKET_UNIQUE_ID = 1000;
    public static int CRICKET_MAX_LEVEL = 10; //虫虫最大等级
    public static int CRICKET_RECOVER_HP = 20;

    //==================离线收益
    public static int ONHOOK_REWARD_INTERVAL = 60; //单次离线奖励时间
    /// <summary>
    /// Dividing this total by ONHOOK_REWARD_INTERVAL gives the most single rewards that can add up:
    /// 7200 / 60 = 120.
    /// </summary>
    public static int MAX_ONHOOK_GRAND_TOTAL = 7200; //最大奖励总共120分钟
}
