using System.IO;
using UnityEngine;

public partial class ResourceManager
{
    /// <summary>
    /// 同步加载Resources下的资源，路径不带后缀名，例如: CSV/Config
    /// 加载过的资源按路径crc缓存，找不到返回null
    /// </summary>
    public T LoadResource<T>(string path) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // A path cached as another type is loaded again as T and replaces the cached entry.
        ResouceItem item = GetResouceItem(path);
        if (item != null && item.m_Obj is T && item.m_Obj != null)
        {
            item.m_LastUseTime = Time.realtimeSinceStartup;
            return item.m_Obj as T;
        }

        T obj = Resources.Load<T>(path);
        if (obj == null)
        {
            return null;
        }

        item = new ResouceItem();
        item.m_Crc = Crc32.GetCrc32(path);
        item.m_Obj = obj;
        item.m_Guid = obj.GetInstanceID();
        item.m_LastUseTime = Time.realtimeSinceStartup;
        item.m_Path = path;
        item.m_AssetName = Path.GetFileNameWithoutExtension(path);
        mResouceItemDic[item.m_Crc] = item;
        return obj;
    }
}
