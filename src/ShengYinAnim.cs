/*
 * Spawns a copy of the voice sprite each time the scheduler runs RunOnceRing, at a random x
 * between -0.82 and 1.0. Each copy grows from 0.4 to full scale over one second while fading out,
 * then destroys itself. mSeqList holds the running sequences so OnDestroy can kill any that are
 * still alive.
 */
using System.Collections.Generic;
using DG.Tweening;
using SydaVan.Core;
using UnityEngine;
using UnityEngine.UI;
using static DG.Tweening.Ease;

public class ShengYinAnim : CustomBehaviour
{
    public SpriteRenderer mVoice;
    List<Tween> mSeqList = new List<Tween>();
    void Start()
    {
        StartScheduler(RunOnceRing, 2f, -1);
    }

    private void OnDestroy()
    {
        foreach (var item in mSeqList)
        {
            item.Kill();
        }
        mSeqList.Clear();
    }

    void RunOnceRing()
    {
        float xPos = UnityHelper.RandomRange(-0.82f, 1.0f);
        Vector3 scale = new Vector3(1f, 1f, 1f);
        GameObject ob = GameObject.Instantiate(mVoice.gameObject);
        ob.transform.SetParent(mVoice.transform.parent);
        ob.SetActive(true);
        ob.transform.localPosition = new Vector3(xPos, 0f, 0f);
        SpriteRenderer render = ob.GetComponent<SpriteRenderer>();
        ob.transform.localScale = Vector3.one * 0.4f;
        Sequence seq = DOTween.Sequence();
        seq.Append(ob.transform.DOScale(scale, 1.0f).SetEase(Linear));
        seq.Join(render.DOFade(0f, 1f).SetEase(InQuint));
        mSeqList.Add(seq);
        seq.onComplete = () =>
        {
            mSeqList.Remove(seq);
            Destroy(ob);
        };
    }
}
