using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Handles the drag-to-fling input for the cage. It draws a trajectory of dots while dragging and
/// throws the cage at the last dot on release.
/// </summary>
public class CastController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public CatchDialog mCatchDialog;
    public CastItemCtrl mCatchCastObj;

    public GameObject mDotObj;
    public GameObject mDotParentRoot;

    public Sprite mLastDot;

    //The point where the slingshot line starts
    private Vector2 mStartPoint;

    // Countain all the dots
    List<GameObject> mDotsList = new List<GameObject>();

    //Min and max scales of each dot
    float dotMinScale = 0.8f;
    /// <summary>
    /// Dots shrink from dotMaxScale down toward dotMinScale along the trajectory.
    /// </summary>
    float dotMaxScale = 2f;

    //The spacing for the first dot
    float dotSpacing = 0.03f;

    public int dotsNumber = 30;

    /// <summary>
    /// The drag distance is multiplied by mForce and 0.25, so a full 5-unit drag adds 3.75 to the
    /// fling vector.
    /// </summary>
    float mForce = 3;

    //定义扔出的力量修正值。
    Vector2 mPowerFix = Vector2.up *  3.5f;

    // x 轴上面拉动范围。
    private float mHorizontalMax = 1.9f;

    void Start()
    {
        //Set the local scale for the source prefab dot
        mDotObj.transform.localScale = Vector3.one * dotMaxScale;

        //Set the scale ratio
        float scaleRatio = dotMaxScale;
        // Each dot is sub smaller than the one before. With 2 and 30 this is about 0.067 per dot,
        // stopping once the scale is no longer above 0.8.
        float sub = scaleRatio / dotsNumber;

        //Create all the dots
        for (int i = 0; i < dotsNumber; i++)
        {
            //Create a dot
            GameObject dot = Instantiate(mDotObj); 

            dot.transform.SetParent(mDotParentRoot.transform);

            //Make it smaller that the old one
            dot.transform.localScale = Vector3.one * scaleRatio;

            dot.transform.localPosition = Vector3.zero;

            //Decrease the scale ratio
            if (scaleRatio > dotMinScale)
            {
                scaleRatio -= sub;
            }

            //最后一个d dot ,添加不同的 
            if (i == dotsNumber - 1)
            {
                dot.GetComponent<SpriteRenderer>().sprite = mLastDot;
                // The last dot uses mLastDot and is squashed to 87% height.
                dot.transform.localScale = new Vector3(dot.transform.localScale.x, dot.transform.localScale.y * 0.87f, dot.transform.localScale.z);
            }

            // 加到 列表当中。
            mDotsList.Add(dot);
            
        }
    }

    public void InitCast()
    {
        //设置蛐蛐罩的位置。
        this.mCatchCastObj.gameObject.SetActive(true);
        this.mCatchCastObj.transform.localPosition = Vector3.zero;
        this.mCatchCastObj.transform.localScale = Vector3.one;

        //隐藏 dots
        mDotParentRoot.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(!mCatchDialog.mIsCanCatch)
        {
            return;
        }

        //Set the startpoint
        mStartPoint =  Camera.main.ScreenToWorldPoint(Input.mousePosition) ;

        mDotParentRoot.SetActive(true);

        // Before any drag, the preview shows the default throw from mPowerFix alone.
        UpdateDots(this.mCatchCastObj.transform.position, mPowerFix);//default position
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        if(!mCatchDialog.mIsCanCatch)
        {
            return;
        }

        Vector2 currentDragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        //Calculate the distance and the direction
        float distance = Vector2.Distance(mStartPoint, currentDragPosition); 
        Vector2 direction = (currentDragPosition - mStartPoint).normalized; 

        // Limit the horizontal distance
        float tmpX = Math.Abs(distance * direction.x);
        // Scaling the whole distance keeps the drag direction. For example, with tmpX 3.8 the
        // distance is halved, so the x reach becomes 1.9.
        if(tmpX > this.mHorizontalMax)
        {
            distance = distance * (this.mHorizontalMax / tmpX);
        }

        // Limit the vertical distance 
        if (distance > 5)
        {
            distance = 5; 
        }

        //Calculate the force
        Vector2 force = direction * distance * mForce * 0.25f;

        UpdateDots(this.mCatchCastObj.transform.position, force + this.mPowerFix);//update dots
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // The dots are hidden before the checks, so they disappear even when the throw is refused.
        mDotParentRoot.SetActive(false);

        if(!mCatchDialog.mIsCanCatch)
        {
            return;
        }

        // No free throw is allowed while a guide step is active. EndGuideIndex throws instead.
        if (GuideManager.Instance.GetCurGuideItem() != null)
        {
            return;
        }

        Vector3 pos = mDotsList[mDotsList.Count - 1].transform.position;
        // Cleared before the throw so further presses are ignored until CatchDialog enables
        // catching again.
        mCatchDialog.mIsCanCatch = false;
        float curTime = this.mCatchCastObj.InitItem(pos);
        StartCoroutine(mCatchDialog.CatchCricket(pos, curTime));
    }

    /// <summary>
    /// 引导完成
    /// </summary>
    public void EndGuideIndex(string parametr)
    {
        if(parametr == "1_2" || parametr == "1_5")
        {
            // Fixed landing point used for the guided throws in steps "1_2" and "1_5".
            Vector3 pos = new Vector3(-0.4f, 7.1f, -7.1f); 
            float curTime = this.mCatchCastObj.InitItem(pos);
            StartCoroutine(mCatchDialog.CatchCricket(pos, curTime));
        }
    }

    /*
   * The function that update the dots
   *  pos 第一个cast位置
   *  force  抛出的角度 
   */
    void UpdateDots(Vector3 pos, Vector2 force)
    {
        //We have to calulate when is the next dot compare to the first one, it's just a spacing physiscs
        float dotSpacing = this.dotSpacing;

        //For each dot
        for (int i = 0; i < dotsNumber; i++)
        {
            //Update the dot position
            pos.x = pos.x + force.x * dotSpacing;
            // Ballistic step: time t grows by dotSpacing each dot, and y loses 9·t² as gravity.
            pos.y = pos.y + force.y * dotSpacing - 9f * dotSpacing * dotSpacing; 
            mDotsList[i].transform.position = pos;
            // Local z is zeroed so every dot sits on the root's plane. The last dot is then pushed
            // 0.1 back.
            mDotsList[i].transform.localPosition -= new Vector3(0, 0, mDotsList[i].transform.localPosition.z);
            if(i == dotsNumber - 1)
            {
                mDotsList[i].transform.localPosition += new Vector3(0, 0, 0.1f);
            }
            //Increase the last dot spacing
            dotSpacing += this.dotSpacing;
        }
    }

}
