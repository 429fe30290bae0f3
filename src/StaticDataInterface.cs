/*
 * Holds one shared, static instance of each static data table and loads them in two stages.
 * PreInit loads only the text table. Init loads every other table in a fixed sequence. Each
 * table's Init reads its file through ResourceManager.Instance, so that must be ready before
 * either stage runs.
 */
using UnityEngine;

public class StaticDataInterface
{
    /// <summary>
    /// Init does not load Texts, so until PreInit runs, Texts.GetText only logs warnings and
    /// returns the IDs it was given.
    /// </summary>
    public static StaticTexts Texts = new StaticTexts();

    public static StaticConfig Configs = new StaticConfig();

    public static StaticCricket Crickets = new StaticCricket();

    public static StaticNickName NickName = new StaticNickName();

    public static StaticGameLevel GameLevel = new StaticGameLevel();

    public static StaticBuilding Building = new StaticBuilding();

    public static StaticCatch CatchCricket = new StaticCatch();

    public static StaticShopSolt ShopSlot = new StaticShopSolt();

    public static StaticTask Task = new StaticTask();

    public static StaticGuide Guide = new StaticGuide();

    public static StaticSample Sample = new StaticSample();

    public static StaticCatchDescription CatchDescription = new StaticCatchDescription();

    public static StaticGameLevelReward GamelevelReward = new StaticGameLevelReward();

    public static StaticSignIn SignIn = new StaticSignIn();

    public static StaticAdsReward AdsReward = new StaticAdsReward();

    public static StaticAdsNormalReward AdsNormalReward = new StaticAdsNormalReward();

    public static void PreInit()
    {
        // The text table is loaded by itself here, ahead of the other tables in Init.
        Texts.Init();
    }

    public static void Init()
    {
        // Each Init returns a bool that is ignored here. An exception thrown by one table, such as
        // a duplicate key, stops the tables after it from loading.
        Configs.Init();
        Crickets.Init();
        NickName.Init();
        GameLevel.Init();
        Building.Init();
        CatchCricket.Init();
        ShopSlot.Init();
        Task.Init();
        Guide.Init();
        Sample.Init();
        CatchDescription.Init();
        GamelevelReward.Init();
        SignIn.Init();
        AdsReward.Init();
        AdsNormalReward.Init();
        Debug.Log("Common Static Data Init");
    }

    public static void Deinit()
    {

    }

}
