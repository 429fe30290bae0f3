/*
 * Shows a gold reward for watching a rewarded ad at the ad-box position, plus progress toward an
 * extra cricket reward. Start fills in the gold amount for the player's current level, looks up
 * the next ad-count milestone, and logs a button-show analytics event. The "getGold" button plays
 * the ad, then asks the server for the reward. The dialog closes with a success tip only when the
 * server's error code is zero.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdsRewardDialog : BaseDialog
{
    public Text mAddGold;
    public Image mCricketIcon;
    public Text mRemRewardNumber;
    public GameObject mExtraReward;

    private void Start()
    {
        InitUI();
        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_AdBoxReward);
    }

    
    void Update()
    {
        
    }

    private void InitUI()
    {
        //获取奖励广告金币
        int gold = StaticDataInterface.AdsNormalReward.GetAdsRewardGold(UserModel.Instance.mGameLevelInfo.levelID);
        mAddGold.text = gold.ToString();

        int adsTotalNumber = UserModel.Instance.mAdsTotalNumber;
        Static_AdsReward_t cfg = StaticDataInterface.AdsReward.GetAdsRewardRemNumber(adsTotalNumber);
        if (cfg != null)
        {
            // The remaining count is the milestone index minus the ads watched so far. For
            // example, an index of 10 with 7 ads watched shows 3.
            mRemRewardNumber.text = (cfg.index - adsTotalNumber).ToString();
            GameFunction.SetCricketInfo(cfg.Cricket, null, mCricketIcon);
            mExtraReward.SetActive(true);
        }
        else
        {
            // With no milestone config returned, the whole extra-reward block is hidden instead of
            // showing stale values.
            mExtraReward.SetActive(false);
        }
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                return;
            case "getGold":
                GameFunction.ShowRewardAd(DataConstant.AdPosition_AdBoxReward,()=>{
                    ApiHelper.ReceiveAdsReward((errCode,cricketUID) => {
                        // A nonzero error code leaves the dialog open and shows no tip, so the
                        // player can retry.
                        if (errCode != 0) return;
                        DialogManager.Instance.DestroyDialog(this);
                        DialogManager.Instance.AddTipDialog("领取奖励成功");
                    });
                });
                break;
        }
    }

    
}
