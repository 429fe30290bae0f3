/*
 * Loads Sample.csv into records keyed by their Id column and returns one record by that Id.
 */
using System.Collections.Generic;

public class StaticSample
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Sample.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate Id makes Add throw ArgumentException,
        // which stops the load.
        mDatas = new Dictionary<int, Static_Sample_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Sample_t data = new Static_Sample_t(ref values);
            mDatas.Add(data.Id, data);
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

    public Static_Sample_t GetSample(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }
        // null means no row has this Id.
        return null;
    }

    private Dictionary<int, Static_Sample_t> mDatas = new Dictionary<int, Static_Sample_t>();
}
