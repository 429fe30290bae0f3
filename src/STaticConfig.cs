/*
 * Loads Config.csv into a dictionary of records keyed by their Key column and serves each record's
 * Value as a raw string, an int, or a ';'-separated list. Every typed accessor goes through
 * GetDataById, so an unknown id and an empty value are treated alike.
 */
using System.Collections.Generic;

public class StaticConfig
{
    public bool Init()
    {
        CSVReader reader = new CSVReader();
        string filename = "Config.csv";
        string fullpath = ResourceManager.Instance.LoadResourceEditText("CSV/" + filename);
        reader.LoadCSVFile(fullpath);
        int number = reader.GetRowCount();

        // The dictionary is cleared before filling, so a second Init replaces the entries. A
        // duplicate Key within the file makes Add throw.
        mDatas.Clear();
        for (int i = 0; i < number; i++)
        {
            Dictionary<string, string> values = reader.GetRow(i);
            Static_Config_t data = new Static_Config_t(ref values);
            mDatas.Add(data.Key, data);
        }
        return true;
    }

    public void DeInit()
    {

    }

    public string GetDataById(string id)
    {
        if (!mDatas.ContainsKey(id))
        {
            // An unknown id gives "", which the typed accessors below treat as "no value".
            return "";
        }
        return mDatas[id].Value;
    }

    public int GetIntDataById(string id)
    {
        string sId = GetDataById(id);
        if (string.IsNullOrEmpty(sId))
        {
            return 0;
        }
        // Returns 0 for a missing or empty value. int.Parse throws FormatException on non-numeric
        // text.
        return int.Parse(sId);
    }

    public List<long> GetLongArrayDataById(string id)
    {
        List<long> precentages = new List<long>();
        string sId = GetDataById(id);
        if (string.IsNullOrEmpty(sId))
        {
            return precentages;
        }
        // For example, "10;20;30" gives [10, 20, 30]. A trailing ';' leaves an empty piece, and
        // long.Parse throws on it.
        var precentagesStr = sId.Split(';');
        for (int i = 0; i < precentagesStr.Length; i++)
        {
            precentages.Add(long.Parse(precentagesStr[i]));
        }
        return precentages;
    }

    public List<string> GetStringArrayDataById(string id)
    {
        List<string> precentages = new List<string>();
        string sId = GetDataById(id);
        if (string.IsNullOrEmpty(sId))
        {
            return precentages;
        }
        // Empty pieces are kept, so "a;;b" gives ["a", "", "b"].
        return new List<string>(sId.Split(';'));
    }

    private Dictionary<string, Static_Config_t> mDatas = new Dictionary<string, Static_Config_t>();
}
