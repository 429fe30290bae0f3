/*
 * Loads AdsNormalReward.csv into records keyed by their index column and picks a gold amount from
 * the level a player has reached.
 */
using System.Collections.Generic;

public class StaticAdsNormalReward
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "AdsNormalReward.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate index makes Add throw
        // ArgumentException.
        mDatas = new Dictionary<int, Static_AdsNormalReward_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_AdsNormalReward_t data = new Static_AdsNormalReward_t(ref values);
            mDatas.Add(data.index, data);
        }
        return true;
    }

    public void DeInit()
    {
        mDatas.Clear();
    }

    public int GetCount()
    {
        return mDatas.Count;
    }

    public Dictionary<int, Static_AdsNormalReward_t> GetAllData()
    {
        return mDatas;
    }

    public int GetAdsRewardGold(int levelID)
    {
        int gold = 0;
        // Keeps the Gold of the last matching entry in enumeration order. For rows (GameLevel 0,
        // Gold 10), (5, 20), (10, 30), levelID 7 matches the first two and yields 20. Because the
        // comparison is strict, levelID 5 yields 10. If nothing matches, the result is 0.
        foreach (KeyValuePair<int, Static_AdsNormalReward_t> item in mDatas)
        {
            if (item.Value.GameLevel < levelID)
            {
                gold = item.Value.Gold;
            }
        }
        return gold;
    }

    private Dictionary<int, Static_AdsNormalReward_t> mDatas = new Dictionary<int, Static_AdsNormalReward_t>();
}
