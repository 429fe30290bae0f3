/*
 * Keeps a string dictionary of per-day values that is emptied once the local day changes. Every
 * setter persists the whole dictionary through PlayerPrefsEx. Init loads the dictionary, registers
 * CkeckReflash with StartScheduler and runs one check immediately. Each check compares the current
 * world timestamp with the one stored by the previous check.
 */
using Serialization;
using SydaVan.Core;
using UnityEngine;

public class ReflashDataManager : SydaVan.Core.CustomBehaviour
{
    public static ReflashDataManager Instance = null;
    private SerializableDictionary<string, string> datas = new SerializableDictionary<string, string>();
    private static string LASH_LOGIN_TIME_KYE = "LASH_LOGIN_TIME_KYE";
    private static string REFLASH_DATA_KEY = "REFLASH_DATA_KEY";

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        StartScheduler(CkeckReflash, 60, -1);
        datas = PlayerPrefsEx.GetObject<SerializableDictionary<string, string>>(REFLASH_DATA_KEY);

        // Missing data reads back as default, that is null, so an empty dictionary is created.
        if (datas == null)
        {
            datas = new SerializableDictionary<string, string>();
        }
        Debug.Log(datas.Count);
        CkeckReflash();
    }

    public void ResetData()
    {
        datas.Clear();
        PlayerPrefs.DeleteKey(REFLASH_DATA_KEY);
        Debug.Log("清除昨日数据");
    }

    void SaveData()
    {
        PlayerPrefsEx.SetObject<SerializableDictionary<string, string>>(REFLASH_DATA_KEY, datas);
    }

    public void CkeckReflash()
    {
        // Without a safe world time nothing is compared or stored, so the next check still uses
        // the older timestamp.
        if (!WorldTimeManager.Instance.IsWorldTimeSafe())
        {
            return;
        }

        string date = PlayerPrefs.GetString(LASH_LOGIN_TIME_KYE);
        long lastTime = 0;
        // With no stored timestamp, lastTime stays 0.
        if (!string.IsNullOrEmpty(date))
        {
            lastTime = long.Parse(date);
        }
        long time = WorldTimeManager.Instance.TimestampNow();
        if (Utils.GetLocalDaysInterval(time, lastTime) > 0)
        {
            ResetData();
        }

        // Written after every check, so the next comparison is against the last check rather than
        // the last login.
        PlayerPrefs.SetString(LASH_LOGIN_TIME_KYE, time.ToString());
    }

    public string GetString(string key)
    {
        if (datas.ContainsKey(key))
        {
            return datas[key];
        }
        return null;
    }

    public void SetString(string key, string value)
    {
        if (datas.ContainsKey(key))
        {
            datas[key] = value;
        }
        else
        {
            datas.Add(key, value);
        }

        SaveData();
    }

    public bool GetBool(string key)
    {
        if (datas.ContainsKey(key))
        {
            // Booleans are stored as "1" and "0"; any other stored text reads as false.
            return datas[key] == "1";
        }
        return false;
    }

    public void SetBool(string key, bool value)
    {
        if (datas.ContainsKey(key))
        {
            datas[key] = value ? "1" : "0";
        }
        else
        {
            datas.Add(key, value ? "1" : "0");
        }

        SaveData();
    }

    public int GetInt(string key)
    {
        if (datas.ContainsKey(key))
        {
            // Integers are stored as decimal text; int.Parse throws if the stored string is not a
            // number.
            return int.Parse(datas[key]);
        }
        return 0;
    }

    public void SetInt(string key, int value)
    {
        if (datas.ContainsKey(key))
        {
            datas[key] = value.ToString();
        }
        else
        {
            datas.Add(key, value.ToString());
        }

        SaveData();
    }
}
