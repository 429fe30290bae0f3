/*
 * Shows a text tip at a given local position with a 0.2 s fade in, and hides it with a delayed
 * fade out, keeping at most one running fade in mTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipCtrl : MonoBehaviour
{
    public Text mText;
    public CanvasGroup mBg;

    private Tween mTween;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Init(string tip, Vector3 position)
    {
        // Killing a pending Close fade keeps its completion callback from deactivating the tip
        // that is being shown now.
        Clear();
        if (string.IsNullOrEmpty(tip))
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            mText.text = tip;
            this.transform.localPosition = position;
            gameObject.SetActive(true);
            // The fade starts from the current alpha of mBg, which Init does not reset first.
            mTween = mBg.DOFade(1, 0.2f).OnComplete(
                () =>
                {
                    mTween = null;
                }
                );
        }
    }
    void Clear()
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
        // The object is deactivated only once the fade finishes, after 0.05 s of delay plus 0.2 s
        // of fading.
        mTween = mBg.DOFade(0, 0.2f).SetDelay(0.05f).OnComplete(
            () =>
            {
                this.gameObject.SetActive(false);
                mTween = null;
            }
            );
    }
}
