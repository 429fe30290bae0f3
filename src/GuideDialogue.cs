/*
 * Shows a guide speech bubble with Init, at a given local position over a mask that is
 * half-transparent black or invisible, and hides it with Close after fading the mask out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideDialogue : SydaVan.Core.CustomBehaviour
{
    public Text mText;
    public Animator mRootAnimator;
    public Image mMask;

    public Tween mTween;

    // Use this for initialization
    void Start()
    {

    }

    public void Init(string dialogue, Vector2 bgPosition, bool isMaskBlack)
    {
        RemoveAllScheduler();
        gameObject.SetActive(true);
        mText.text = dialogue;
        mRootAnimator.transform.localPosition = bgPosition;
        mRootAnimator.gameObject.SetActive(true);

        mMask.color = new Color(0, 0, 0, isMaskBlack ? 0.5f : 0f);

        // Killing a pending Close tween here keeps its completion from hiding the bubble just
        // shown.
        Clear();
    }

    private void Clear()
    {
        if (mTween != null)
        {
            mTween.Kill();
            mTween = null;
        }
    }

    public void Close()
    {
        Clear();
        var seq = DOTween.Sequence();
        // The mask fades to zero over 0.2 seconds after a 0.05 second delay; the object is then
        // deactivated.
        seq.Append(mMask.DOFade(0f, 0.2f)).SetDelay(0.05f);
        seq.onComplete = () =>
        {
            gameObject.SetActive(false);

            mTween = null;
        };
        mTween = seq;
    }
}
