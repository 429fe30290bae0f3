/*
 * Loads AdsReward.csv into records keyed by their index column, for lookup by exact index or by
 * the first index above a given number.
 */
using System.Collections.Generic;

public class StaticAdsReward
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "AdsReward.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate index makes Add throw
        // ArgumentException.
        mDatas = new Dictionary<int, Static_AdsReward_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_AdsReward_t data = new Static_AdsReward_t(ref values);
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

    public Static_AdsReward_t GetAdsRewardInfo(int index)
    {
        if (mDatas.ContainsKey(index))
        {
            return mDatas[index];
        }
        // null means the index is not in the table.
        return null;
    }

    public Static_AdsReward_t GetAdsRewardRemNumber(int number)
    {
        // Returns the first entry, in dictionary enumeration order, whose key exceeds number. For
        // example, with keys 1, 3, 5, number 3 gives entry 5 and number 5 gives null.
        foreach (KeyValuePair<int, Static_AdsReward_t> item in mDatas)
        {
            if (number < item.Key)
            {
                return item.Value;
            }
        }
        return null;
    }

    private Dictionary<int, Static_AdsReward_t> mDatas = new Dictionary<int, Static_AdsReward_t>();
}
