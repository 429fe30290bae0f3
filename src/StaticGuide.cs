/*
 * Loads Guide.csv as a list in file order, where each row is one step, identified by a group ID
 * and an index within that group. It finds the starting group, a single step, a whole group and
 * whether a step is the group's last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StaticGuide
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Guide.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        mDatas = new List<Static_Guide_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Guide_t data = new Static_Guide_t(ref values);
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

    public int GetStartGuideGroupID()
    {
        // The search starts at 999, so an empty table, or one whose IDs are all 999 or more,
        // yields 999. For IDs 3, 1, 2, the result is 1.
        int minGroup = 999;
        for (int i = 0; i < mDatas.Count; i++)
        {
            Static_Guide_t data = mDatas[i];
            if(data.ID < minGroup)
            {
                minGroup = data.ID;
            }
        }
        return minGroup;
    }

    public Static_Guide_t GetGuideData(int guideID, int guideIndex)
    {
        for (int i = 0; i < mDatas.Count; i++)
        {
            Static_Guide_t data = mDatas[i];
            // Returns the first row matching both the group and the step index, or null.
            if (data.ID == guideID && data.Index == guideIndex)
            {
                return data;
            }
        }
        return null;
    }

    public bool IsFinishGuide(int guideID, int guideIndex)
    {
        for (int i = 0; i < mDatas.Count; i++)
        {
            Static_Guide_t data = mDatas[i];
            // A step is finished when no row in its group has a higher index. For indices 1 to 4,
            // step 4 gives true and step 2 gives false. An unknown group gives true.
            if (data.ID == guideID && data.Index > guideIndex)
            {
                return false;
            }
        }
        return true;
    }

    public List<Static_Guide_t> GetGuideGroup(int guideID)
    {
        List<Static_Guide_t> gideGroups = new List<Static_Guide_t>();
        for (int i = 0; i < mDatas.Count; i++)
        {
            // Collects the group's steps in file order. An unknown group gives an empty list.
            if (mDatas[i].ID == guideID)
            {
                gideGroups.Add(mDatas[i]);
            }
        }
        return gideGroups;
    }

    public int GetNextGuideID(int guideID)
    {
        return -1;
    }

    /// <summary>
    /// This static cache is shared by all instances and is separate from mDatas.
    /// </summary>
    public static List<Static_Guide_t> _datasEditor = null;
    public static List<Static_Guide_t> mDatasEditor
    {
        get
        {
            // The result of GetAllGuideData is kept on first read. A null result is not kept, so
            // the next read calls GetAllGuideData again.
            if (_datasEditor == null)
            {
                _datasEditor = GetAllGuideData();
            }
            return _datasEditor;
        }
    }

    public static void ReloadData()
    {
         
    }

    private static List<Static_Guide_t> GetAllGuideData()
    {
        return null;
    }

    public static Static_Guide_t GetGuideDataEditor(int guideID, int guideIndex)
    {
        return null;
    }

    public static List<int> GetGroupList()
    {
        return new List<int>();
    }

    public static List<int> GetIndexList(int groupId)
    {
        return new List<int>();
    }

    private List<Static_Guide_t> mDatas = new List<Static_Guide_t>();
}
