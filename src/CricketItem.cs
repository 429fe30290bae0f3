/*
 * Drives one cricket slot in a UI list, filled either from the player's own crickets by uid or
 * from the current level's enemy crickets by war index. InitMyCricket and InitEnemyCricket set the
 * shared state (uid, war index, refresh flag, click callback), and ButtonClick later hands the uid
 * and index back through that callback. For the player's crickets, RefreshMyCricketInfo recomputes
 * fight age and fight power both on init and from the scheduler callback registered in Start while
 * the refresh flag is set. A looping fade on the special flag is held in mSeq, which OnDestroy
 * kills together with the scheduler entry.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class CricketItem : MonoBehaviour
{
    public Text mNameText;
    public Image mCricketIcon;
    public Image mAddCricketFlag;
    public Image mSelectFrame;
    public Image mCricketBg;
    public Image mCricketQuality;
    public Image mFightAgeTimes;
    public Text mFightAge;
    public Text mFightPower;
    public Image mPkName;
    public Sprite[] mPkNameSprites;
    public Image mPkResult;
    public Sprite[] mPkResultSprites;
    public Image mFightPowerFlag;
    public Sprite[] mFightPowerSp;
    public Text mFightPowerChangeValue;
    public GameObject mFightPowerRoot;
    public Image mSpecialFlag;
    /// <summary>
    /// Receives (uid, war index) on click; it may be null, in which case a click only plays the
    /// sound.
    /// </summary>
    Action<long, int> mCallBack;
    /// <summary>
    /// Zero or negative marks an empty slot; InitMyCricket and RefreshMyCricketInfo both branch on
    /// uid &lt;= 0.
    /// </summary>
    public long mUid;
    int mOnWarIndex;
    /// <summary>
    /// Set only through InitMyCricket; InitEnemyCricket clears it, so the periodic callback skips
    /// enemy slots.
    /// </summary>
    bool mIsRefreshCrucket;
    Action mSchedule;
    Sequence mSeq;
    void Start()
    {
        // The handle is kept so OnDestroy can unregister the callback. The callback does nothing
        // until InitMyCricket sets the refresh flag.
        mSchedule = SchedulerManager.Instance.Scheduler(() =>
        {
            if (!mIsRefreshCrucket)
            {
                return;
            }
            RefreshMyCricketInfo();
        }, 1, -1);
    }

    private void OnDestroy()
    {
        if (mSchedule != null)
        {
            SchedulerManager.Instance.RemoveScheduler(mSchedule);
        }
        mSchedule = null;

        if (mSeq != null)
        {
            mSeq.Kill();
        }
        mSeq = null;
    }
    void Update()
    {

    }
    void PlayAnim()
    {
        // Only animates while the special flag is visible, so InitMyCricket must set that
        // visibility before calling this. The previous sequence is killed first so two loops never
        // drive the same alpha; the new one fades to 0 and back to 1 over 0.5 s each and repeats
        // without end.
        if (mSpecialFlag.gameObject.activeSelf)
        {
            if (mSeq != null)
            {
                mSeq.Kill();
            }
            mSeq = DOTween.Sequence();
            mSeq.Append(mSpecialFlag.DOFade(0, 0.5f));
            mSeq.Append(mSpecialFlag.DOFade(1, 0.5f));
            mSeq.SetLoops(-1);
        }
        
    }
    public void InitMyCricket(long uID, int onWarindex, bool isRefresh = false, Action<long, int> callBack = null)
    {
        mUid = uID;
        mOnWarIndex = onWarindex;
        mIsRefreshCrucket = isRefresh;
        mCallBack = callBack;
        // Empty slot: shows the add marker and the placeholder label in white, hides icon,
        // quality, special flag and attributes, and stops the flag animation. The callback is
        // still stored, so a click reports the uid and index.
        if (mUid <= 0)
        {
            UnityHelper.UpdateSprite(Constant.res_path_cricket_bg + GameFunction.GetCricketBgRes(false), mCricketBg);
            mCricketBg.SetNativeSize();
            mCricketIcon.gameObject.SetActive(false);
            mAddCricketFlag.gameObject.SetActive(true);
            ShowAttributes(false);
            mNameText.text = "点击添加";
            mNameText.color = new Color(1, 1, 1, 1);
            mCricketQuality.gameObject.SetActive(false);
            mSpecialFlag.gameObject.SetActive(false);
            if (mSeq != null)
            {
                mSeq.Kill();
            }
            return;
        }
        mCricketQuality.gameObject.SetActive(true);
        MyCricketInfo cricketInfo = UserModel.Instance.mCrickets[mUid];
        GameFunction.SetCricketInfo(cricketInfo.ID, mCricketBg, mCricketIcon, mNameText, null, mCricketQuality);
        mCricketIcon.gameObject.SetActive(true);
        mAddCricketFlag.gameObject.SetActive(false);

        Static_Cricket_t crucketData = StaticDataInterface.Crickets.GetCricket(cricketInfo.ID);
        // The special flag shows for crickets whose static quality is 0 or below, and PlayAnim
        // only starts the fade when it is shown.
        mSpecialFlag.gameObject.SetActive(crucketData.Quality <= 0);
        PlayAnim();
        RefreshMyCricketInfo();
    }

    public void RefreshMyCricketInfo()
    {
        if (mUid <= 0)
        {
            return;
        }
        MyCricketInfo cricketInfo = UserModel.Instance.mCrickets[mUid];
        mFightAge.text = cricketInfo.curFightAge + "/" + cricketInfo.maxFightAge;
        int realFightPower = GameFunction.GetMyCricketFightPower(mUid, false);
        int basefightPower = GameFunction.GetMyCricketFightPower(mUid, true);
        // The ratio of current to base fight power drives both the text color and the change
        // badge. Example: real 750 and base 1000 give 0.75, which is below 0.85, so the color is
        // orange and the badge shows sprite 1 with "25%".
        float value = (float)realFightPower / (float)basefightPower;
        mFightPower.text = realFightPower.ToString();
        mFightPower.color = GetFightPowerColor(value);
        ShowAttributes(true);

        // The morale boost takes precedence over any reduction: it shows sprite 0 with a fixed 20%
        // in red, whatever the ratio.
        if (UserModel.Instance.mIsBoostMorale)
        {
            mFightPowerFlag.sprite = mFightPowerSp[0];
            mFightPowerFlag.transform.parent.gameObject.SetActive(true);
            mFightPowerChangeValue.transform.parent.gameObject.SetActive(true);
            mFightPowerChangeValue.text = "20%";
            mFightPowerChangeValue.color = new Color32(251, 65, 74, 255);
        }
        else if (value < 1)
        {
            mFightPowerFlag.transform.parent.gameObject.SetActive(true);
            mFightPowerFlag.sprite = mFightPowerSp[1];
            mFightPowerChangeValue.transform.parent.gameObject.SetActive(true);
            // The cast truncates toward zero, so the shown percentage is the whole-number part of
            // the drop.
            mFightPowerChangeValue.text = (int)((1 - value) * 100) + "%";
            mFightPowerChangeValue.color = new Color32(60, 179, 255, 255);
        }
        else
        {
            // At or above base power, no badge is shown.
            mFightPowerFlag.transform.parent.gameObject.SetActive(false);
            mFightPowerChangeValue.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enemy slots take their data from the current level by war index and compute power from max
    /// HP, momentum and attack. The color is fixed to the green used at or above base, since no
    /// ratio is computed.
    /// </summary>
    public void InitEnemyCricket(int warIndx, Action<long, int> callBack)
    {
        mOnWarIndex = warIndx;
        mIsRefreshCrucket = false;
        EnemyCricketInfo cricketInfo = UserModel.Instance.mGameLevelInfo.gameLevelCrickets[warIndx];
        mUid = cricketInfo.UID;
        GameFunction.SetCricketInfo(cricketInfo.ID, mCricketBg, mCricketIcon, mNameText, null, mCricketQuality);
        mCricketIcon.gameObject.SetActive(true);
        mAddCricketFlag.gameObject.SetActive(false);
        mFightAge.text = cricketInfo.curFightAge + "/" + cricketInfo.maxFightAge;
        int fightPower = GameFunction.GetCricketBaseFightPower(cricketInfo.maxHp, cricketInfo.curMomentum, cricketInfo.curAttack);
        mFightPower.text = fightPower.ToString();
        mFightPower.color = GetFightPowerColor(1);
        mFightPowerFlag.gameObject.SetActive(false);
        mCallBack = callBack;
    }

    /// <summary>
    /// Maps a power ratio to a text color: 1 or more gives green, 0.85 up to 1 gives yellow, and
    /// anything below 0.85 gives orange. Example: 0.9 returns yellow.
    /// </summary>
    Color32 GetFightPowerColor(float slider)
    {
        if (slider >= 1f)
        {
            return new Color32(33, 255, 70, 255);
        }
        else if (slider >= 0.85f)
        {
            return new Color32(255, 237, 33, 255);
        }
        return new Color32(255, 153, 33, 255);
    }

    /// <summary>
    /// 是否显示 被选中标志
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public bool ShowSelect(long uID)
    {
        // The frame is switched on exactly when the ids match and off otherwise, and the match is
        // returned.
        bool isSelect = mUid == uID;
        mSelectFrame.gameObject.SetActive(isSelect);
        return isSelect;
    }

    /// <summary>
    /// 是否显示蛐蛐昵称
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCricketName(bool isShow)
    {
        mNameText.transform.parent.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 显示对战标志名称  切磋 or PK
    /// </summary>
    /// <param name="index"></param>
    public void ShowPkName(int index)
    {
        // The index must fall inside mPkNameSprites, or the array access throws.
        mPkName.sprite = mPkNameSprites[index];
        mPkName.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示对战结果
    /// </summary>
    /// <param name="isWin"></param>
    public void ShowPkResult(bool isWin)
    {
        int index = isWin ? 0 : 1;
        mPkResult.sprite = mPkResultSprites[index];
        mPkResult.gameObject.SetActive(true);
    }

    public void ShowAttributes(bool isShow)
    {
        mFightAge.transform.parent.gameObject.SetActive(isShow);
        // Fight age and fight power are toggled together; ShowFightPower toggles only the power
        // part.
        mFightPowerRoot.SetActive(isShow);
    }

    public void ShowFightPower(bool isShow)
    {
        mFightPowerRoot.SetActive(isShow);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        // Uses whatever uid and war index the last Init call stored.
        mCallBack?.Invoke(mUid, mOnWarIndex);
    }
}
