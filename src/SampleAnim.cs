/*
 * Plays a staggered entrance animation for the sample screen and reports when it ends. Each
 * animation comes from a CustomAnimCompoent added at runtime and is given a start delay. Its
 * return value becomes the delay for the next step, so the steps run in sequence. PlayAnim returns
 * the final time so that callers can queue their own animations after it.
 */
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class SampleAnim : MonoBehaviour
{
    public Image mBg0;
    public Image mBg1;
    public Image mBg1Mask;
    public GameObject mHeadObj;
    public GameObject mBottomObj;
    public GameObject mBookObj;

    void Start()
    {
    }

    void Update()
    {
    }

    public float  PlayAnim()
    {
        float toTime = 0.1f;
        toTime = mBg0.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(0.15f, toTime);
        toTime = mBg1.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(0.15f, toTime);
        toTime = mBg1Mask.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(0.15f, toTime);
        // The head and bottom fades leave toTime unchanged. Both start at the time the mask fade
        // returned, so they run alongside the book slide.
        mHeadObj.AddComponent<CustomAnimCompoent>().FadeInAll(0.15f, toTime);
        mBottomObj.AddComponent<CustomAnimCompoent>().FadeInAll(0.15f, toTime);
        // The book starts 1200 units left of its layout position and slides back to where it was
        // placed in the editor.
        Vector3 vec1 = mBookObj.transform.localPosition + new Vector3(-1200, 0, 0);
        Vector3 vec2 = mBookObj.transform.localPosition;
        toTime = mBookObj.AddComponent<CustomAnimCompoent>().MoveLocalPosition(vec1, vec2, 0.15f, toTime);

        return toTime;
    }
}
