/*
 * Sequences the battle screen's intro and round-start animations by attaching CustomAnimCompoent
 * instances to objects. The float each step returns is fed in as the next step's delay, which
 * chains them. InitUIAnim sets the hidden start state and PlayUIAinm reveals the header and
 * rosters. PlayRoundAnim slides a round banner in and out, calls BattleScene.PreBattle, plays the
 * start icon and baffle, and finally calls BattleScene.StartBattle. InitQteUI zooms mBattleRoot
 * and EndQteAnim restores it, returning how long the caller should wait.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class BattleDialogAnim : MonoBehaviour
{
    public Sprite[] mReadyRoundSprite;
    public GameObject mBattleRoot;

    public GameObject mHeadBg;
    public GameObject mMyCricketRoot;
    public GameObject mEnemyCricketRoot;

    public Image mReadyRound;
    public SpriteRenderer mBaffle;
    public SpriteRenderer mStartIcon;

    /// <summary>
    /// These are the same values the round-end delegates restore, so every round animation starts
    /// from identical sprite color, rotation and scale.
    /// </summary>
    public void InitUIAnim()
    {
        mHeadBg.gameObject.SetActive(false);
        mMyCricketRoot.SetActive(false);
        mEnemyCricketRoot.SetActive(false);
        mReadyRound.gameObject.SetActive(false);
        mBaffle.color = new Color(1, 1, 1, 1);
        mBaffle.transform.localEulerAngles = Vector3.zero;
        mStartIcon.color = new Color(1, 1, 1, 1);
        mStartIcon.transform.localScale = Vector3.zero;
    }

    public void InitQteUI()
    {
        mBaffle.gameObject.SetActive(false);
        mStartIcon.gameObject.SetActive(false);

        // EndQteAnim treats a scale of exactly one as "not zoomed", so this non-unit scale is what
        // marks the QTE view as active.
        mBattleRoot.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
        mBattleRoot.transform.localPosition = new Vector3(0, 3, 0);
    }

    public float PlayUIAinm(float dt)
    {
        var fixedTime = dt;

        mHeadBg.gameObject.SetActive(true);
        CustomAnimCompoent ctrl = mHeadBg.AddComponent<CustomAnimCompoent>();
        Vector3 startPosition = ctrl.transform.localPosition + new Vector3(0, 170, 0);
        Vector3 endPosition = ctrl.transform.localPosition;
        // The header slides down from 170 units above into its current position over 0.5s.
        fixedTime = ctrl.MoveLocalPosition(startPosition, endPosition, 0.5f, fixedTime, Ease.Linear);

        mMyCricketRoot.SetActive(true);
        CustomAnimCompoent myCricketCtrl = mMyCricketRoot.AddComponent<CustomAnimCompoent>();
        // Both rosters fade in over 0.5s, starting 0.5 earlier than the time returned by the
        // header move. The enemy fade's return value becomes the method's result.
        myCricketCtrl.FadeInAll(0.5f, fixedTime - 0.5f);

        mEnemyCricketRoot.SetActive(true);
        CustomAnimCompoent enemyCricketCtrl = mEnemyCricketRoot.AddComponent<CustomAnimCompoent>();
        fixedTime = enemyCricketCtrl.FadeInAll(0.5f, fixedTime - 0.5f);

        return fixedTime;
    }

    public void PlayRoundAnim(float dt, int roundIndex)
    {
        // roundIndex picks the banner sprite and must be below the sprite array's length.
        mReadyRound.sprite = mReadyRoundSprite[roundIndex];

        var fixedTime = dt;
        mReadyRound.gameObject.SetActive(true);
        CustomAnimCompoent atrl = mReadyRound.gameObject.AddComponent<CustomAnimCompoent>();

        // The banner enters from 1050 units to the right over one second with OutExpo.
        Vector3 startPosition = atrl.transform.localPosition + new Vector3(1050, 0, 0);
        Vector3 endPosition = atrl.transform.localPosition;
        fixedTime = atrl.MoveLocalPosition(startPosition, endPosition, 1, fixedTime, Ease.OutExpo);

        // When the entrance returns, PreBattle prepares this round and the baffle appears. The
        // banner then exits 1050 units left, resets to the local origin and is hidden.
        atrl.DelayEvent(fixedTime, delegate
        {
            BattleScene.Instance.PreBattle(roundIndex);

            //战斗cricket入场
            mBaffle.gameObject.SetActive(true);
            Vector3 outStartPosition = atrl.transform.localPosition;
            Vector3 outEndPosition = atrl.transform.localPosition - new Vector3(1050, 0, 0);
            atrl.MoveLocalPosition(outStartPosition, outEndPosition, 1, 0, Ease.InExpo, delegate
            {
                atrl.transform.localPosition = Vector3.zero;
                atrl.gameObject.SetActive(false);
            });
        });

        //战斗动画
        fixedTime += 1;
        CustomAnimCompoent startIconTrl = mStartIcon.gameObject.AddComponent<CustomAnimCompoent>();
        startIconTrl.DelayEvent(fixedTime, delegate
        {
            mStartIcon.gameObject.SetActive(true);
        });
        // The icon grows to twice its size over 0.7s while its fade starts 0.3s in. It is reset to
        // zero scale, opaque and hidden 0.7s after the fade's returned time.
        startIconTrl.ScaleUp(Vector3.one * 2, 0.7f, fixedTime);
        fixedTime = startIconTrl.FadeOut(0.5f, fixedTime + 0.3f, Ease.OutExpo);
        startIconTrl.DelayEvent(fixedTime + 0.7f, delegate
        {
            mStartIcon.transform.localScale = Vector3.zero;
            mStartIcon.color = new Color(1, 1, 1, 1);
            mStartIcon.gameObject.SetActive(false);
        });

        // The baffle rotates −40° and fades over 0.8s after the start icon's fade, then resets.
        // StartBattle is only called here, so it always follows PreBattle for the same round.
        CustomAnimCompoent baffleCtrl = mBaffle.gameObject.AddComponent<CustomAnimCompoent>();
        baffleCtrl.Rotate(new Vector3(0, 0, -40), 0.8f, fixedTime);
        fixedTime = baffleCtrl.FadeOut(0.8f, fixedTime, Ease.OutExpo);
        baffleCtrl.DelayEvent(fixedTime, delegate
        {
            mBaffle.gameObject.SetActive(false);
            mBaffle.color = new Color(1, 1, 1, 1);
            mBaffle.transform.localEulerAngles = Vector3.zero;

            BattleScene.Instance.StartBattle();
        });
    }

    public float PlayQteAnim()
    {
        return 0;
    }

    public float EndQteAnim(int resultIndex)
    {
        // Returns 0 immediately when mBattleRoot is already at unit scale.
        if (mBattleRoot.transform.localScale == Vector3.one)
        {
            return 0;
        }

        // A result of zero or less restores scale and position over 0.5s right away and returns
        // 0.5. Otherwise the restore is deferred by 0.8s plus an inner 0.5s delay, and the method
        // returns 1.8.
        if (resultIndex <= 0)
        {

            CustomAnimCompoent atrl = mBattleRoot.AddComponent<CustomAnimCompoent>();
            atrl.DelayEvent(0, delegate
            {
                atrl.ScaleDown(Vector3.one, 0.5f, 0);

                Vector3 startPosition = mBattleRoot.transform.localPosition;
                Vector3 endPosition = Vector3.zero;
                atrl.MoveLocalPosition(startPosition, endPosition, 0.5f, 0);
            });

            return 0.5f;
        }
        else
        {
            var playTime = 0.8f;

            CustomAnimCompoent atrl = mBattleRoot.AddComponent<CustomAnimCompoent>();
            atrl.DelayEvent(playTime, delegate
            {
                atrl.ScaleDown(Vector3.one, 0.5f, 0.5f);

                Vector3 startPosition = mBattleRoot.transform.localPosition;
                Vector3 endPosition = Vector3.zero;
                atrl.MoveLocalPosition(startPosition, endPosition, 0.5f, 0.5f);
            });
            return playTime + 1f;
        }


    }

}
