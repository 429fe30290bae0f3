/*
 * Static wrapper over Unity's PlayerPrefs; the single-argument getters default to 0, 0.0f or an
 * empty string. SetObject and GetObject store any value as a string produced by SerializeHelper's
 * binary serialization.
 */
using UnityEngine;

public class PlayerPrefsEx
{
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return (PlayerPrefs.GetFloat(key, defaultValue));
    }

    public static float GetFloat(string key)
    {
        return (GetFloat(key, 0.0f));
    }

    public static int GetInt(string key, int defaultValue)
    {
        return (PlayerPrefs.GetInt(key, defaultValue));
    }

    public static int GetInt(string key)
    {
        return (GetInt(key, 0));
    }

    public static string GetString(string key, string defaultValue)
    {
        return (PlayerPrefs.GetString(key, defaultValue));
    }

    public static string GetString(string key)
    {
        return (GetString(key, ""));
    }

    public static bool HasKey(string key)
    {
        return (PlayerPrefs.HasKey(key));
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void SetObject<T>(string key, T obj)
    {
        string content = SerializeHelper.BinarySerilizeToString<T>(obj);
        // An empty serialization result skips the write, so any value stored earlier under the key
        // stays unchanged.
        if (content == "")
        {
            return;
        }
        else
        {
            PlayerPrefs.SetString(key, content);
        }
    }

    public static T GetObject<T>(string key)
    {
        string content = PlayerPrefs.GetString(key);

        // A missing key reads as an empty string, which yields default(T) without trying to
        // deserialize.
        if (string.IsNullOrEmpty(content))
        {
            return default(T);
        }
        
        return SerializeHelper.BinaryDeSerilalizeByString<T>(content);
    }

    public static T GetObject<T>(string key, T defaultValue)
    {
        string content = PlayerPrefs.GetString(key);

        if (string.IsNullOrEmpty(content))
        {
            return defaultValue;
        }

        T result=SerializeHelper.BinaryDeSerilalizeByString<T>(content);
        // Falls back to defaultValue both for a missing key and for a stored string that
        // deserializes to null.
        if (result == null)
        {
            return defaultValue;
        }

        return result;
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
