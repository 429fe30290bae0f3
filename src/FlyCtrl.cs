/*
 * Moves an animal sprite along a randomly bent quadratic Bézier path, either flying in from a
 * random point above to its resting position or flying away from there, and tracks Idle, Fly and
 * FlyAway in mAnimalStatus. FlyIn and FlyAway build a 100-point path and show one fly renderer;
 * Update then calls Flying each frame, which walks the points and scales the object. Arriving from
 * FlyIn enters Idle, whose 60-second countdown calls FlyAway, and finishing FlyAway destroys the
 * object.
 */
using UnityEngine;

public class FlyCtrl : MonoBehaviour
{
    [Header("图鉴是显示玩家还是显示动物,显示动物的时候有飞起和飞走动画")]
    public FlyStatus mAnimalStatus;
    public SpriteRenderer mAnimalSprite;
    public Sprite[] mFlySps;
    public SpriteRenderer[] mAnimalFlys;

    [Header("飞行轨道的路径点")]
    private Vector3[] _allposArry;
    /// <summary>
    /// _index is the path point currently being approached; _segmentNum is the number of points in
    /// each path, and Flying treats index _segmentNum - 1 as the end.
    /// </summary>
    private int _index = 0, _segmentNum = 100;
    /// <summary>
    /// Interpolation factor per second for Vector3.Slerp; at 60 fps, 20 * 0.0167 gives about 0.33
    /// of the remaining distance each frame.
    /// </summary>
    private float _speed = 20;

    [Header("在地面停留的时间:超时后启动关闭逻辑")]
    private float mStayTimeIdle = 60;

    [Header("飞走的时候随机的距离")]
    private float randOffX = 6, randOffY = 8;

    /// <summary>
    /// Set once the last path point is reached, so Flying stops moving and rescaling.
    /// </summary>
    private bool _isMoveComplete;

    private void Update()
    {
        switch (this.mAnimalStatus)
        {
            case FlyStatus.Idle:
                {
                    Idle();
                }
                break;
            case FlyStatus.Fly:
            case FlyStatus.FlyAway:
                {
                    Flying();
                }
                break;
        }

        if (_allposArry != null)
        {
            if (_allposArry.Length > 0)
            {
                // With 100 points this is index 50, so the sound is requested on every frame in
                // which the fly-in is aiming at the middle point.
                if (mAnimalStatus == FlyStatus.Fly && _index == _allposArry.Length / 2)
                {
                    AudioManager.Instance.PlaySound("Sound/fly", true);
                }
            }
        }
    }

    /// <summary>
    /// 飞过来的逻辑
    /// </summary>
    public void FlyIn(int pointIndex)
    {
        // Restarts the idle countdown for each new landing.
        mStayTimeIdle = 60f;
        this.mAnimalStatus = FlyStatus.Fly;
        this.mAnimalSprite.gameObject.SetActive(false);
        Vector3 startPoint = GetRandom();
        Vector3 endPoint = this.transform.position;
        this.UpdateFlySprite(pointIndex, startPoint, endPoint);
        _index = 0;
        InitFlyData(startPoint, endPoint);
        // Starts at zero size; Flying grows it to full size by the last point.
        this.transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// 飞走的逻辑
    /// </summary>
    public void FlyAway()
    {
        this.mAnimalStatus = FlyStatus.FlyAway;
        this.mAnimalSprite.gameObject.SetActive(false);
        Vector3 startPoint = new Vector3(this.transform.position.x, this.transform.position.y, 0);
        Vector3 endPoint = GetRandom();
        this.UpdateFlySprite(0, startPoint, endPoint);
     
        this.InitFlyData(startPoint, endPoint);
        _index = 0;
        this.transform.localScale = Vector3.one;
    }
    public void Idle()
    {
        if (mAnimalStatus == FlyStatus.Idle)
        {
            // Counts down only while already Idle; reaching zero or below starts FlyAway.
            mStayTimeIdle -= Time.deltaTime;
            if (mStayTimeIdle <= 0)
            {
                this.FlyAway();
            }
        }
        else
        {
            // Reached when Flying finishes a fly-in: switch to Idle, hide the flying renderers,
            // snap back to the local origin and show the sitting sprite.
            this.mAnimalStatus = FlyStatus.Idle;

            for (int i = 0; i < mAnimalFlys.Length; i++)
            {
                mAnimalFlys[i].gameObject.SetActive(false);
            }

            this.transform.localPosition = Vector3.zero;
            this.mAnimalSprite.gameObject.SetActive(true);
        }
    }

    public void UpdateFlySprite(int pointIndex, Vector3 startPoint, Vector3 endPoint)
    {
        // Picks one of the flying renderers at random through UnityHelper.RandomRange.
        int index = UnityHelper.RandomRange(0, 3);
        mAnimalFlys[index].gameObject.SetActive(true);
        // Mirrors the renderer horizontally when the path heads left.
        if (endPoint.x < startPoint.x)
        {
            mAnimalFlys[index].gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            mAnimalFlys[index].gameObject.transform.localScale = new Vector3(1, 1, 1);
        }



        // pointIndex 0 and 1 choose fixed sprites; any other value picks from index 2 upward at
        // random.
        if (pointIndex == 0)
        {
            this.mAnimalSprite.sprite = mFlySps[0];
        }
        else if (pointIndex == 1)
        {
            this.mAnimalSprite.sprite = mFlySps[1];
        }
        else
        {
            this.mAnimalSprite.sprite = mFlySps[UnityHelper.RandomRange(2, mFlySps.Length - 1)];
        }
    }

    private void InitFlyData( Vector3 startPoint, Vector3 endPoint)
    {
        // The control point sits at random offsets from the start, bending the curve differently
        // on each flight.
        float rangeX = UnityHelper.RandomRange(0, endPoint.x);
        float rangeY = UnityHelper.RandomRange(0, endPoint.y - startPoint.y);
        Vector3 controlPoint = startPoint + new Vector3(rangeX, rangeY, 0);
        _allposArry = new Vector3[_segmentNum];
        this.transform.position = startPoint;
        _allposArry = GetBeizerList(startPoint, controlPoint, endPoint, _segmentNum);
        _isMoveComplete = false;
    }
    void Flying()
    {
        if (_allposArry == null || _allposArry.Length == 0)
        {
            Debug.LogError("没有初始化贝赛尔曲线的所有的路径点");
            return;
        }

        if (!_isMoveComplete)
        {

            // Within 0.1 units of the target point counts as arriving, so the next point becomes
            // the target.
            if (Vector3.Distance(this.transform.position, _allposArry[_index]) <= 0.1f)
            {
                _index++;
                // Past the last index (99 for 100 points), the index is clamped and the flight is
                // finished.
                if (_index > (this._segmentNum - 1))
                {
                    _index = this._segmentNum - 1;
                    _isMoveComplete = true;
                    // A fly-in ends in Idle; a fly-away ends by destroying this object.
                    if (mAnimalStatus == FlyStatus.Fly)
                    {
                        this.Idle();
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
            }
            else
            {
                // Slerp clamps its factor to 1, so a long frame jumps straight onto the target
                // point.
                this.transform.position = Vector3.Slerp(this.transform.position, _allposArry[_index], _speed * Time.deltaTime);
            }


            if (mAnimalStatus == FlyStatus.Fly)
            {
                // Grows with progress: index 0 gives 1/100 = 0.01, index 99 gives 100/100 = 1.
                float scale = (float)((_index + 1) / (float)_allposArry.Length);
                this.transform.localScale = Vector3.one * scale;
            }
            else if (mAnimalStatus == FlyStatus.FlyAway)
            {
                // Shrinks with progress: index 0 gives 100/100 = 1, index 99 gives 1/100 = 0.01.
                float scale = (float)((_allposArry.Length - _index)) / (float)_allposArry.Length;
                this.transform.localScale = Vector3.one * scale;
            }

        }

    }
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {

        float temp = 1 - t;
        float temp2 = t * t;
        // Quadratic Bézier form (1-t)²p0 + 2(1-t)t p1 + t²p2; at t = 0.5 it returns 0.25 p0 + 0.5
        // p1 + 0.25 p2.
        return temp * temp * p0 + 2 * temp * t * p1 + temp2 * p2;
    }

    private Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];
        // Sampling starts at i = 1, so the points run from t = 0.01 to t = 1: the start point is
        // left out and the last entry equals endPoint.
        for (int i = 1; i <= segmentNum; i++)
        {
            float t = i / (float)segmentNum;
            Vector3 pixel = this.CalculateCubicBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = pixel;
        }
        return path;
    }
    //获取偏移位置
    private Vector3 GetRandom()
    { 
        // Offsets of up to randOffX sideways and randOffY to randOffY + 3 upward (6 and 8 to 11 by
        // default) from the current position.
        float rangeX = UnityHelper.RandomRange(-randOffX, randOffX);
        float rangeY = UnityHelper.RandomRange(randOffY, randOffY+3);
        return this.transform.position + new Vector3(rangeX, rangeY, 0);
    }
}
