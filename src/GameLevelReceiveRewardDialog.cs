/*
 * Shows one progress reward before it is claimed. The "rewardID" parameter picks the banner sprite
 * and the static reward record; the record's cricket and gold parts are shown or hidden depending
 * on whether they are set. The receive button sends the claim request and closes the dialog at
 * once without waiting. A success tip appears only if the reply's error code is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelReceiveRewardDialog : BaseDialog
{

    public Image mRewardIcon;
    public Sprite[] mRewardSpires;

    public Image mCricketIcon;
    public Image mCricketQuality;
    public Text mGoldValue;

	// Use this for initialization
	void Start ()
    {
        // The cast unboxes the stored object, so the parameter must have been added as an int, as
        // GameLevelRewardItem does.
        int rewardID = (int)GetParameter("rewardID");

        // Reward IDs are 1-based here: ID 1 uses the first sprite.
        mRewardIcon.sprite = mRewardSpires[rewardID - 1];


        Static_GameLevelReward_t curRewardTrem = StaticDataInterface.GamelevelReward.GetGameLevelReward(rewardID);

        if(!string.IsNullOrEmpty(curRewardTrem.RewardCricketID))
        {
            GameFunction.SetCricketInfo(curRewardTrem.RewardCricketID, null,
                mCricketIcon, null, mCricketQuality, null);

        }
        else{
            // With no cricket reward, the icon's whole parent container is hidden.
            mCricketIcon.transform.parent.gameObject.SetActive(false);
        }


        if (curRewardTrem.RewardGold > 0)
        {
            mGoldValue.text = curRewardTrem.RewardGold.ToString();
        }
        else{
            mGoldValue.gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "receive":
                {
                    ApiHelper.ReceiveGameLevelProgressReward((int)GetParameter("rewardID"), new System.Action<int>((errCode) =>
                        {
                            if (errCode != 0)
                            {
                                return;
                            }
                            DialogManager.Instance.AddTipDialog("领取成功");
                        }
                    ));
                    DialogManager.Instance.DestroyDialog(this);
                    break;
                }
            case "close":
                {
                    DialogManager.Instance.DestroyDialog(this);
                    break;
                }
            default:
                break;

        }
    }
}
