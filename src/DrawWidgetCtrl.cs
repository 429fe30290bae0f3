using System.Collections.Generic;
using UnityEngine;

public class DrawWidgetCtrl : MonoBehaviour
{
    public Transform mBgRoot;
    public Transform mShapeRoot;
    
    private List<ColiderController> mBgColiders = new List<ColiderController>();
    private List<ColiderController> mShapeColiders = new List<ColiderController>();

    private float mPassValue = 0.8f;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitItem()
    {
        //背景碰撞器
        mBgColiders.Clear();
        foreach (Transform child in mBgRoot)
        {
            ColiderController coliderController = child.gameObject.GetComponent<ColiderController>();
            if (coliderController != null)
            {
                mBgColiders.Add(coliderController);
            }
        }
        //笔迹碰撞器
        mShapeColiders.Clear();
        foreach (Transform child in mShapeRoot)
        {
            ColiderController coliderController = child.gameObject.GetComponent<ColiderController>();
            if (coliderController != null)
            {
                mShapeColiders.Add(coliderController);
            }
        }
    }

    /// <summary>
    /// 是否全部通过
    /// </summary>
    public bool IsAllPass()
    {
        int sumWide = 0;

        for (int i = 0; i < mShapeColiders.Count; i++)
        {
            // Each shape collider counts once, however large its PassNumber.
            if (mShapeColiders[i].PassNumber > 0)
            {
                sumWide++;
            }
        }

        int bgSumWide = 0;
        for (int i = 0; i < mBgColiders.Count; i++)
        {
            // Each background collider counts once, however large its PassNumber.
            if (mBgColiders[i].PassNumber > 0)
            {
                bgSumWide++;
            }
        }

        // Passes when the count of touched shape colliders reaches 80% of their count, truncated,
        // and the count of touched background colliders stays within 1.2 times that count,
        // truncated. Example: 10 shape colliders need 8 touched, and 13 touched background
        // colliders fail.
        return sumWide >= (int)(mShapeColiders.Count * mPassValue) && !(bgSumWide > (int)(mShapeColiders.Count * (1 -mPassValue + 1)));
    }
}
