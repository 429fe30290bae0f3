/*
 * Maps string keys to Unity object references kept in a serialized list, rebuilding a lookup
 * dictionary after each deserialization so that lookups by key are direct.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ReferenceCollectorData
{
    public string key;
    public UnityEngine.Object gameObject;
}

public class ReferenceCollectorDataComparer : IComparer<ReferenceCollectorData>
{
    /// <summary>
    /// Ordinal comparison sorts entries by key in a culture-independent order.
    /// </summary>
    public int Compare(ReferenceCollectorData x, ReferenceCollectorData y)
    {
        return String.Compare(x.key, y.key, StringComparison.Ordinal);
    }
}

public class ReferenceCollector : MonoBehaviour, ISerializationCallbackReceiver
{
    public List<ReferenceCollectorData> data = new List<ReferenceCollectorData>();
    private readonly Dictionary<string, UnityEngine.Object> dict = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Returns null when the key is missing or when the stored object is not a T.
    /// </summary>
    public T Get<T>(string key) where T : class
    {
        UnityEngine.Object dictGo;
        if (!this.dict.TryGetValue(key, out dictGo))
        {
            return default;
        }
        return dictGo as T;
    }

    public UnityEngine.Object GetObject(string key)
    {
        UnityEngine.Object dictGo;
        if (!this.dict.TryGetValue(key, out dictGo))
        {
            return default;
        }
        return dictGo;
    }

    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// With duplicate keys the first entry wins; later entries stay in data but cannot be reached
    /// through the dictionary.
    /// </summary>
    public void OnAfterDeserialize()
    {
        this.dict.Clear();

        foreach (var keyValuePair in this.data)
        {
            if (this.dict.ContainsKey(keyValuePair.key))
            {
                continue;
            }
            this.dict.Add(keyValuePair.key, keyValuePair.gameObject);
        }
    }
}
