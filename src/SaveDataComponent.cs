/*
 * Saves game data every 60 seconds through SchedulerManager and whenever the app loses focus. The
 * object survives scene loads, and OnDestroy removes the scheduled save.
 */
using UnityEngine;

public class SaveDataComponent : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        SchedulerManager.Instance.Scheduler(SaveGameData, 60, -1);
    }

    private void OnDestroy()
    {
        SchedulerManager.Instance.RemoveScheduler(SaveGameData);
    }

    void SaveGameData()
    {
        // Skips saving until both the ServerData and UserModel instances exist.
        if (ServerData.instance == null || UserModel.instance == null)
        {
            return;
        }
        ServerData.Instance.CheckSaveData();
        GameModel.Instance.CheckSaveData();
        // After the save checks, broadcasts MSG_SAVE_DATA so listeners can react.
        MessageManager.GetInstance().EmitMessage(Constant.MSG_SAVE_DATA, null, null);
    }

    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            SaveGameData();
            PlayerPrefsEx.Save();
        }
    }
}
