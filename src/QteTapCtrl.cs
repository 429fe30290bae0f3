/*
 * Runs one tap target in the minigame. InitItem sets the tap type, plays an intro animation and
 * then starts a countdown. A Click point lasts 1 second, takes one tap and reports Three, or None
 * on timeout. A Batter point is scaled up by 1.5, shows a 3-second countdown that runs 1.7 times
 * faster, and reports One on each tap until it expires. Score reports go to mCallBack, while every
 * tap also notifies mClickedAction first.
 */
using SydaVan.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class QteTapCtrl : MonoBehaviour
{
    public QteClickType mClickType;
    public Image mBg;
    public Image mIcon;
    public Sprite[] mIconSprites;
    public Image mCircle;
    public Sprite[] mCircleSprites;
    public Image mDownTimeBg;
    public Text mDownTime;
    public Action<QteClickType> mClickedAction;

    private float mCurDownTimeValue;
    private float mDownTimeValue;
    private int mCurClickNumber;
    private int mTargClickNumber;
    private bool mIsDownTimeing;
    private Action<QteClickType, QteClickScoreIndex> mCallBack;
    private bool mIsLoop;
    /// <summary>
    /// Tweens created by this point are tracked here so OnDestroy can kill them, including the
    /// endless icon pulse.
    /// </summary>
    private List<Tween> mSeqList = new List<Tween>();

    void Start()
    {

    }
    void OnDestroy()
    {
        foreach (Tween seq in mSeqList)
        {
            seq.Kill();
        }
        mSeqList.Clear();
    }

    void Update()
    {
        // A guided point keeps its countdown frozen until SetLoop clears this flag.
        if(mIsLoop)
        {
            return;
        }
        if (!mIsDownTimeing)
        {
            return;
        }
        // For Batter points, the 3 displayed seconds pass in about 3 / 1.7 ≈ 1.76 real seconds;
        // the label shows the rounded-up remaining value.
        mCurDownTimeValue -= Time.deltaTime * (mClickType == QteClickType.Batter ? 1.7f : 1);
        int time = Mathf.CeilToInt(mCurDownTimeValue);
        mDownTime.text = time.ToString();
        if (mCurDownTimeValue < 0)
        {
            // For Click points, EndClick reports the timeout; Batter points have already reported
            // each tap and report nothing here.
            EndClick();
            Destroy(gameObject);
        }
    }

    public void InitItem(QteClickType clickType, Action<QteClickType, QteClickScoreIndex> callBack, bool isLoop)
    {
        mClickType = clickType;
        mCallBack = callBack;
        mIsLoop = isLoop;
        mDownTimeValue = clickType == QteClickType.Click ? 1 : 3;
        mCurDownTimeValue = mDownTimeValue;
        mDownTime.text = ((int)mCurDownTimeValue).ToString();
        mCurClickNumber = 0;
        mTargClickNumber = clickType == QteClickType.Click ? 1 : 12;
        mIcon.sprite = clickType == QteClickType.Click ? mIconSprites[0] : mIconSprites[1];
        mCircle.sprite = clickType == QteClickType.Click ? mCircleSprites[0] : mCircleSprites[1];
        mIsDownTimeing = false;
        if (clickType == QteClickType.Batter)
        {
            transform.localScale = Vector3.one * 1.5f;
        }
        mCircle.gameObject.SetActive(false);
        PlayAnim();
    }

    /// <summary>
    /// Each animation helper's returned time is passed as the next one's delay argument and then
    /// used to schedule the icon pulse and the countdown start. Both are invoked by method name, so
    /// those names must stay as they are.
    /// </summary>
    private void PlayAnim()
    {
        float time = 0;
        time = mBg.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(0.2f, 0, Ease.Linear);
        time = mIcon.gameObject.AddComponent<CustomAnimCompoent>().ScaleUp(Vector3.one, 0.2f, time, Ease.Linear);
        Invoke("PlayIconAnim", time);
        mDownTimeBg.gameObject.SetActive(mClickType == QteClickType.Batter);
        if(mClickType == QteClickType.Batter)
        {
            time = mDownTimeBg.gameObject.AddComponent<CustomAnimCompoent>().ScaleUp(Vector3.one, 0.2f, time, Ease.Linear);
        }
        Invoke("StartDowmTime", time);
    }

    private void PlayIconAnim()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(mIcon.DOFade(0.7f, 0.3f));
        seq.Append(mIcon.DOFade(1, 0.3f));
        // -1 loops forever, which is why the sequence is stored for OnDestroy to kill.
        seq.SetLoops(-1);
        mSeqList.Add(seq);
    }

    private void StartDowmTime()
    {
        mIsDownTimeing = true;
    }

    private void EndClick()
    {
        if (mClickType == QteClickType.Click)
        {
            if (mCurClickNumber <= 0)
            {
                mCallBack?.Invoke(QteClickType.None, QteClickScoreIndex.None);
            }
            else
            {
                mCallBack?.Invoke(mClickType, QteClickScoreIndex.Three);
            }
            Destroy(gameObject);
        }
    }

    public void SetLoop()
    {
        mIsLoop = false;
    }

    /// <summary>
    /// Taps are ignored before the intro finishes and after time runs out. The manager's feedback
    /// action runs before any score is reported.
    /// </summary>
    public void ButtonClick()
    {
        if (!mIsDownTimeing)
        {
            return;
        }
        if (mCurDownTimeValue <= 0)
        {
            return;
        }
        AudioManager.Instance.PlaySound("Sound/grass", true);
        mClickedAction?.Invoke(mClickType);
        mCurClickNumber++;
        if (mClickType == QteClickType.Click)
        {
            // Stopping the countdown keeps Update from timing the point out while the circle burst
            // plays; EndClick then reports Three and destroys the point.
            mIsDownTimeing = false;
            mBg.color = new Color(0, 0, 0, 0);
            mIcon.gameObject.SetActive(false);
            AudioManager.Instance.PlaySound("Sound/QteBatter", true);
            PlayCircleAnim(() =>
            {
                EndClick();
            });
        }
        else
        {
            AudioManager.Instance.PlaySound("Sound/QteBatter", true);
            // Each Batter tap scores immediately, and the point stays alive for more taps until
            // its countdown ends.
            mCallBack?.Invoke(mClickType, QteClickScoreIndex.One);
            PlayCircleAnim();
        }
    }

    /// <summary>
    /// Clones the hidden circle and scales the clone from 0 to 1.5 over 0.3 s, with a fade from 0.2
    /// s. On completion it runs the callback and removes the sequence from the tracking list.
    /// </summary>
    private void PlayCircleAnim(Action callBack = null)
    {
        GameObject obj = Instantiate(mCircle.gameObject);
        obj.transform.SetParent(mCircle.transform.parent);
        obj.SetActive(true);
        obj.transform.localPosition = Vector3.zero;
        Image img = obj.GetComponent<Image>();
        obj.transform.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(obj.transform.DOScale(Vector3.one * 1.5f, 0.3f).SetEase(Ease.Linear));
        seq.Insert(0.2f, img.DOFade(0, 0.1f).SetEase(Ease.InQuint));
        mSeqList.Add(seq);
        seq.onComplete = () =>
        {
            callBack?.Invoke();
            mSeqList.Remove(seq);
        };
    }
}
