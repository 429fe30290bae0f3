/*
 * Drives the map dialog's tweened animations by adding CustomAnimCompoent components at run time.
 * Steps are chained through delayTime, which each step takes as its start delay and which is
 * reassigned from the return value of the steps that gate later ones. PlayStartAnim runs the intro
 * at once. PauseAnim builds the map reveal and pauses it, keeping the components in mCustomAnim
 * and a DOTween sequence in mSeqs, and PlayAnim resumes whatever those lists hold. PlayFinals
 * shows the group-cleared effect and, after a delay, scrolls the pages down one page height;
 * OnDestroy kills the sequences in mSeqs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GamelevelAnim : MonoBehaviour {

    public Image mUIBg;
    public Image mHeadBg;
    public Image mLevelBg;

    public GameObject mCityRoot;
    public Image mCityIcon;
    public Image mCloud1;
    public Image mCloud2;
    public Image mCloud3;
    public Image mLight;
    public Image mCityBg;

    public GameObject mLevelNamesRoot;
    public GameObject mPageRoot;

    public GameObject mAnimRoot;

    public GameObject mGuoGuanZhanJiangAnim;

    /// <summary>
    /// Running start delay shared by PlayStartAnim and PauseAnim. PauseAnim resets it to 0, but
    /// PlayStartAnim does not, so the intro starts from whatever value the last call left.
    /// </summary>
    float delayTime = 0;

    List<Sequence> mSeqs = new List<Sequence>();

    List<CustomAnimCompoent> mCustomAnim = new List<CustomAnimCompoent>();
    // Use this for initialization
    void Start () {
		
	}

    public void PlayStartAnim()
    {
        mAnimRoot.SetActive(true);

        CustomAnimCompoent mUIBgCtrl = mUIBg.gameObject.AddComponent<CustomAnimCompoent>();
        // The return value is ignored, so the header fade starts at the same delay as this one.
        mUIBgCtrl.FadeIn(0.3f, delayTime);

        CustomAnimCompoent mHeadBgCtrl = mHeadBg.gameObject.AddComponent<CustomAnimCompoent>();
        delayTime = mHeadBgCtrl.FadeInAll(0.3f, delayTime);


        CustomAnimCompoent mCityIconCtrl = mCityIcon.gameObject.AddComponent<CustomAnimCompoent>();
        delayTime = mCityIconCtrl.FadeIn(0.5f, delayTime);

        CustomAnimCompoent mCloud1Ctrl = mCloud1.gameObject.AddComponent<CustomAnimCompoent>();
        // The three clouds fade together, and only the third cloud's result advances delayTime.
        mCloud1Ctrl.FadeIn(0.2f, delayTime);

        CustomAnimCompoent mCloud2Ctrl = mCloud2.gameObject.AddComponent<CustomAnimCompoent>();
        mCloud2Ctrl.FadeIn(0.2f, delayTime);

        CustomAnimCompoent mCloud3Ctrl = mCloud3.gameObject.AddComponent<CustomAnimCompoent>();
        delayTime = mCloud3Ctrl.FadeIn(0.2f, delayTime);

        Vector3 startPos1 = mCloud1Ctrl.transform.localPosition;
        Vector3 endPos1 = mCloud1Ctrl.transform.localPosition - new Vector3(150, 0);
        // Clouds 1 and 2 slide 150 units left and cloud 3 slides 150 units right, all starting
        // together.
        mCloud1Ctrl.MoveLocalPosition(startPos1 , endPos1, 0.3f, delayTime);

        Vector3 startPos2 = mCloud2Ctrl.transform.localPosition;
        Vector3 endPos2 = mCloud2Ctrl.transform.localPosition - new Vector3(150, 0);
        mCloud2Ctrl.MoveLocalPosition(startPos2, endPos2, 0.3f, delayTime);

        Vector3 startPos3 = mCloud3Ctrl.transform.localPosition;
        Vector3 endPos3 = mCloud3Ctrl.transform.localPosition + new Vector3(150, 0);
        delayTime = mCloud3Ctrl.MoveLocalPosition(startPos3, endPos3, 0.3f, delayTime);

        CustomAnimCompoent mLightCtrl = mLight.gameObject.AddComponent<CustomAnimCompoent>();
        // Starts 0.15 before the delay returned by the cloud slide, so it overlaps the slide's
        // end.
        delayTime = mLightCtrl.FadeIn(0.3f, delayTime - 0.15f);
    }
    public void PauseAnim()
    {
        // Reset so the reveal timeline starts at zero whatever the intro left.
        delayTime = 0;
        CustomAnimCompoent mCityRootCtrl = mCityRoot.gameObject.AddComponent<CustomAnimCompoent>();
        Vector3 startPos3 = mCityRootCtrl.transform.localPosition;
        Vector3 endPos3 = mCityRootCtrl.transform.localPosition + new Vector3(0, 2000);
        // The city rises 2000 units with InBack easing, and the city background fade starts 0.3
        // after it.
        mCityRootCtrl.MoveLocalPosition(startPos3, endPos3, 1f, delayTime,DG.Tweening.Ease.InBack);
        mCustomAnim.Add(mCityRootCtrl);

        CustomAnimCompoent mCityBgCtrl = mCityBg.gameObject.AddComponent<CustomAnimCompoent>();
        delayTime = mCityBgCtrl.FadeIn(0.3f,delayTime + 0.3f);
        mCustomAnim.Add(mCityBgCtrl);

        CustomAnimCompoent mLevelNamesRootCtrl = mLevelNamesRoot.AddComponent<CustomAnimCompoent>();
        mLevelNamesRootCtrl.FadeInAll(0.8f, delayTime);
        mCustomAnim.Add(mLevelNamesRootCtrl);

        CustomAnimCompoent mLevelBgCtrl = mLevelBg.gameObject.AddComponent<CustomAnimCompoent>();
        mLevelBgCtrl.FadeInAll(0.5f,delayTime);
        mCustomAnim.Add(mLevelBgCtrl);

        // Plain DOTween sequence that fades the city background back out after its fade-in; it is
        // kept in mSeqs so it can be paused, resumed and killed.
        Sequence mSeq = DOTween.Sequence();
        mSeq.AppendInterval(delayTime);
        mSeq.Append(mCityBg.DOFade(0,1f));
        mSeqs.Add(mSeq);

        CustomAnimCompoent mPageRootCtrl = mPageRoot.AddComponent<CustomAnimCompoent>();
        // Pages start five page heights (5 × 1920) below their rest position and slide up into
        // place, matching the five stacked pages built in GameLevelDialog.StartGuideEvent.
        Vector3 startPos4 = mPageRoot.transform.localPosition - new Vector3(0, 1920 * 5);
        Vector3 endPos4 = mPageRoot.transform.localPosition;
        mPageRootCtrl.MoveLocalPosition(startPos4, endPos4, 1f, delayTime);
        mCustomAnim.Add(mPageRootCtrl);


        // Pausing right after creation holds the whole reveal until PlayAnim.
        foreach (CustomAnimCompoent item in mCustomAnim)
        {
            item.PauseSequence();
        }

        foreach (Sequence item in mSeqs)
        {
            item.Pause();
        }
    }
    public void PlayAnim()
    {
        foreach (CustomAnimCompoent item in mCustomAnim)
        {
            item.PlaySequence();
        }
        foreach (Sequence item in mSeqs)
        {
            item.Play();
        }
    }

    public void PlayFinals()
    {
        // A fresh component is added on each call and appended to mCustomAnim, so a later PlayAnim
        // also calls PlaySequence on it.
        CustomAnimCompoent pageRootCtrl = mPageRoot.AddComponent<CustomAnimCompoent>();

        mGuoGuanZhanJiangAnim.SetActive(true);
        
        // After 2.5, the page root moves down one page height (1920) over 0.5 with linear easing,
        // and the effect object is hidden once the move completes.
        pageRootCtrl.DelayEvent(2.5f, () => {
            Vector3 from = mPageRoot.transform.localPosition;
            Vector3 to = mPageRoot.transform.localPosition - new Vector3(0, 1920);
            pageRootCtrl.MoveLocalPosition(from, to, 0.5f, 0,DG.Tweening.Ease.Linear, ()=> {
                mGuoGuanZhanJiangAnim.SetActive(false);
            });
        });
        
        


        mCustomAnim.Add(pageRootCtrl);

    }
    // Update is called once per frame
    void Update () {

    }

    void OnDestroy()
    {
        for (int i = 0; i < mSeqs.Count; i++)
        {
            // Kills without completing; tweens held by the added CustomAnimCompoent components are
            // not handled in this loop.
            mSeqs[i].Kill(false);
        }

        mSeqs.Clear();

    }
}
