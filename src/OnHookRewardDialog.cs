/*
 * Shows idle gold: the amount accrued since the last claim, the cap and the rate per minute. It
 * claims the gold either directly or after a reward ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnHookRewardDialog : BaseDialog
{
    public Text mCurGold;
    public Text mMaxGold;
    public Text mSpeed;

    void Start()
    {
        InitUI();
    }

    void Update()
    {
    }

    private void InitUI() {
        int speed = ServerData.Instance.GetOnHookRewardAddSpeed();
        // The cap is the rate times MAX_ONHOOK_GRAND_TOTAL over ONHOOK_REWARD_INTERVAL, using
        // integer division. For example, 10 * 600 / 60 gives 100.
        mMaxGold.text = (speed * Constant.MAX_ONHOOK_GRAND_TOTAL / Constant.ONHOOK_REWARD_INTERVAL).ToString();
        mSpeed.text = "+" + speed + "/分钟";
        int curGold = GameFunction.GetOnHookReward(UserModel.Instance.mLastReceiveOnHookTimestamp);
        mCurGold.text = curGold.ToString();
        // The ad-button analytics event is sent only when more than 200 gold is waiting.
        if (curGold > 200) {
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_HomeReward);
        }
    }

    public void ButtonClick(string parameter) {
        AudioManager.Instance.PlayDefaultClickSound();
        if (parameter == "close") {
            DialogManager.Instance.DestroyDialog(this);
        }
        else if (parameter == "getGold") {
            // The false argument is the non-ad claim. The UI is refreshed only on errCode 0, just
            // before the dialog closes.
            ApiHelper.ReceiveOnHookReward(false, (int errCode) => {
                if (errCode != 0)
                    return;
                InitUI();
                DialogManager.Instance.DestroyDialog(this);
            });
        }
        else if (parameter == "adsGetGold") {
            GameFunction.ShowRewardAd(DataConstant.AdPosition_HomeReward, () => {
                ApiHelper.ReceiveOnHookReward(true, (int errCode) => {
                    if (errCode != 0)
                        return;
                    InitUI();
                    DialogManager.Instance.DestroyDialog(this);
                });
            });
        }
    }
}
