/*
 * One catchable call. The dialog spawns it and calls InitVoce or InitGuideVoice, which set its
 * type index and lifetime and start a scheduled ring that plays the type's sound and spawns an
 * expanding, fading ring sprite. Every frame it follows the dialog's mIsCanCatch: while the flag
 * is false it pauses its sound and tweens, and while it is true it counts its lifetime down. On
 * expiry it notifies the dialog, fades out and destroys itself 2 s later. It also follows
 * UserModel's super-cage flag, re-rolling into a super call on upgrade and expiring at once on
 * downgrade.
 */
using DG.Tweening;
using SydaVan.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VoiceCtrl : CustomBehaviour
{
    public AudioSource mAudioSource;
    public SpriteRenderer mVoice;

    private CatchDialog mCatchDialog;
    /// <summary>
    /// The type index selects the sound, ring look and volume, and it is what CatchDialog sends to
    /// the server when this call is caught.
    /// </summary>
    public int mVoiceIndex = 0;
    /// <summary>
    /// Records that the pause was applied, so pausing and resuming each happen once per change of
    /// the dialog's flag.
    /// </summary>
    private bool mIsPause = false;
    private bool mIsSuperCage = false;//是否始特殊笼(默认为初始状态,不是特殊笼)

    /// <summary>
    /// Remaining lifetime in seconds, counted down only while the dialog can catch.
    /// </summary>
    private float mDestroyTime = 10f;

    /// <summary>
    /// Live ring tweens. Each one removes itself when it completes, and ClearSeq empties the list.
    /// </summary>
    private List<Tween> mSeqList = new List<Tween>();

    public bool mIsHasGuide = false;// 是否有引导在运行
    /// <summary>
    /// Supplied by the dialog to drop this call from its hit-test list. It can run both at expiry
    /// and in OnDestroy; the second List.Remove finds nothing.
    /// </summary>
    private Action mDestroyCallback;

    public GameObject mSelectObj;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    protected override void Update()
    {
        // While paused, the base update is skipped, so anything it drives waits as well.
        if (!mIsPause)
        {
            base.Update();
        }
        // Waits until the call is initialized and its first ring exists, and stops once the
        // lifetime has run out so the expiry branch runs only once.
        if (mCatchDialog == null || mAudioSource == null || mSeqList.Count == 0 || mDestroyTime <= 0f)
        {
            return;
        }
        // Guide calls never count down or pause here; they last until something else destroys
        // them.
        if (mIsHasGuide)
        {
            return;
        }
        RefreshCatchTime();
    }

    // 刷新抓虫时机
    private void RefreshCatchTime()
    {
        if (mCatchDialog.mIsCanCatch)
        {
            mDestroyTime -= Time.deltaTime;
            if (mDestroyTime <= 0)
            {
                RemoveAllScheduler();
                // A call that runs out on the frame catching resumes is still marked paused; the
                // removal below needs the base Update.
                mIsPause = false;
                mDestroyCallback?.Invoke();
                GetComponent<Animator>().Play("ShadowFadeOut");
                StartSchedulerOnce(() =>
                {
                    mAudioSource.Stop();
                    ClearSeq();
                    Destroy(gameObject);
                }, 2f);
            }
            else
            {
                // When the super cage ends, a super call is set to expire within a frame or two
                // instead of living on with super settings.
                if (mIsSuperCage && !UserModel.Instance.mIsSuperCage)
                {
                    mDestroyTime = 0.05f;
                    mIsSuperCage = false;
                }
                // When the super cage begins, a normal call is re-rolled as a super call.
                if (!mIsSuperCage && UserModel.Instance.mIsSuperCage)
                {
                    UpdateToSuperCatch();
                }

                // 是否暂停(第一次移动进来)
                if (mIsPause)
                {
                    mIsPause = false;
                    mAudioSource.Play();
                    SeqPlay();
                }
            }
        }
        else
        {
            // The pause is applied once per stop, so Pause is not called every frame.
            if (!mIsPause)
            {
                mIsPause = true;
                mAudioSource.Pause();
                SeqPause();
            }
        }
    }

    private void OnDestroy()
    {
        // Also runs after a direct Destroy from a successful catch, so the dialog's list and the
        // tweens are cleaned up either way.
        mDestroyCallback?.Invoke();
        ClearSeq();
    }

    // 清除声纹
    private void ClearSeq()
    {
        foreach (var item in mSeqList)
        {
            item.Kill(false);
        }
        mSeqList.Clear();
    }

    // 声纹动画播放
    private void SeqPlay()
    {
        foreach (var item in mSeqList)
        {
            item.Play();
        }
    }

    // 声纹动画暂停
    private void SeqPause()
    {
        foreach (var item in mSeqList)
        {
            item.Pause();
        }
    }

    // 初始化引导用虫子
    public void InitGuideVoice(CatchDialog catchDialog, int voiceIndex, float destroyTime, Action destroyCallback)
    {
        // Guide calls keep the given type index instead of rolling one, show the selection marker,
        // and copy the current cage state without re-rolling.
        mIsHasGuide = true;
        mDestroyTime = destroyTime;
        mCatchDialog = catchDialog;
        mDestroyCallback = destroyCallback;
        mVoiceIndex = voiceIndex;
        mSelectObj.SetActive(true);
        mIsSuperCage = UserModel.Instance.mIsSuperCage;

        PlayVoiceAnim();
    }

    // 初始化虫子
    public void InitVoce(CatchDialog catchDialog, float destroyTime, Action destroyCallback)
    {
        mDestroyTime = destroyTime;
        mCatchDialog = catchDialog;
        mDestroyCallback = destroyCallback;
        if (UserModel.Instance.mIsSuperCage)
        {
            mIsSuperCage = true;
            InitSuperVoice();
        }
        else
        {
            InitNormalVoice();
        }

        PlayVoiceAnim();
    }

    // 初始化普通虫子
    private void InitNormalVoice()
    {
        // Weighted roll over the scene's entries by VoiceWeight. For example, weights 5, 3 and 2
        // give a total of 10; a roll of 6.5 fails 6.5 <= 5, then passes 6.5 <= 8, which picks the
        // second entry's VoiceIndex. If no entry matches, the index stays 0.
        List<Static_Catch_t> allCatch = StaticDataInterface.CatchCricket.GetCatchScene(UserModel.Instance.mCatachSceneID);
        float totalRate = 0f;
        for (int i = 0; i < allCatch.Count; i++)
        {
            totalRate += allCatch[i].VoiceWeight;
        }

        mVoiceIndex = 0;
        float sumRate = 0f;
        float rate = UnityHelper.RandomRange(0f, totalRate);
        for (int i = 0; i < allCatch.Count; i++)
        {
            if (rate <= sumRate + allCatch[i].VoiceWeight)
            {
                mVoiceIndex = allCatch[i].VoiceIndex;
                break;
            }
            sumRate += allCatch[i].VoiceWeight;
        }
    }

    // 初始化特殊虫子
    private void InitSuperVoice()
    {
        // The same weighted roll as InitNormalVoice, but using SuperVoiceWeight.
        List<Static_Catch_t> allCatch = StaticDataInterface.CatchCricket.GetCatchScene(UserModel.Instance.mCatachSceneID);
        float totalRate = 0f;
        for (int i = 0; i < allCatch.Count; i++)
        {
            totalRate += allCatch[i].SuperVoiceWeight;
        }

        mVoiceIndex = 0;
        float sumRate = 0f;
        float rate = UnityHelper.RandomRange(0f, totalRate);
        for (int i = 0; i < allCatch.Count; i++)
        {
            if (rate <= sumRate + allCatch[i].SuperVoiceWeight)
            {
                mVoiceIndex = allCatch[i].VoiceIndex;
                break;
            }
            sumRate += allCatch[i].SuperVoiceWeight;
        }
    }

    // 刷新到超级虫子
    public void UpdateToSuperCatch()
    {
        // A call with 0.1 s or less left is not upgraded, so one that is about to expire gets no
        // fresh super lifetime.
        if (mDestroyTime <= 0.1f)
        {
            return;
        }
        RemoveAllScheduler();

        mIsSuperCage = true;
        InitSuperVoice();

        PlayVoiceAnim();
    }

    // 播放声纹动画
    private void PlayVoiceAnim()
    {
        // Each start adds a random offset between -1 and 1 s, and super calls get 3 s more. For
        // example, a 4 s base ends up at about 3–5 s, or 6–8 s in a super cage. An upgrade runs
        // this again, adding to the time that is left.
        mDestroyTime += UnityHelper.RandomRange(-1f, 1f);
        if (mIsSuperCage)
        {
            mDestroyTime += 3f;
        }
        float playSpeed = GetPlaySpeed(mVoiceIndex);
        // Rings start every 0.68 / speed seconds and each lasts 1.2 / speed, so they overlap. At
        // speed 1.2, a ring starts about every 0.57 s and lasts 1 s.
        float ringInterval = 0.68f / playSpeed;
        RemoveAllScheduler();
        StartScheduler(RunOnceRing, ringInterval, -1);
    }

    private void RunOnceRing()
    {
        Vector3 scale_1 = new Vector3(1f, 1f, 1f);

        // Each ring is a clone of the template sprite under the same parent. It starts at 40% of
        // its final scale and grows to full scale while fading out.
        GameObject ringClone = Instantiate(mVoice.gameObject);
        ringClone.transform.SetParent(mVoice.transform.parent);
        ringClone.SetActive(true);
        ringClone.transform.localPosition = Vector3.zero;
        SpriteRenderer spriteR = ringClone.GetComponent<SpriteRenderer>();
        spriteR.color = GetPlayColor(mVoiceIndex);
        float playSpeed = GetPlaySpeed(mVoiceIndex);
        float playScale = GetPlayScale(mVoiceIndex);
        ringClone.transform.localScale = scale_1 * playScale * 0.4f;

        float time = 1.2f / playSpeed;

        // 播放声音
        if (!AudioManager.Instance.mSoundEnable)
        {
            mAudioSource.volume = 0f;
        }
        else
        {
            string audioPath = $"Sound/CricketCall{mVoiceIndex}";
            AudioClip clip = ResourceManager.Instance.LoadResource<AudioClip>(audioPath);
            mAudioSource.clip = clip;
            mAudioSource.volume = GetPlayVolume(mVoiceIndex);
            mAudioSource.Play();
        }

        Sequence seq = DOTween.Sequence();
        seq.Append(ringClone.transform.DOScale(scale_1 * playScale, time).SetEase(Ease.Linear));
        seq.Join(spriteR.DOFade(0f, time).SetEase(Ease.OutQuart));
        mSeqList.Add(seq);
        // On completion the ring leaves the list and its clone is destroyed.
        seq.onComplete = () =>
        {
            if (mSeqList.Contains(seq))
            {
                mSeqList.Remove(seq);
            }
            Destroy(ringClone);
        };
    }

    // 获取虫子声纹速度
    private float GetPlaySpeed(int voiceIndex)
    {
        // In a super cage all four getters ignore the type and return one fixed set of values.
        // Unknown indices get speed 1, scale 1, volume 1 and white.
        if (mIsSuperCage)
        {
            return 1f;
        }
        // 蟋蟀
        if (voiceIndex == 3)
        {
            return 1.2f;
        }
        // 蝉
        if (voiceIndex == 2)
        {
            return 1f;
        }
        // 蝗虫
        if (voiceIndex == 1)
        {
            return 0.8f;
        }

        return 1f;

    }

    // 获取虫子声纹缩放
    private float GetPlayScale(int voiceIndex)
    {
        if (mIsSuperCage)
        {
            return 1.4f;
        }
        // 蟋蟀
        if (voiceIndex == 3)
        {
            return 0.6f;
        }
        // 蝉
        if (voiceIndex == 2)
        {
            return 1f;
        }
        // 蝗虫
        if (voiceIndex == 1)
        {
            return 1.4f;
        }

        return 1f;
    }

    // 获取虫子声纹音量
    private float GetPlayVolume(int voiceIndex)
    {
        if (mIsSuperCage)
        {
            return 1f;
        }
        // 蟋蟀
        if (voiceIndex == 3)
        {
            return 0.2f;
        }
        // 蝉
        if (voiceIndex == 2)
        {
            return 0.6f;
        }
        // 蝗虫
        if (voiceIndex == 1)
        {
            return 1f;
        }

        return 1f;

    }

    // 获取捕捉虫子颜色
    private Color GetPlayColor(int voiceIndex)
    {
        if (mIsSuperCage)
        {
            return new Color(1f, 0.28f, 0.28f);
        }
        // 蟋蟀
        if (voiceIndex == 3)
        {
            return new Color(113f / 255f, 247f / 255f, 72f / 255f);
        }
        // 蝉
        if (voiceIndex == 2)
        {
            return new Color(0.16f, 0.6f, 1f);
        }
        // 蝗虫
        if (voiceIndex == 1)
        {
            return new Color(0.92f, 0.38f, 1f);
        }

        return Color.white;
    }

    // 点击回调
    public void ButtonClick()
    {
        if (mCatchDialog == null)
        {
            return;
        }
        if (!mCatchDialog.mIsCanCatch)
        {
            return;
        }

        if (mSeqList.Count == 0)
        {
            return;
        }
    }
}
