/*
 * Plays a "ready to fight" intro on Start, chaining CustomAnimCompoent steps through nextTime. The
 * whole object fades in, then the flag slides from 1300 units right to the local origin. Next the
 * fight text fades in, and finally both clouds slide 100 units inward to the origin while fading
 * in over 0.3s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReadyBattleAnim : MonoBehaviour
{

    public Image mFightFlagBg;
    public Image mFightText;
    public Image mCloud1;
    public Image mCloud2;

    // Start is called before the first frame update
    void Start()
    {
        PlayAnim();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAnim()
    {
        float nextTime = 0;
        nextTime = gameObject.AddComponent<CustomAnimCompoent>().FadeInAll(0.5f, nextTime);

        Vector3 startPosition = mFightFlagBg.transform.localPosition + new Vector3(1300, 0, 0);
        nextTime = mFightFlagBg.gameObject.AddComponent<CustomAnimCompoent>().MoveLocalPosition(startPosition, Vector3.zero, 0.5f, nextTime, Ease.OutExpo);

        nextTime = mFightText.gameObject.AddComponent<CustomAnimCompoent>().FadeIn(0.5f, nextTime);

        //云
        {
            // The clouds start on opposite sides and share the same start time, so they move
            // together. nextTime is not advanced after them.
            Vector3 curStartPosition = mCloud1.transform.localPosition - new Vector3(100, 0, 0);
            CustomAnimCompoent ctrl1 = mCloud1.gameObject.AddComponent<CustomAnimCompoent>();
            ctrl1.MoveLocalPosition(curStartPosition, Vector3.zero, 0.3f, nextTime);
            ctrl1.FadeIn(0.3f, nextTime);
        }

        {
            Vector3 curStartPosition = mCloud2.transform.localPosition + new Vector3(100, 0, 0);
            CustomAnimCompoent ctrl2 = mCloud2.gameObject.AddComponent<CustomAnimCompoent>();
            ctrl2.MoveLocalPosition(curStartPosition, Vector3.zero, 0.3f, nextTime);
            ctrl2.FadeIn(0.3f, nextTime);
        }
    }
}
