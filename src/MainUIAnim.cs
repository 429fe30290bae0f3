/*
 * Slides the settings, right-button, task and bottom UI groups in from off-screen offsets by one
 * DOTween sequence, and runs a callback once every slide has finished.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MainUIAnim : MonoBehaviour
{
    public GameObject mSetting;
    public GameObject mRightButton;
    public GameObject mTask;
    public GameObject mBottom;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAnim(System.Action callBack)
    {
        // Each element is pushed off-screen relative to its current position, but the tweens below
        // always end at local x or y of 0.
        mSetting.transform.localPosition += new Vector3(-300, 0, 0);
        mRightButton.transform.localPosition += new Vector3(300, 0, 0);
        mTask.transform.localPosition -= new Vector3(500, 0, 0);
        mBottom.transform.localPosition += new Vector3(0, -300, 0);

        float delay = 0f;

        Sequence mySequence = DG.Tweening.DOTween.Sequence();
        mySequence.AppendInterval(delay);
        // The zero-length interval puts every tween at time 0, so all four slide together; the
        // sequence lasts 0.5 s, set by the task tween.
        mySequence.Append(mSetting.transform.DOLocalMoveX(0, 0.3f).SetEase(Ease.Linear));
        mySequence.Insert(delay, mRightButton.transform.DOLocalMoveX(0, 0.3f).SetEase(Ease.Linear));
        mySequence.Insert(delay, mBottom.transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.Linear));
        mySequence.Insert(delay, mTask.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear));
        // Appended after the longest tween, so the callback fires at 0.5 s, once every element has
        // arrived.
        mySequence.AppendCallback(() =>
        {
            callBack?.Invoke();
        });
    }
}
