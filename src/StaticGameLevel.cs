/*
 * Loads GameLevel.csv as a list in file order, where each row has a level ID and a group ID. It
 * answers group names, group membership, single-level lookup and whether a level is the last one
 * in its group.
 */
using System.Collections.Generic;

public class StaticGameLevel
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "GameLevel.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        mDatas = new List<Static_GameLevel_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_GameLevel_t data = new Static_GameLevel_t(ref values);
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

    /// <summary>
    /// Uses the GroupName of the first row in the group. An unknown group gets a fixed placeholder
    /// string.
    /// </summary>
    public string GetGroupName(int groupID)
    {
        foreach (Static_GameLevel_t item in mDatas)
        {
            if(item.GroupID == groupID)
            {
                return item.GroupName;
            }
        }
        return "?  ?   ?";
    }

    /// <summary>
    /// Returns distinct group IDs in order of first appearance.
    /// </summary>
    public List<int> GetAllGroups()
    {
        List<int> groupList = new List<int>();
        foreach (Static_GameLevel_t item in mDatas)
        {
            if(!groupList.Contains(item.GroupID))
            {
                groupList.Add(item.GroupID);
            }
        }
        return groupList;
    }

    public List<Static_GameLevel_t> GetGroupLevels(int groupID)
    {
        List<Static_GameLevel_t> levelList = new List<Static_GameLevel_t>();
        // Rows come back in file order, which IsLastLevelID relies on.
        foreach (Static_GameLevel_t item in mDatas)
        {
            if(item.GroupID == groupID)
            {
                levelList.Add(item);
            }
        }
        return levelList;
    }

    public Static_GameLevel_t GetGameLevelInfo(int levelID)
    {
        foreach (Static_GameLevel_t item in mDatas)
        {
            if (item.LevelID == levelID)
            {
                return item;
            }
        }
        return null;
    }

    public bool IsLastLevelID(int levelID)
    {
        // If the level is not found, the group stays 0.
        int groupID = 0;
        foreach (Static_GameLevel_t item in mDatas)
        {
            if (item.LevelID == levelID)
            {
                groupID = item.GroupID;
                break;
            }
        }
        // An unknown level cannot match the last LevelID of any group, so it gives false.
        List<Static_GameLevel_t> groupList = GetGroupLevels(groupID);
        if(groupList.Count <= 0)
        {
            return false;
        }
        // "Last" means the last row of the group in the file, not the highest ID. For a group with
        // rows 101, 102, 103, the level 103 gives true and 102 gives false.
        if (groupList[groupList.Count - 1].LevelID == levelID)
        {
            return true;
        }
        return false;
    }

    private List<Static_GameLevel_t> mDatas = new List<Static_GameLevel_t>();
}
