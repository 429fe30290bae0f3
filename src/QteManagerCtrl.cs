/*
 * Runs a short timed tapping minigame over the three battle crickets and turns the player's score
 * into a result tier. InitItem loads the cricket icons, resets score and timer, and shortly
 * afterwards starts play; Update then counts down seven seconds, spawning single-tap points at a
 * fixed interval and one multi-tap point near the end. Each spawned QteTapCtrl reports scores back
 * through PointClickEvent and feedback taps through PointClicked. When time runs out, EndQte
 * grades the score, shows the fight-power gain per cricket and passes the tier to the caller.
 * Newbie-guide events can pause the whole flow through mIsHasGuide.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using SydaVan.Core;
using UnityEngine.UI;
using DG.Tweening;
using SydaVan.UI;

public class QteManagerCtrl : CustomBehaviour
{
    public Animator mStartFlag;
    public Image mProgress;
    public Image mCurIcon;
    public Sprite[] mIconSprites;
    public Image mCurIconBg;
    public Sprite[] mIconBgSprites;
    public GameObject mTapPoint;
    public Transform mPointsRoot;
    public Animator mQteAnimator;

    public Image[] mCricketImages;
    public GameObject mShowPowerAdd;
    public GameObject mButtonSkip;
    public Sprite[] mCricketFaceSprites;

    /// <summary>
    /// Seconds left on the clock at which regular tap points stop and the single multi-tap point is
    /// spawned instead.
    /// </summary>
    private float mEndOffTime = 2.3f;

    /// <summary>
    /// Spawn slots, filled once from mPointsRoot's children; a slot with a child already holds a
    /// live tap point.
    /// </summary>
    private List<Transform> mPoints = new List<Transform>();

    private int mMaxScore;
    private int mScore;
    private bool mIsPlaying = false;
    private float mAllDownTime;
    private float mCurDownTime;
    private float mPointInterval;
    private bool mIsNotAppearPoint = false;
    private int mMaxPointNumber;
    private Action<QteClickType> mClickEvent;
    private Action<int> mEndEvent;
    private Sequence mSeq;
    private int mSingleTapCount = 0;
    /// <summary>
    /// While set, Update does nothing, EndQte waits, and StartQte refuses to start, so a guide step
    /// freezes the minigame.
    /// </summary>
    private bool mIsHasGuide = false;
    /// <summary>
    /// Makes the Click guide fire only for the first Click point; InitItem does not reset it, so it
    /// fires once per component lifetime.
    /// </summary>
    private bool mIsTriggerClick = false;

    void Start()
    {

    }

    protected override void Update()
    {
        base.Update();
        // Guide pauses are checked first so the countdown does not advance while a guide step is
        // shown.
        if (mIsHasGuide)
        {
            return;
        }
        if (!mIsPlaying)
        {
            return;
        }
        mCurDownTime -= Time.deltaTime;
        if (mCurDownTime <= 0)
        {
            mCurDownTime = 0;
            mIsPlaying = false;
            StartCoroutine(EndQte());
            
            return;
        }
        // Set once the multi-tap point has been spawned, after which no more points appear until
        // the timer ends.
        if (mIsNotAppearPoint)
        {
            return;
        }
        // mPointInterval starts at 0, so the first point appears on the first playing frame and
        // later ones follow at a fixed spacing. For example, with 5 points the spacing is (7 -
        // 2.3) / 4 = 1.175 s.
        if (mCurDownTime >= mEndOffTime)
        {
            mPointInterval -= Time.deltaTime;
            if (mPointInterval <= 0)
            {

                mPointInterval = (mAllDownTime - mEndOffTime) / (mMaxPointNumber - 1);
                AddTapPoint(QteClickType.Click);
            }
        }
        else
        {
            // Runs only once per round: the flag blocks later frames, so exactly one Batter point
            // is requested.
            mIsNotAppearPoint = true;
            AddTapPoint(QteClickType.Batter);
        }
    }

    /// <summary>
    /// Loads the icons of on-war crickets 0, 1 and 2 into the matching images and sizes each image
    /// to its sprite's native rect, so both lists must hold at least three entries.
    /// </summary>
    void InitCricket()
    {
        long uid = UserModel.Instance.mOnWarCrickets[0].UID;
        string cricketID = UserModel.Instance.mCrickets[uid].ID;
        Static_Cricket_t cricket = StaticDataInterface.Crickets.GetCricket(cricketID);
        UnityHelper.UpdateSprite(Constant.res_path_cricket_icon + cricket.Icon, mCricketImages[0]);
        mCricketImages[0].rectTransform.sizeDelta = mCricketImages[0].sprite.rect.size;

        {
            long uid1 = UserModel.Instance.mOnWarCrickets[1].UID;
            {
                string cricketID1 = UserModel.Instance.mCrickets[uid1].ID;
                {
                    Static_Cricket_t cricket1 = StaticDataInterface.Crickets.GetCricket(cricketID1);
                    UnityHelper.UpdateSprite(Constant.res_path_cricket_icon + cricket1.Icon, mCricketImages[1]);
                    mCricketImages[1].rectTransform.sizeDelta = mCricketImages[1].sprite.rect.size;

                    {
                        long uid2 = UserModel.Instance.mOnWarCrickets[2].UID;
                        {
                            string cricketID2 = UserModel.Instance.mCrickets[uid2].ID;

                            {
                                Static_Cricket_t cricket2 = StaticDataInterface.Crickets.GetCricket(cricketID2);
                                UnityHelper.UpdateSprite(Constant.res_path_cricket_icon + cricket2.Icon, mCricketImages[2]);
                                mCricketImages[2].rectTransform.sizeDelta = mCricketImages[2].sprite.rect.size;
                            }
                        }
                    }
                }
            }
        }
    }

    //初始化游戏
    public void InitItem(Action<QteClickType> clickEvent, Action<int> endEvent)
    {
        InitCricket();
        // The level's QTE count sets both the spawn spacing in Update and the maximum score; for
        // example 5 points give mMaxScore = 16.
        mMaxPointNumber = StaticDataInterface.GameLevel.GetGameLevelInfo(UserModel.Instance.mGameLevelInfo.levelID).QTENumber;
        mMaxScore = (mMaxPointNumber - 1) * 4;
        mScore = 0;
        // Called after resetting the score so the bar and tier icon show the empty state before
        // play begins.
        UpdateProgress();

        mAllDownTime = 7;
        mCurDownTime = mAllDownTime;
        mPointInterval = 0;
        mClickEvent = clickEvent;
        mEndEvent = endEvent;
        mIsNotAppearPoint = false;
        // The slot list is built only on the first call and reused by later rounds, which rely on
        // slots being emptied as tap points destroy themselves.
        if (mPoints.Count <= 0)
        {
            foreach (Transform child in mPointsRoot)
            {
                mPoints.Add(child);
            }
        }
        gameObject.SetActive(true);

        // Skipping is offered only after guide group 8 is finished.
        mButtonSkip.gameObject.SetActive(UserModel.Instance.mFinishedGuideGroupList.Contains(8));

        // A short delay before StartQte; the sequence is kept so SkipQte and EndQte can kill it if
        // the round ends before it fires.
        mSeq = DOTween.Sequence();
        mSeq.AppendInterval(0.1f);
        mSeq.AppendCallback(() =>
        {
            StartQte();
        });

        DataAnalyticsManager.Instance.QTE(0);
    }

    /// <summary>
    /// Plays the start-flag animation and enables play one scheduler step later; if a guide is
    /// active it returns, and EndGuideEvent for "8_1" calls it again.
    /// </summary>
    private void StartQte()
    {
        if (mIsHasGuide)
        {
            return;
        }
        mStartFlag.Play("Show");
        StartSchedulerOnce(() =>
        {
            mIsPlaying = true;
        }, 1);
    }

    /// <summary>
    /// Guide steps "8_1", "8_2" and "8_6" pause the minigame; other steps leave it running.
    /// </summary>
    public void StartGuideEvent(string parameter)
    {
        switch (parameter)
        {
            case "8_1":
            case "8_2":
            case "8_6":
                mIsHasGuide = true;
                break;
            default:
                break;
        }
    }

    public void EndGuideEvent(string parameter)
    {
        switch (parameter)
        {
            case "8_1":
                mIsHasGuide = false;
                StartQte();
                break;
            case "8_3":
                mIsHasGuide = false;
                break;
            case "8_4":
            case "8_5":
                // For steps "8_4" and "8_5", every live tap point is clicked on the player's
                // behalf, and SetLoop releases its frozen countdown.
                for (int i = 0; i < mPoints.Count; i++)
                {
                    if (mPoints[i].childCount > 0)
                    {
                        foreach (Transform child in mPoints[i].transform)
                        {
                            QteTapCtrl ctrl = child.gameObject.GetComponent<QteTapCtrl>();
                            if (ctrl != null)
                            {
                                ctrl.ButtonClick();
                                ctrl.SetLoop();
                            }
                        }
                    }
                }
                mIsHasGuide = false;
                break;
            default:
                break;
        }
    }

    public void SkipQte()
    {
        DataAnalyticsManager.Instance.QTE(2);
        mIsPlaying = false;
        // -1 tells the caller the round was skipped rather than graded with tier 1 to 3.
        mEndEvent?.Invoke(-1);
        gameObject.SetActive(false);
        // The start that StartQte scheduled goes too, so a later InitItem waits its own delay.
        RemoveAllScheduler();
        if (mSeq != null)
        {
            mSeq.Kill();
        }
        mSeq = null;
    }

    //触发点击事件
    private void PointClickEvent(QteClickType clickType, QteClickScoreIndex scoreIndex)
    {
        // A Click point that timed out untapped reports None and adds nothing.
        if (clickType == QteClickType.None)
        {
            return;
        }
        // The score enum's numeric value is the number of points added.
        int score = (int)scoreIndex;
        mScore += score;
        UpdateProgress();
        mClickEvent?.Invoke(clickType);
    }

    //更新进度条
    private void UpdateProgress()
    {
        // The same 100 and 60 percent thresholds are used by EndQte, so the bar's colour and icon
        // tier match the final result. For example, 10 of 16 gives 62 percent and selects the
        // middle tier, sprite index 1.
        mProgress.fillAmount = ((float)mScore / mMaxScore);
        int percent = (int)((mScore * 100f) / mMaxScore);
        if (percent >= 100)
        {
            mProgress.color = new Color32(225, 120, 60, 255);
            mCurIcon.sprite = mIconSprites[0];
            mCurIconBg.sprite = mIconBgSprites[0];
        }
        else if (percent >= 60)
        {
            mProgress.color = new Color32(250, 223, 110, 255);
            mCurIcon.sprite = mIconSprites[1];
            mCurIconBg.sprite = mIconBgSprites[1];
        }
        else
        {
            mProgress.color = new Color32(42, 227, 255, 255);
            mCurIcon.sprite = mIconSprites[2];
            mCurIconBg.sprite = mIconBgSprites[2];
        }
    }

    /// <summary>
    /// Returns how much a cricket's fight power would rise for a result tier: its stats, boosted by
    /// the ads percentage when mIsBoostMorale is set, have momentum raised by 5% (tier 1), 3% (tier
    /// 2) or 0% of its current fight power, and the current power is subtracted from the base power
    /// of those stats.
    /// </summary>
    private int GetChangeFightPower(int cricketIndex, int resultIndex)
    {
        long uid = UserModel.Instance.mOnWarCrickets[cricketIndex].UID;
        CricketProperty property = UserModel.Instance.mCrickets[uid].GetRealData();
        int hp = property.maxHp;
        int momentum = property.curMomentum;
        int power = property.curAttack;
        if (UserModel.Instance.mIsBoostMorale)
        {
            int value = StaticDataInterface.Configs.GetIntDataById("AdsAddFightPowerValue");
            // Integer math truncates; for example, with a value of 10, hp 250 becomes 250 * 110 /
            // 100 = 275.
            hp = hp * (100 + value) / 100;
            momentum = momentum * (100 + value) / 100;
            power = power * (100 + value) / 100;
        }
        int curPower = GameFunction.GetMyCricketFightPower(uid, true);
        float value2;
        if (resultIndex == 1)
        {
            value2 = 5;
        }
        else if (resultIndex == 2)
        {
            value2 = 3;
        }
        else
        {
            value2 = 0;
        }
        // For example, a current power of 1000 with tier 1 adds 1000 * 5 / 100 = 50 momentum.
        momentum = momentum + (int)(curPower * value2 / 100f);
        int currentPower = GameFunction.GetMyCricketFightPower(uid, true);
        return GameFunction.GetCricketBaseFightPower(hp, momentum, power) - currentPower;
    }

    /// <summary>
    /// Spawns one popup per cricket image, placed 20 units below it, showing that cricket's power
    /// change and a face sprite picked by resultIndex - 1, so mCricketFaceSprites needs at least
    /// three entries.
    /// </summary>
    void ShowPowerAdd(int resultIndex)
    {
        for (int i = 0; i < mCricketImages.Length; i++)
        {
            GameObject add = Instantiate(mShowPowerAdd);
            add.transform.SetParent(mCricketImages[i].transform.parent);
            add.transform.localPosition = mCricketImages[i].transform.localPosition + new Vector3(0, -20, 0);
            Text text = add.transform.Find("AddCount").GetComponent<Text>();
            text.text = GetChangeFightPower(i, resultIndex).ToString();
            Image face = add.transform.Find("Face").GetComponent<Image>();
            face.overrideSprite = mCricketFaceSprites[resultIndex - 1];
            face.transform.position = mCricketImages[i].transform.TransformPoint(new Vector3(-10, 84));
        }
    }
    //结束
    private IEnumerator EndQte()
    {
        DataAnalyticsManager.Instance.QTE(1);
        // Hides the tap feedback animation before grading.
        mQteAnimator.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // Grading waits until any guide step triggered by the final point has closed.
        yield return new WaitUntil(() => { return mIsHasGuide == false; });
        int percent = (int)((mScore * 100f) / mMaxScore);
        int resultIndex;
        if (percent >= 100)
        {
            resultIndex = 1;
        }
        else if (percent >= 60)
        {
            resultIndex = 2;
        }
        else
        {
            resultIndex = 3;
        }
        ShowPowerAdd(resultIndex);
        mEndEvent?.Invoke(resultIndex);
        // Invoked by name after 1 second, so HideQte must keep its name.
        Invoke("HideQte", 1);
        if (mSeq != null)
        {
            mSeq.Kill();
        }
        mSeq = null;
    }

    public void HideQte()
    {
        GetComponent<Animator>().Play("QteHide");
    }

    /// <summary>
    /// Spawns one tap point in a random empty slot. If guide group 8 is unfinished, the first Click
    /// point and every Batter point also trigger a guide command and pause the minigame. Batter
    /// points are limited to the first six slots. If no slot is free, nothing is spawned.
    /// </summary>
    private void AddTapPoint(QteClickType clikcType)
    {
        bool isGuide = false;
        //新手引导
        if (!UserModel.Instance.mFinishedGuideGroupList.Contains(8) && clikcType == QteClickType.Click && !mIsTriggerClick)
        {
            GuideManager.Instance.TriggerCommand(GuideCommand.Click);
            mIsHasGuide = true;
            mIsTriggerClick = true;
            isGuide = true;
        }
        if (!UserModel.Instance.mFinishedGuideGroupList.Contains(8) && clikcType == QteClickType.Batter)
        {
            GuideManager.Instance.TriggerCommand(GuideCommand.Batter);
            mIsHasGuide = true;
            isGuide = true;
        }
        List<Transform> emptyPoints = new List<Transform>();
    
        for (int i = 0; i < mPoints.Count; i++)
        {
            if (mPoints[i].childCount <= 0)
            {
                if (clikcType == QteClickType.Click)
                {
                    emptyPoints.Add(mPoints[i]);
                }
                else
                {
                    if (i < 6)
                    {
                        emptyPoints.Add(mPoints[i]);
                    }
                }
            }
        }
        if (emptyPoints.Count <= 0)
        {
            return;
        }
        int index = UnityHelper.RandomRange(0, emptyPoints.Count);
        if(isGuide)
        {
            // Guided points always take the last free slot, so the guide highlights a predictable
            // position.
            index = emptyPoints.Count - 1;
        }
        GameObject point = Instantiate(mTapPoint);
        point.transform.SetParent(emptyPoints[index]);
        point.transform.localScale = Vector3.one;
        point.transform.localPosition = new Vector3(0, 0, 0);
        QteTapCtrl ctrl = point.GetComponent<QteTapCtrl>();
        // isGuide is passed as the point's loop flag, which freezes its countdown until the guide
        // calls SetLoop.
        ctrl.InitItem(clikcType, PointClickEvent, isGuide);
        ctrl.mClickedAction = PointClicked;
    }

    /// <summary>
    /// Drives only the feedback animation at a random one of the three crickets. Single taps
    /// alternate between SingleL (odd count) and SingleR (even count). The first Batter tap after
    /// any single taps restarts Loop at speed 1, and later Batter taps speed it up by 0.1 while it
    /// is below 3.
    /// </summary>
    private void PointClicked(QteClickType clikcType)
    {
        if (!mIsPlaying)
        {
            return;
        }
        mQteAnimator.gameObject.SetActive(true);
        mQteAnimator.gameObject.transform.position = mCricketImages[UnityHelper.RandomRange(0, 3)].transform.position;
        if (clikcType == QteClickType.Click)
        {
           mSingleTapCount++;
            if(mSingleTapCount % 2 == 0)
            {
                mQteAnimator.Play("SingleR", 0, 0);
            }
            else
            {
                mQteAnimator.Play("SingleL", 0, 0);
            }
        }
        else
        {
            if (mSingleTapCount != 0)
            {
                mSingleTapCount = 0;
                mQteAnimator.Play("Loop");
                mQteAnimator.speed = 1;
            }
            else
            {
                if (mQteAnimator.speed < 3)
                    mQteAnimator.speed += 0.1f;
            }
        }
    }
}
