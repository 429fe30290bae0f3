/*
 * Loads GameLevelReward.csv into records keyed by their ID column and returns one record or the
 * whole table.
 */
using System.Collections.Generic;

public class StaticGameLevelReward
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "GameLevelReward.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate ID makes Add throw ArgumentException.
        mDatas = new Dictionary<int, Static_GameLevelReward_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_GameLevelReward_t data = new Static_GameLevelReward_t(ref values);
            mDatas.Add(data.ID, data);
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

    public Dictionary<int, Static_GameLevelReward_t> GetAllData()
    {
        // Returns the stored dictionary itself, not a copy made here.
        return mDatas;
    }

    public Static_GameLevelReward_t GetGameLevelReward(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }
        // null means no reward row has this ID.
        return null;
    }

    private Dictionary<int, Static_GameLevelReward_t> mDatas = new Dictionary<int, Static_GameLevelReward_t>();
}
