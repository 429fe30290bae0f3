/*
 * Loads NickName.csv into records keyed by their ID column and returns a random nickname.
 */
using System.Collections.Generic;

public class StaticNickName
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "NickName.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate ID makes Add throw ArgumentException.
        mDatas = new Dictionary<int, Static_NickName_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_NickName_t data = new Static_NickName_t(ref values);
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

    public string GetRandomText()
    {
        // The drawn number is used as an ID key, not as a position, so every draw finds a row only
        // when the IDs cover the range RandomRange can return. A missing key makes the indexer
        // throw KeyNotFoundException.
        int randIndex = UnityHelper.RandomRange(0, mDatas.Count);
        return mDatas[randIndex].NickName;
    }

    private Dictionary<int, Static_NickName_t> mDatas = new Dictionary<int, Static_NickName_t>();
}
