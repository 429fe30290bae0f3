/*
 * Loads Texts.csv into entries keyed by TID and returns the entry's text in the column selected by
 * Config.VERSION_LANGUARE.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticTexts
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Texts.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // Replaces the dictionary on each Init. A duplicate TID makes Add throw ArgumentException.
        mDatas = new Dictionary<string, Static_Texts_t>();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Texts_t data = new Static_Texts_t(ref values);
            mDatas.Add(data.TID, data);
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

    public string GetText(string TID)
    {
        if (mDatas.ContainsKey(TID))
        {
            Static_Texts_t data = mDatas[TID];
            // The language code selects the ZH, TW or EN column. Each text has the two-character
            // sequence backslash-n turned into a real line break, so "a\nb" as written in the file
            // shows on two lines.
            if (Config.VERSION_LANGUARE == "ZH")
            {
                return data.ZH.Replace("\\n", "\n");
            }
            else if (Config.VERSION_LANGUARE == "TW")
            {
                return data.TW.Replace("\\n", "\n");
            }
            else if (Config.VERSION_LANGUARE == "EN")
            {
                return data.EN.Replace("\\n", "\n");
            }
            else
            {
                // Any other language code returns a fixed placeholder message instead of text.
                return "缺少语言";
            }
        }
        // A missing TID is logged as a warning and the TID itself is returned, so missing texts
        // appear on screen as raw IDs.
        Debug.LogWarning("未找到文本:" + TID);
        return TID;
    }

    private Dictionary<string, Static_Texts_t> mDatas = new Dictionary<string, Static_Texts_t>();
}
