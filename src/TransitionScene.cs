/*
 * Covers the screen by setting mImage to full opacity, then reveals it in one of two ways. One
 * fades the image out over 0.5 s with DOTween. The other grows mMaskRoot from zero size until it
 * is 3000 wide, then makes the image transparent. Only the fade tween is tracked, and Clear kills
 * it before a new fade and on destroy.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TransitionScene : MonoBehaviour
{
    public Image mMaskRoot;
    public Image mImage;
    public static TransitionScene Instance;
    private DG.Tweening.Tween mTween;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Clear();
    }

    private void Clear()
    {
        if (mTween != null)
        {
            mTween.Kill(false);
            mTween = null;
        }
    }

    public void ShowMask(MaskType maskType)
    {
        // None leaves the image as it is. Every other type sets its alpha to 1.
        if (maskType == MaskType.None) return;
        Color c = mImage.color;
        c.a = 1;
        mImage.color = c;
    }

    public void HideMask(MaskType maskType)
    {
        switch (maskType)
        {
            case MaskType.FadeOut:
                DoFadeOut();
                break;
            case MaskType.MaskOut:
                DoMaskOut();
                break;
            default:
                break;
        }
    }

    public void DoFadeOut()
    {
        ShowMask(MaskType.FadeOut);
        // Kills any running fade first so that two tweens do not both drive the alpha.
        Clear();
        mTween = mImage.DOFade(0, 0.5f);
        // Clearing the handle on completion keeps Clear from acting on a finished tween.
        mTween.onComplete = () =>
        {
            mTween = null;
        };
    }

    public void DoMaskOut()
    {
        ShowMask(MaskType.MaskOut);
        mMaskRoot.rectTransform.sizeDelta = Vector2.zero;
        StartCoroutine(HideMask());
    }

    IEnumerator HideMask()
    {
        do
        {
            // Grows 4000 units per second. At 60 fps that is about 67 per frame, reaching 3000 in
            // roughly 0.75 s. The do-while makes at least one step.
            mMaskRoot.rectTransform.sizeDelta += Vector2.one * 4000 * Time.deltaTime;
            yield return new WaitForSeconds(0);
        }
        while (mMaskRoot.rectTransform.sizeDelta.x < 3000);
        var color = mImage.color;
        color.a = 0;
        mImage.color = color;
        // Resets the mask to zero size so the next DoMaskOut starts from the same state.
        mMaskRoot.rectTransform.sizeDelta = Vector2.zero;
    }

    public enum MaskType
    {
        None,
        FadeOut,
        MaskOut,
    }
}
