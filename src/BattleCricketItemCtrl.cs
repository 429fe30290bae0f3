/*
 * Fills one row of a fight result list for one cricket that took part in a fight. It looks up the
 * player's owned cricket by the fight record's UID and sets its icon, result badge, a label sprite
 * chosen by pkIndex, its current and max fight power, and its fight age. It also shows how much
 * fight power the fight cost, derived from the blood loss stored for the same pkIndex. When static
 * data exists for the cricket, it reports the cricket's HP percentage and fight age to the
 * analytics manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleCricketItemCtrl : MonoBehaviour {

    public Image mFramgeBg;
    public Image mPkName;
    public Image mBattleResultFlag;
    public Image mCricketBg;
    public Image mCricketIcon;
    public Text mCurFightValue;
    public Text mFightPowerChange;
    public Text mFightAge;
    public Text mAddFightAge;

    public Sprite[] mFramgeBgSprites;
    public Sprite[] mPkNameSprites;
    public Sprite[] mResultSprites;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// pkIndex indexes both mPkNameSprites and UserModel.Instance.mOnWarCrickets, so it must be in
    /// range for both. cricket.UID must be present in mCrickets.
    /// </summary>
    public void InitItem(int pkIndex, OnWarCricketInfo cricket)
    {
        MyCricketInfo cricketInfo = UserModel.Instance.mCrickets[cricket.UID];

        GameFunction.SetCricketInfo(cricketInfo.ID, mCricketBg, mCricketIcon, null, null, null);

        bool isDefeat = cricket.fightResult == FightCricketResult.Win;
        // A Win result uses index 0 of mResultSprites and any other result uses index 1. For
        // results other than Win and Lose, the badge is hidden further down.
        mBattleResultFlag.sprite = mResultSprites[isDefeat ? 0 : 1];

        mPkName.sprite = mPkNameSprites[pkIndex];

        var curFightPower = GameFunction.GetMyCricketFightPowerNoBuf(cricket.UID, false);
        var maxFightPower = GameFunction.GetMyCricketFightPowerNoBuf(cricket.UID, true);

        mCurFightValue.text = curFightPower + "/" + maxFightPower;
        mFightAge.text = cricketInfo.curFightAge + "/" + cricketInfo.maxFightAge;

        // Scales blood loss to fight power with integer arithmetic, multiplying before dividing:
        // bloodLoss 30, max power 200 and maxHp 100 give 60.
        int lossFightPower = (UserModel.Instance.mOnWarCrickets[pkIndex].bloodLoss * maxFightPower) / cricketInfo.GetRealData().maxHp;
        //血量掉完为止
        if (lossFightPower + curFightPower > maxFightPower)
        {
            // Caps the shown loss so that current plus loss never exceeds max: with current 170
            // and max 200, a computed 60 becomes 30.
            lossFightPower = maxFightPower - curFightPower;
        }

        if (cricket.fightResult == FightCricketResult.Win)
        {
            mAddFightAge.text = cricket.isPrevent ? "" : "- 1";
            mFramgeBg.sprite = mFramgeBgSprites[0];
            mFightPowerChange.text = "-" + lossFightPower;
        }
        else if (cricket.fightResult == FightCricketResult.Lose)
        {
            mAddFightAge.text = cricket.isPrevent ? "" : "- 1";
            mFramgeBg.sprite = mFramgeBgSprites[1];
            mFightPowerChange.text = "- " + lossFightPower;
        }
        else
        {
            // A result that is neither Win nor Lose hides the age change and the result badge, and
            // leaves the power change text as a single space.
            mAddFightAge.gameObject.SetActive(false);
            mBattleResultFlag.gameObject.SetActive(false);
            mFramgeBg.sprite = mFramgeBgSprites[2];
            mFightPowerChange.text = " ";
        }

        Static_Cricket_t term = StaticDataInterface.Crickets.GetCricket(cricketInfo.ID);
        if(term != null)
        {
            //数据分析 击败获胜蟋蟀触发
            CricketProperty data = cricketInfo.GetRealData();
            int hp = data.curHp;
            int maxHp = data.maxHp;
            // The percentage is computed in float and truncated, so 37 of 120 HP reports 30.
            DataAnalyticsManager.Instance.CricketHp(term.Quality, (int)(hp * 100f / maxHp));
            DataAnalyticsManager.Instance.CricketAge(term.Quality, cricketInfo.curFightAge);
        }
    }

}
