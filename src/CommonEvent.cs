/*
 * Keeps itself across scene loads and forwards focus changes: gaining focus calls ServerData's
 * UpdateOffLineDate(0), and losing it calls UpdateOffLineTime. Both are skipped until UserModel
 * and ServerData instances exist.
 */
using UnityEngine;

public class CommonEvent:MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {

    }

    /// <summary>
    /// 检测游戏进入退出事件
    /// </summary>
    /// <param name="focus"></param>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (UserModel.instance == null) return;
            if (ServerData.instance == null) return;
            ServerData.Instance.UpdateOffLineDate(0);
            Debug.Log("进入游戏");
        }
        else
        {
            if (UserModel.instance == null) return;
            if (ServerData.instance == null) return;
            ServerData.Instance.UpdateOffLineTime();
            Debug.Log("离开游戏");
        }

        
    }
}
