/*
 * Lazily created singleton, made on first access of Instance, whose Init only returns true and
 * whose Deinit does nothing.
 */
using UnityEngine;
using Serialization;
public class StaticDataManager
{
    private static StaticDataManager _instance = null;



    public static StaticDataManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new StaticDataManager();
            return _instance;
        }
    }

    /// <summary>
    /// 加载配置文件
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
        return true;
    }


    public void Deinit()
    {

    }

}
