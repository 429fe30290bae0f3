/*
 * Lists every progress reward from static data in the pre-placed reward items. It listens for the
 * reward-received message and refreshes the list when it arrives. The listener is registered in
 * Start, and all of this dialog's listeners are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelRewardDialog : BaseDialog, IMessageHandler
{
    public List<GameLevelRewardItem> mGameLevelRewardItems;

    // Use this for initialization
    void Start()
    {
        MessageManager.GetInstance().AddListener(Constant.MSG_RECEIVE_GAMELEVEL_PROGRESS_REWARD, this);
        InitUI();
    }
    void OnDestroy()
    {
        MessageManager.GetInstance().RemoveListenerAll(this);
    }
    public void MessageCallbackHandler(string route, object msg, object msg0)
    {
        if(route == Constant.MSG_RECEIVE_GAMELEVEL_PROGRESS_REWARD)
        {
            InitUI();
        }
    }

    void InitUI()
    {
        var rewardItemInfo = StaticDataInterface.GamelevelReward.GetAllData();

        int i = 0;
        // Items are filled in the order the static data enumerates. mGameLevelRewardItems needs at
        // least as many entries as there are rewards; extra items are left untouched.
        foreach (KeyValuePair<int, Static_GameLevelReward_t> item in rewardItemInfo)
        {
            mGameLevelRewardItems[i].InitItem(item.Key);
            i++;
        }
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
