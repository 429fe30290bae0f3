/*
 * Shows one progress reward's state. It is locked until the player's level ID passes the required
 * level, then claimable unless the progress-reward map marks it as received. Clicking opens the
 * receive dialog with this reward's ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelRewardItem : MonoBehaviour {

    public GameObject mLockRoot;
    public GameObject mReceiveRoot;
    public Text mDes;

	private int mRewardID;
	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void InitItem(int rewardID)
    {
        mRewardID = rewardID;
        Static_GameLevelReward_t curTerm = StaticDataInterface.GamelevelReward.GetGameLevelReward(rewardID);

        // The comparison is strict, so the required level must be passed, not just reached:
        // required level 10 unlocks when the current level is 11.
        if(UserModel.Instance.mGameLevelInfo.levelID > curTerm.RequireGameLevel)
        {

            mLockRoot.SetActive(false);

            // A reward missing from the map counts as not received, so its receive root is shown.
            if(UserModel.Instance.mGameLevelProgressReward.ContainsKey(mRewardID) &&
                            UserModel.Instance.mGameLevelProgressReward[mRewardID])
            {
                mReceiveRoot.SetActive(false);
            }
            else
            {
                mReceiveRoot.SetActive(true);
            }
        }
        else
        {
            mReceiveRoot.SetActive(false);
            mLockRoot.SetActive(true);
        }

        Static_GameLevel_t gameLevelInfo = StaticDataInterface.GameLevel.GetGameLevelInfo(curTerm.RequireGameLevel);
        // The description joins the fixed prefix with the required level's group name and level
        // name.
        mDes.text = "通关" + gameLevelInfo.GroupName + gameLevelInfo.LevelName;

    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("rewardID", mRewardID);
        DialogManager.Instance.CreateDialog("UI/GameLevel/GameLevelReceiveRewardDialog",param);
    }

}
