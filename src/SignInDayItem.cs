using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws one day of the sign-in calendar and plays its claim animation. InitItem compares the day's
/// index with the player's current sign-in index: earlier days show as received, and the current
/// day gets a looping glow if it is not yet signed in. ButtonClick acts only while that glow is
/// active; it sends the sign-in request and, on success, plays the claim sequence. The DOTween
/// sequence in mSeq belongs to this item and is killed before the claim sequence replaces it and
/// when the item is destroyed.
/// </summary>
public class SignInDayItem : MonoBehaviour
{
    public Image mLight;
    public Image mReceiveBg;
    public Image mReceiveFlag;
    public Text mTextGold;
    public Image mCricketIcon;
    public Image mCricketQuality;

    /// <summary>
    /// Set when a claim request goes out, so repeated taps are ignored. It is cleared on failure
    /// and by InitItem, and stays set after a success.
    /// </summary>
    private bool mIsPlaying;
    private Sequence mSeq;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnDestroy()
    {
        if(mSeq != null)
        {
            mSeq.Kill();
        }

        mSeq = null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitItem(Static_SignIn_t signIn)
    {
        mIsPlaying = false;

        // Days with an index below the current sign-in index are already claimed, so their
        // received background and flag are opaque; all other days keep them fully transparent.
        if (UserModel.Instance.mSignInDayIndex > signIn.index)
        {
            mReceiveBg.color = new Color(1, 1, 1, 1);
            mReceiveFlag.color = new Color(1, 1, 1, 1);
        }
        else
        {
            mReceiveBg.color = new Color(1, 1, 1, 0);
            mReceiveFlag.color = new Color(1, 1, 1, 0);
        }

        if (UserModel.Instance.mSignInDayIndex == signIn.index && !UserModel.Instance.mIsSignIn)
        {
            // 可签到
            mLight.gameObject.SetActive(true);
            mLight.color = new Color(1, 1, 1, 0);
            mSeq = DOTween.Sequence();
            mSeq.Append(mLight.DOFade(1f, 0.3f));
            mSeq.Append(mLight.DOFade(0f, 0.3f));
            // The glow fades in over 0.3 s and out over 0.3 s, and a loop count of -1 repeats this
            // until the sequence is killed.
            mSeq.SetLoops(-1);
        }
        else
        {
            mLight.gameObject.SetActive(false);
        }

        mTextGold.text = signIn.Gold.ToString();

        // 显示铜币
        if (signIn.Gold > 0)
        {
            mTextGold.transform.parent.gameObject.SetActive(true);

            // Claimed days get a muted tan gold text colour, and unclaimed days get a dark red.
            if (UserModel.Instance.mSignInDayIndex > signIn.index)
            {
                mTextGold.color = new Color32(207, 185, 142, 255);
            }
            else
            {
                mTextGold.color = new Color32(122, 17, 18, 255);
            }
        }
        else
        {
            // A zero-gold day hides the whole gold group, not just the text.
            mTextGold.transform.parent.gameObject.SetActive(false);
        }

        string crickID = signIn.Cricket;
        // 显示蛐蛐
        if (!string.IsNullOrEmpty(crickID))
        {
            GameFunction.SetCricketInfo(crickID, null, mCricketIcon, null, mCricketQuality);
            mCricketIcon.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            mCricketIcon.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        // The active glow marks the one claimable day, so taps on any other day do nothing beyond
        // the click sound.
        if(mLight.gameObject.activeSelf)
        {
            if (mIsPlaying)
            {
                return;
            }

            mIsPlaying = true;

            ApiHelper.UpdateSignIn((errCode) =>
            {
                // A failed request plays nothing and lets the day be tapped again.
                if (errCode != 0)
                {
                    mIsPlaying = false;
                    return;
                }
                if (mSeq != null)
                {
                    mSeq.Kill();
                }

                // The flag starts at zero scale so that it can grow in, and the glow is reset to
                // opaque before it expands and fades.
                mReceiveFlag.transform.localScale = Vector3.zero;
                mLight.color = new Color(1,1,1,1);
                mReceiveFlag.color = new Color(1, 1, 1, 1);

                mSeq = DOTween.Sequence();
                // The timeline runs as follows: the glow scales to 2 from 0 to 0.5 s and fades out
                // from 0.2 to 0.5 s. Then the received background fades in and the flag scales up,
                // both from 0.5 to 0.8 s.
                mSeq.Append(mLight.transform.DOScale(2f, 0.5f));
                mSeq.Insert(0.2f, mLight.DOFade(0f, 0.3f));
                mSeq.Append(mReceiveBg.DOFade(1f, 0.3f));
                mSeq.Insert(0.5f, mReceiveFlag.transform.DOScale(1f, 0.3f));
            });
        }
    }
}
