/*
 * Drives a pointing hand for guide steps: StartClickGuide places a looping click animation on a
 * GuideItem's click image, StartDrawGuide repeats a drag from mDrawStart to mDrawEnd, and EndGuide
 * hides everything. Both start methods call EndGuide first, so any earlier tween on this hand is
 * killed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SydaVan.Core;

public class GuideHand : MonoBehaviour
{
    public Animator mHandAnimator;
    public GameObject mDrawTarget;
    public GameObject mHandObject;

    private Tween mHandTween;

    // Use this for initialization
    void Start()
    {

    }


    public void StartClickGuide(GuideItem guideItem)
    {
        EndGuide();

        // With mIsShowHand false the hand stays hidden after EndGuide.
        if (!guideItem.mIsShowHand)
        {
            return;
        }

        mHandObject.transform.localPosition = Vector3.zero;

        gameObject.SetActive(true);

        transform.localEulerAngles = new Vector3(0, 0, guideItem.mHandAngle);

        transform.position = guideItem.mClickImage.transform.position;

        mHandAnimator.Play("ClickLoop");
    }

    public void StartDrawGuide(GuideItem guideItem)
    {
        EndGuide();

        gameObject.SetActive(true);

        transform.localEulerAngles = Vector3.zero;

        transform.position = guideItem.mDrawStart.transform.position;


        mHandObject.transform.localPosition = Vector3.zero;



        mDrawTarget.transform.position = guideItem.mDrawStart.transform.position;
        mDrawTarget.SetActive(true);
        // The drag marker sits at the start and is rotated to face the end.
        float angle = SydaVan.Core.MathHelper.GetRotationByDirection(guideItem.mDrawEnd.transform.position - guideItem.mDrawStart.transform.position);

        mDrawTarget.transform.eulerAngles =
            new Vector3(0, 0, angle);

        mHandAnimator.Play("ClickOnce", 0, 0f);

        var tween = DOTween.Sequence();
        tween.AppendInterval(0.6f);

        // Move time is distance divided by 1000, e.g. points 500 units apart take 0.5 seconds.
        float time = Vector2.Distance(guideItem.mDrawStart.transform.position, guideItem.mDrawEnd.transform.position) / 1000;

        tween.Append(mHandObject.transform.DOMove(guideItem.mDrawEnd.transform.position, time));

        tween.AppendInterval(0.2f);

        // After each pass the hand jumps back to the start and replays its tap; SetLoops(-1)
        // repeats until EndGuide kills the tween.
        tween.AppendCallback(() =>
        {
            mHandAnimator.Play("ClickOnce", 0, 0f);
            mHandObject.transform.position = guideItem.mDrawStart.transform.position;
        });

        tween.SetLoops(-1);

        mHandTween = tween;
    }

    public void EndGuide()
    {
        gameObject.SetActive(false);
        mDrawTarget.SetActive(false);

        if (mHandTween != null)
        {
            mHandTween.Kill();
            mHandTween = null;
        }
    }
}
