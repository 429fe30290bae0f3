/*
 * Fills a cricket detail dialog from its parameters: a "cricketIndex" shows an enemy of the
 * current level, otherwise a "MyCricketInfoID" shows one of the player's own crickets along with
 * its off-shop button. Clicks route through ButtonClick by string. They cover closing, watching
 * (which spends watch points on the server, or restores them through a reward ad) and taking the
 * player's cricket off the shop after confirmation. That last path then runs the caller's
 * "callBack" parameter and closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class CritketInfoDialog : BaseDialog
{
    public Image mIndexName;
    public Image mCricketBg;
    public Image mCricketIcon;
    public Image mQualityIcon;
    public Text mCricketName;

    public Text mWatchValue;
    public Text mMomentum;
    public Text mHp;
    public Text mAttack;
    public Text mFightPower;
    public Sprite[] mIndexSprites;
    public Sprite mStallTittle;

    public GameObject mOffShopRoot;
    // Start is called before the first frame update
    void Start()
    {
        // The enemy index is checked first, so if both parameters are given the enemy view wins.
        if(GetParameter("cricketIndex") != null)
        {
            InitEnemyOnWarUI();
            return;
        }
        if (GetParameter("MyCricketInfoID") != null)
        {
            InitMyCricketUI();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitEnemyOnWarUI()
    {
        // Unboxing requires the parameter to be a boxed int. The same index selects both the title
        // sprite and the level cricket.
        int index = (int)GetParameter("cricketIndex");
        mIndexName.sprite = mIndexSprites[index];
        mIndexName.SetNativeSize();
        GameFunction.SetCricketInfo(UserModel.Instance.mGameLevelInfo.gameLevelCrickets[index].ID, mCricketBg, mCricketIcon, mCricketName, null, mQualityIcon);
        GameLevelInfo gameInfo = UserModel.Instance.mGameLevelInfo;
        mWatchValue.text = gameInfo.watchValue.ToString();
        int momentum = gameInfo.gameLevelCrickets[index].curMomentum;
        mMomentum.text = momentum.ToString();
        int hp = gameInfo.gameLevelCrickets[index].curHp;
        mHp.text = hp.ToString();
        int attack = gameInfo.gameLevelCrickets[index].curAttack;
        mAttack.text = attack.ToString();
        // Power here is computed from current HP, not max HP.
        mFightPower.text = GameFunction.GetCricketBaseFightPower(hp, momentum, attack).ToString();
    }

    void InitMyCricketUI()
    {
        // The parameter must be a boxed long, or the cast throws.
        long uid = (long)GetParameter("MyCricketInfoID");
        mIndexName.sprite = mStallTittle;
        mIndexName.SetNativeSize();
        GameFunction.SetCricketInfo(UserModel.Instance.mCrickets[uid].ID, mCricketBg, mCricketIcon, mCricketName, null, mQualityIcon);
        // The shown stats come from GetRealData, with HP shown as the maximum and fight power
        // taken from the base calculation.
        CricketProperty property = UserModel.Instance.mCrickets[uid].GetRealData();
        mMomentum.text = property.curMomentum.ToString();
        mHp.text = property.maxHp.ToString();
        mAttack.text = property.curAttack.ToString();
        mFightPower.text = GameFunction.GetMyCricketFightPower(uid, true).ToString();
        mOffShopRoot.SetActive(true);
    }

    void WatchCricketOK()
    {
        // The error code is ignored here.
        ApiHelper.AddWatchValue(UserModel.Instance.mGameLevelInfo.levelID, (errCode) =>
        {
        });
    }

    /// <summary>
    /// Watching spends watch points. When fewer than 3 remain, the player is offered a reward ad
    /// instead, which restores them once it completes.
    /// </summary>
    void WatchCricket()
    {
        int cost = 3;
        if (UserModel.Instance.mGameLevelInfo.watchValue < cost)
        {
            string content = "观察力不足，是否观看广告恢复观察力?";
            DialogManager.Instance.AddPopDialog(content, () =>
            {
                // After the ad completes, WatchCricketOK sends only the restore request.
                GameFunction.ShowRewardAd("", () =>
                {
                    WatchCricketOK();
                });
            }, () =>
            {
            });
            return;
        }

        ApiHelper.WatchCricketInfo(UserModel.Instance.mGameLevelInfo.levelID, (errCode) =>
        {
        });
    }
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                {
                    DialogManager.Instance.DestroyDialog(this);
                    break;
                }
            case "watch":
                {
                    WatchCricket();
                    break;
                }
            case "offShop":
                {
                    long cricketUId = (long)GetParameter("MyCricketInfoID");
                    Action callBack = (Action)GetParameter("callBack");
                    DialogManager.Instance.AddPopDialog("是否下架该蛐蛐？", () =>
                    {
                        ApiHelper.PutOffShopCricket(cricketUId, (errCode) =>
                        {
                            // On failure the dialog stays open and no tip or callback runs. On
                            // success the tip, the callback and then the dialog's own destruction
                            // happen in that order.
                            if(errCode != 0)
                            {
                                return;
                            }
                            DialogManager.Instance.AddTipDialog("下架成功");
                            callBack?.Invoke();
                            DialogManager.Instance.DestroyDialog(this);
                        });
                    }, () =>
                    {
                        
                    });
                    break;
                }
        }
    }
}
