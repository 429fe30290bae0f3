/*
 * Loads Building.csv as a list of per-type, per-level rows, kept in file order with duplicates. It
 * answers the highest level of a type, the row for a type and level, and the distinct types.
 */
using System.Collections.Generic;

public class StaticBuilding
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Building.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        mDatas = new List<Static_Building_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Building_t data = new Static_Building_t(ref values);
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

    public int GetBuildingMaxLevel(BuildingType type)
    {
        // The search starts at 1, so an absent type, or one with only levels below 1, reports 1.
        // For a type with levels 1, 2, 3, the result is 3.
        int max = 1;
        for (int i = 0; i < mDatas.Count; i++)
        {
            if(mDatas[i].Type == (int)type && max <= mDatas[i].Level)
            {
                max = mDatas[i].Level;
            }
        }
        return max;
    }

    public Static_Building_t GetBuildInfo(BuildingType type, int level)
    {
        for (int i = 0; i < mDatas.Count; i++)
        {
            // Returns the first row matching both type and level, or null.
            if(mDatas[i].Type == (int)type && mDatas[i].Level == level)
            {
                return mDatas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns distinct Type values in order of first appearance, despite the method's name.
    /// </summary>
    public List<int> GetAllBuildInfo()
    {
        List<int> allBuildType = new List<int>();
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (!allBuildType.Contains(mDatas[i].Type))
            {
                allBuildType.Add(mDatas[i].Type);
            }
        }
        return allBuildType;
    }

    private List<Static_Building_t> mDatas = new List<Static_Building_t>();
}
