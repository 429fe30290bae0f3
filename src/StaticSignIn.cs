/*
 * Loads SignIn.csv into records keyed by their index column and returns one record or the whole
 * table.
 */
using System.Collections.Generic;

public class StaticSignIn
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "SignIn.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate index makes Add throw
        // ArgumentException.
        mDatas = new Dictionary<int, Static_SignIn_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_SignIn_t data = new Static_SignIn_t(ref values);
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

    public Dictionary<int, Static_SignIn_t> GetAllData()
    {
        // Returns the stored dictionary itself, so changes made by a caller affect later lookups.
        return mDatas;
    }

    public Static_SignIn_t GetSignInInfo(int index)
    {
        if (mDatas.ContainsKey(index))
        {
            return mDatas[index];
        }
        // null means the index is not in the table.
        return null;
    }

    private Dictionary<int, Static_SignIn_t> mDatas = new Dictionary<int, Static_SignIn_t>();
}
