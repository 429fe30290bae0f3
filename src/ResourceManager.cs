/*
 * ResouceItem describes one cached asset with a reference count. ResourceManager is a lazily
 * created singleton that keeps those items by the CRC32 of their path. Init reads comma-separated
 * resource list files into one path list, and GetFileList filters that list by folder prefix.
 * LoadAllResource walks the filtered list as a coroutine, choosing the asset type from each file
 * extension and spreading the loads over frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//表示着一个资源类型。包括prefab,texture,audioClip等等
public class ResouceItem
{
    // 资源的路径crc
    public uint m_Crc = 0;
    // 资源对象。Unity的Object类,一切资源的基类
    public UnityEngine.Object m_Obj = null;
    // 资源唯一标识
    public int m_Guid = 0;
    // 资源被上次使用的时间
    public float m_LastUseTime = 0.0f;
    // 资源引用计数
    protected int m_RefCount = 0;
    public int RefCount
    {
        get { return m_RefCount; }
        // Negative counts are logged as errors but still stored.
        set
        {
            m_RefCount = value;
            if (m_RefCount < 0)
            {
                Debug.LogError("refcount < 0" + m_RefCount + " ," +
                    (m_Obj != null ? m_Obj.name : "name is null"));
            }
        }
    }

    //资源的路径,例如:Assets/Scripts/Managers/ResourceManager.cs
    public string m_Path = string.Empty;

	//不包含后缀资源的名,例如: ResourceManager
	public string m_AssetName = string.Empty;

    //是否跳过自动释放，不跳过就会在资源卸载的时候自动释放
    public bool m_Clear = true;
}

/*
 * 资源管理系统。包括资源异步加载，资源缓存，资源加载策略管理，资源加载记录统计
 * 资源引用计数管理，资源释放。
 * 最核心的是：资源缓存和引用计数管理。
 */
public partial class ResourceManager
{
    //自己保存一个资源列表集合
    protected Dictionary<uint, ResouceItem> mResouceItemDic = new Dictionary<uint, ResouceItem>();

    private List<string> mResourcesList = new List<string>();
    private static ResourceManager _inanager;
    public static ResourceManager Instance
    {
        get
        {
            if (_inanager == null)
                _inanager = new ResourceManager();
            return _inanager;
        }
    }

    //Resources目录对应的资源列表文件地址，需要带后缀名
    //例如 Assets/Resources/ResourcesList.txt
    public void Init(List<string> resourcesFileList)
    {
        foreach (var item in resourcesFileList)
        {
            string resListPath = Path.Combine(item, Config.RESOURCES_LIST_FILE_NAME);
            //去掉后缀名
            resListPath = resListPath.Split('.')[0];
            TextAsset txtAsset = this.LoadResource<TextAsset>(resListPath);
            if (txtAsset != null && !string.IsNullOrEmpty(txtAsset.text))
            {
                // Entries are split on commas with no trimming. Each Init call appends, so
                // repeated calls add duplicates.
                List<string> resourceList = new List<string>(txtAsset.text.Split(','));
                mResourcesList.AddRange(resourceList);
            }
        }
    }

    /// <summary>
    /// 加载指定路径下的所有资源
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="progressCallback">进度回调</param>
    /// <param name="completeCallback">加载完成回调</param>
    /// <returns></returns>
    public IEnumerator LoadAllResource(string path, Action<int, int> progressCallback = null, Action<List<UnityEngine.Object>> completeCallback = null)
    {
        List<UnityEngine.Object> objList = new List<UnityEngine.Object>();
        List<string> fileNameList = GetFileList(path);
        // Batch size is a twentieth of the file count rounded up: for 45 files it is ceil(2.25) =
        // 3. Because count is tested before the loop increments it, the first yield comes after 4
        // files and later ones after every 3.
        double onceLoadCount = Math.Ceiling((fileNameList.Count / 20f));
        for (int i = 0, count = 0; i < fileNameList.Count; i++, count++)
        {
            string fileName = fileNameList[i];
            // Only the text before the first dot is the load path, and the text after it is the
            // extension. Matching is case-sensitive, so "PNG" or a missing extension falls to the
            // GameObject branch.
            string[] strArray = fileName.Split('.');
            fileName = strArray[0];
            string exString = "";
            if (strArray.Length > 1)
            {
                exString = strArray[1];
            }

            UnityEngine.Object obj = null;
            switch (exString)
            {
                case "png":
                case "jpg":
                    obj = LoadResource<Sprite>(fileName);
                    break;
                case "txt":
                case "bytes":
                case "csv":
                case "xml":
                    obj = LoadResource<TextAsset>(fileName);
                    break;
                case "mp3":
                case "wav":
                    obj = LoadResource<AudioClip>(fileName);
                    break;
                default:
                    obj = LoadResource<GameObject>(fileName);
                    break;
            }
            // A failed load skips the progress callback and the yield check, though count still
            // advances in the loop header.
            if (obj == null) continue;
            objList.Add(obj);
            progressCallback?.Invoke(i + 1, fileNameList.Count);
            if (count >= onceLoadCount)
            {
                count = 0;
                yield return null;
            }
        }
        completeCallback?.Invoke(objList);
    }

    /// <summary>
    /// 获取指定路径下的所有文件列表
    /// </summary>
    /// <param name="path">指定文件夹名字</param>
    /// <returns></returns>
    public List<string> GetFileList(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            // An empty path returns the stored list itself, not a copy, so changes made by the
            // caller affect it.
            return mResourcesList;
        }

        // The folder is normalised to a prefix without a leading slash and with a trailing one.
        // For example, "/UI" becomes "UI/", so it does not match entries under "UIExtra/".
        if (path.StartsWith("/"))
        {
            path = path.Substring(1);
        }
        if (!path.EndsWith("/"))
        {
            path += "/";
        }

        List<string> fileNameList = new List<string>();
        foreach (var item in mResourcesList)
        {
            if (item.StartsWith(path))
            {
                fileNameList.Add(item);
            }
        }

        return fileNameList;
    }

    public string LoadResourceEditText(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogWarning("路径不能为空");
            return string.Empty;
        }

        // Drops everything from the first dot, so "Data/a.txt" is loaded as "Data/a".
        path = path.Split('.')[0];
        TextAsset dataAsset = LoadResource<TextAsset>(path);

        if (dataAsset == null)
        {
            Debug.LogWarning("加载文本失败:" + path);
            return string.Empty;
        }
        else
        {
            return dataAsset.text;
        }
    }

    public void ClearCache()
    {
    }


    //通过后缀为.prefab的资源名获取资源的ResouceItem对象
    ResouceItem GetResouceItem(string path)
    {
        // The CRC32 of the path is the dictionary key, so lookups need the same path text used
        // when the item was stored.
        uint crc = Crc32.GetCrc32(path);
        if (mResouceItemDic.ContainsKey(crc))
        {
            return mResouceItemDic[crc];
        }
        return null;
    }
}
