/*
 * Loads CatchDescription.csv as a list and gathers the description lines that belong to one ID.
 */
using System.Collections.Generic;

public class StaticCatchDescription
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "CatchDescription.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the list on each Init. Many rows can share an ID, with each row contributing
        // one line.
        mDatas = new List<Static_CatchDescription_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_CatchDescription_t data = new Static_CatchDescription_t(ref values);
            mDatas.Add(data);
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

    public List<string> GetCatch(int id)
    {
        List<string> lines = new List<string>();
        // Lines come back in file order. An unknown ID gives an empty list.
        for (int i = 0; i < mDatas.Count; i++)
        {
            Static_CatchDescription_t data = mDatas[i];
            if (data.ID == id)
            {
                lines.Add(data.Description);
            }
        }
        return lines;
    }

    private List<Static_CatchDescription_t> mDatas = new List<Static_CatchDescription_t>();
}
