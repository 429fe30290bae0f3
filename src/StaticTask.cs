/*
 * Loads Task.csv into task records keyed by their ID column and returns one task or all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticTask
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Task.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init.
        mDatas = new Dictionary<int, Static_Task_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Task_t data = new Static_Task_t(ref values);
            // A repeated ID is logged as an error and skipped, so the first row with that ID is
            // kept and loading continues.
            if (mDatas.ContainsKey(data.ID))
            {
                Debug.LogError("任务表有重复ID:" + data.ID);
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

    public Dictionary<int, Static_Task_t> GetAllTasks()
    {
        // Returns the stored dictionary itself, not a copy made here.
        return mDatas;
    }

    public Static_Task_t GetTask(int id)
    {
        if (mDatas.ContainsKey(id))
        {
            return mDatas[id];
        }
        // null means the task ID is not in the table.
        return null;
    }

    private Dictionary<int, Static_Task_t> mDatas = new Dictionary<int, Static_Task_t>();
}
