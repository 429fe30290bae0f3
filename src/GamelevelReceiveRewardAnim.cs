/*
 * Plays the reward dialog's entrance on start by adding CustomAnimCompoent components and chaining
 * their start delays. The icon moves out from the centre and scales, and the background fades and
 * scales in over it. The cricket and gold panels then slide in from the horizontal centre, and the
 * button fades in last.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamelevelReceiveRewardAnim : MonoBehaviour
{
    public Image mIcon;
    public Image mBg;

    public Image mCricketBg;
    public Image mGoldBg;
    public Image mButton;

    // Use this for initialization
    void Start ()
    {
        float delayTime = 0;
        //icon
        CustomAnimCompoent mIconCtrl = mIcon.gameObject.AddComponent<CustomAnimCompoent>();
        // Each target's current local position is its resting place: the move starts at the origin
        // and ends there.
        mIconCtrl.MoveLocalPosition(Vector3.zero, mIcon.transform.localPosition, 0.3f, delayTime);

        delayTime = mIconCtrl.ScaleUp(Vector3.one * 1.5f, 0.3f, delayTime);

        //bg
        CustomAnimCompoent mBgCtrl = mBg.gameObject.AddComponent<CustomAnimCompoent>();
        // The negative offsets start the background fade 0.2 and its scale 0.15 before the icon's
        // returned delay, so these steps overlap.
        mBgCtrl.FadeInAll(0.5f, delayTime - 0.2f);

        delayTime = mBgCtrl.ScaleUp(Vector3.one, 0.3f, delayTime - 0.15f);

        CustomAnimCompoent mCricketBgCtrl = mCricketBg.gameObject.AddComponent<CustomAnimCompoent>();
        // The cricket and gold panels slide at the same time; only the gold panel's result sets
        // when the button fades in.
        mCricketBgCtrl.MoveLocalPosition(new Vector3(0, mCricketBg.transform.localPosition.y, 0), mCricketBg.transform.localPosition, 0.3f, delayTime);

        CustomAnimCompoent mGoldCtrl = mGoldBg.gameObject.AddComponent<CustomAnimCompoent>();
        delayTime = mGoldCtrl.MoveLocalPosition(new Vector3(0,mGoldBg.transform.localPosition.y,0), mGoldBg.transform.localPosition,0.3f, delayTime);

        CustomAnimCompoent mButtonCtrl = mButton.gameObject.AddComponent<CustomAnimCompoent>();
        mButtonCtrl.FadeIn(0.3f, delayTime);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
