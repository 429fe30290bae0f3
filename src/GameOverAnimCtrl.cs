/*
 * Plays the battle-result screen as one timeline: each step adds a CustomAnimCompoent to a UI
 * element and schedules a fade, scale or move at a start time. The float a call returns becomes
 * the next start time, while steps whose return is dropped run alongside the next one. The battle
 * result picks the win or lose art and the reward or lose panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameOverAnimCtrl : MonoBehaviour
{
    public Image mBg;
    public Image[] mFightResultBg;
    public Image[] mFightResultIcon;

    public Image mWinCloud1;
    public Image mWinCloud2;
    public Image mCricketsBg;

    public GameObject[] mItems;

    public GameObject mRewardObj;

    public GameObject mGold3Button;
    public GameObject mGold1Button;

    public GameObject mLoseRoot;
    
    /// <summary>
    /// Cleared when PlayAnim starts and set only by the delayed callback at the timeline's end, so
    /// it can be polled to know the screen is done.
    /// </summary>
    public bool mAnimIsPlayEnd = false;
    void Start()
    {
       
    }

    public float PlayAnim()
    {
        mAnimIsPlayEnd = false;
        FightCricketResult mBattleResult = GameFunction.GetBattleResult();
        bool IsWin = mBattleResult == FightCricketResult.Win;

        float startTime = 0.0f;
        var tweenAnim = mBg.gameObject.AddComponent<CustomAnimCompoent>();
        startTime = tweenAnim.FadeIn(0.3f, startTime);
        // Index 0 holds the win art, and any result other than Win uses index 1.
        Image resultBg = mFightResultBg[IsWin ? 0 : 1];
        Image resultIcon = mFightResultIcon[IsWin ? 0 : 1];
        var d = 0.5f;
        CustomAnimCompoent resultTweenAnim = resultBg.gameObject.AddComponent<CustomAnimCompoent>();
        // The return is ignored so the fade and the scale-up share one start, and only the scale's
        // end time advances the timeline.
        resultTweenAnim.FadeIn(d, startTime);
        startTime = resultTweenAnim.ScaleUp(Vector3.one, d, startTime);

        Vector3 endLeftSitePos = mWinCloud1.transform.localPosition + new Vector3(-100, 0, 0);
        CustomAnimCompoent leftIntervalTweenAnim =mWinCloud1.gameObject.AddComponent<CustomAnimCompoent>();
        leftIntervalTweenAnim.FadeIn(d, startTime);
        // Same argument order as the item slide below, so the cloud starts 100 units left of its
        // placed spot; the left cloud's end is not kept, so both clouds move together.
        leftIntervalTweenAnim.MoveLocalPosition(endLeftSitePos, Vector3.zero, d, startTime);

        Vector3 endRightSitePos = mWinCloud2.transform.localPosition + new Vector3(100, 0, 0);
        CustomAnimCompoent rightIntervalTweenAnim = mWinCloud2.gameObject.AddComponent<CustomAnimCompoent>();
        rightIntervalTweenAnim.FadeIn(d, startTime);
        startTime  = rightIntervalTweenAnim.MoveLocalPosition(endRightSitePos, Vector3.zero, d, startTime);

        startTime = resultIcon.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(d, startTime);
        
        mCricketsBg.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(d, startTime);

        float intervalTime = 0.2f;
        for (int i = 0; i < mItems.Length; i++)
        {
            // The gap grows with the index: from a start t, three items begin at t, t+0.2 and
            // t+0.6.
            startTime += intervalTime * i;
            GameObject item = mItems[i];
            Vector3 endPosition = item.transform.localPosition;
            Vector3 startPosition = endPosition + new Vector3(800, 0, 0);
            CustomAnimCompoent tweenAnimCompoent = item.AddComponent<CustomAnimCompoent>();
            tweenAnimCompoent.MoveLocalPosition(startPosition, endPosition, 0.3f, startTime);
            tweenAnimCompoent.FadeInAll(0.3f, startTime);
        }

        if (IsWin)
        {
            startTime = mRewardObj.AddComponent<CustomAnimCompoent>().FadeInAll(d, startTime);
            CustomAnimCompoent goldTween = mGold3Button.gameObject.AddComponent<CustomAnimCompoent>();
            goldTween.FadeInAll(0.3f, startTime);
            startTime = mGold1Button.gameObject.AddComponent<CustomAnimCompoent>().FadeInAll(0.3f, startTime);
            goldTween.DelayEvent(startTime, () =>
            {
                mAnimIsPlayEnd = true;
            });
        }
        else
        {
            CustomAnimCompoent loseTween = mLoseRoot.gameObject.AddComponent<CustomAnimCompoent>();
            startTime = loseTween.FadeInAll(d, startTime);
            loseTween.DelayEvent(startTime, () =>
            {
                mAnimIsPlayEnd = true;
            });
        }
        // The caller gets the time at which the last scheduled step ends.
        return startTime;
    }

    private void OnDestroy()
    {
    }
}
