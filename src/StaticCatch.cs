/*
 * Loads Catch.csv as a list in file order, where several rows can share one scene ID. It offers
 * the first row of each ID, all rows of an ID, and a lookup by ID and voice index.
 */
using System.Collections.Generic;

public class StaticCatch
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Catch.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the list on each Init. Rows with the same ID are all kept, which the per-scene
        // queries below rely on.
        mDatas = new List<Static_Catch_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Catch_t data = new Static_Catch_t(ref values);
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

    public List<Static_Catch_t> GetAllCatchInfo()
    {
        // Returns the stored list itself, so changes made by a caller affect every later query.
        return mDatas;
    }

    public Dictionary<int, Static_Catch_t> GetCatchSceneInfo()
    {
        Dictionary<int, Static_Catch_t> catchScene = new Dictionary<int, Static_Catch_t>();
        for(int i = 0; i < mDatas.Count; i++)
        {
            // Keeps only the first row seen for each ID. For example, rows ID 1 (A), 1 (B), 2 (C)
            // give {1: A, 2: C}.
            if (!catchScene.ContainsKey(mDatas[i].ID))
            {
                catchScene.Add(mDatas[i].ID, mDatas[i]);
            }
        }
        return catchScene;
    }

    public Static_Catch_t GetCatchInfo(int id)
    {
        // Returns the same first row per ID as GetCatchSceneInfo, or null.
        for (int i = 0; i < mDatas.Count; i++)
        {
            if (mDatas[i].ID == id)
            {
                return mDatas[i];
            }
        }
        return null;
    }

    public List<Static_Catch_t> GetCatchScene(int sceneID)
    {
        List<Static_Catch_t> catchInfo = new List<Static_Catch_t>();
        for (int i = 0; i < mDatas.Count; i++)
        {
            // Collects every row of the scene in file order. An unknown scene gives an empty list.
            if (mDatas[i].ID == sceneID)
            {
                catchInfo.Add(mDatas[i]);
            }
        }
        return catchInfo;
    }

    public Static_Catch_t GetCatchCricketByVoice(int sceneID, int voiceIndex)
    {
        for (int i = 0; i < mDatas.Count; i++)
        {
            // Returns the first row matching both the scene and the voice index, or null.
            if (mDatas[i].ID == sceneID && mDatas[i].VoiceIndex == voiceIndex)
            {
                return mDatas[i];
            }
        }
        return null;
    }

    private List<Static_Catch_t> mDatas = new List<Static_Catch_t>();
}
