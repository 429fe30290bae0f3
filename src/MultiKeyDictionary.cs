/*
 * A two-level lookup in which each first key maps to an inner dictionary keyed by the second key.
 */
using System.Collections.Generic;

/// <summary>
/// 多索引key Dictionary
/// </summary>
/// <typeparam name="T1">索引key</typeparam>
/// <typeparam name="T2">索引key</typeparam>
/// <typeparam name="T3">返回元素</typeparam>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        // Reading an absent first key adds an empty inner dictionary and returns it, so callers
        // can write map[a][b] = v directly.
        get //get方法，当get时调用
        {
            if (!ContainsKey(key))
            {
                Add(key,new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> temp; 
            TryGetValue(key, out temp);
            return temp;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> res;
        TryGetValue(key1, out res);
        if (res == null)
            return false;
        
        return res.ContainsKey(key2);
    }
}
