/*
 * Loads Cricket.csv into records keyed by their string ID. It serves single lookups and filtering
 * by quality, either as a full list or as one random pick.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticCricket
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Cricket.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init.
        mDatas = new Dictionary<string, Static_Cricket_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Cricket_t data = new Static_Cricket_t(ref values);
            // A repeated ID is logged as an error and skipped, so the first row with that ID is
            // kept and Init does not throw.
            if(mDatas.ContainsKey(data.ID))
            {
                Debug.LogError("蛐蛐表有重复数据：" + data.ID);
            }
            else
            {
                mDatas.Add(data.ID, data);
            }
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

    public Static_Cricket_t GetCricket(string id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }
        // null means the ID is not in the table.
        return null;
    }

    public List<Static_Cricket_t> GetCricketsByQuality(int quality)
    {
        // Qualities are compared by absolute value, so 2 and -2 both select rows whose Quality is
        // 2 or -2.
        quality = Mathf.Abs(quality);
        List<Static_Cricket_t> values = new List<Static_Cricket_t>();
        foreach(KeyValuePair<string, Static_Cricket_t> item in mDatas)
        {
            if(Mathf.Abs(item.Value.Quality) == quality)
            {
                values.Add(item.Value);
            }
        }
        return values;
    }

    public string GetRandomCricketByQuality(int quality)
    {
        quality = Mathf.Abs(quality);
        List<Static_Cricket_t> values = new List<Static_Cricket_t>();
        foreach (KeyValuePair<string, Static_Cricket_t> item in mDatas)
        {
            if (Mathf.Abs(item.Value.Quality) == quality)
            {
                values.Add(item.Value);
            }
        }
        // When no cricket has this quality, the method logs an error and returns "" instead of an
        // ID.
        if(values.Count <= 0)
        {
            Debug.LogError("没有当前品质的蛐蛐：" + quality);
            return "";
        }
        // The index comes from UnityHelper.RandomRange over 0 and the candidate count, and picks
        // among the matching records.
        int index = UnityHelper.RandomRange(0, values.Count);
        return values[index].ID;
    }

    private Dictionary<string, Static_Cricket_t> mDatas = new Dictionary<string, Static_Cricket_t>();
}
