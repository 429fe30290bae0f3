/*
 * Runs a trace-the-shape minigame. InitGame stores two callbacks, clones mDrawObject under
 * mShapeParentRoot and initializes its DrawWidgetCtrl. Update then records the held mouse path
 * into the LineRenderer and counts raycast hits on ColiderController objects. Releasing the button
 * calls Finish, which checks IsAllPass, destroys the clone and fires the finish callback. InitGame
 * must run before the first release, since Finish uses mDrawCtrl.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawShape : MonoBehaviour
{
    private Color32 lineColor = new Color32(210, 40, 55, 255);
    private float lineWidth = 0.35f;

    /// <summary>
    /// Number of points added to the line, kept equal to line.positionCount.
    /// </summary>
    private int pointCount;

    public LineRenderer line;
    public GameObject mDrawObject;
    public GameObject mShapeParentRoot;
    private DrawWidgetCtrl mDrawCtrl;

    private System.Action mDragEvent;
    private System.Action mFinishEvent;

    public Animator mAnimator;

    /// <summary>
    /// Last recorded world position; a held but unmoved pointer compares equal to it.
    /// </summary>
    private Vector3 mLastPos;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void InitGame(System.Action dragEvent, System.Action finishEvent)
    {
        mDragEvent = dragEvent;
        mFinishEvent = finishEvent;

        this.transform.gameObject.SetActive(true);
        this.pointCount = 0;
        this.line.positionCount = 0;

        GameObject go = GameObject.Instantiate(mDrawObject);
        go.transform.SetParent(mShapeParentRoot.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        mDrawCtrl = go.GetComponent<DrawWidgetCtrl>();
        mDrawCtrl.InitItem();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Each new press clears the previous stroke and reapplies the color and width.
            line.positionCount = 0;

            line.startColor = lineColor;
            line.endColor = lineColor;
            line.startWidth = lineWidth;
            line.endWidth = lineWidth;

            pointCount = 0;
        }
        if (Input.GetMouseButton(0))
        {
            Vector3 mPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Only a changed position adds a point, so holding still does not grow the line; the
            // animator pauses instead.
            if (mPosition == mLastPos)
            {
                mAnimator.speed = 0f;
            }
            else
            {
                mAnimator.speed = 1f;
                line.positionCount = ++pointCount;
                // z is taken from the line's own transform so every point lies in its plane.
                line.SetPosition(pointCount - 1, new Vector3(mPosition.x, mPosition.y, line.transform.position.z));
                mLastPos = mPosition;
                mDragEvent?.Invoke();

                Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));//实例化射线
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
                if (hit)
                {
                    ColiderController coliderCtrl = hit.transform.GetComponent<ColiderController>();
                    if (coliderCtrl != null)
                    {
                        // The count rises on every moving frame over a collider, so one continuous
                        // pass can add several.
                        coliderCtrl.PassNumber++;
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            Finish();
        }
    }

    void Finish()
    {
        if (mDrawCtrl.IsAllPass())
        {
            Debug.Log("全部通过");
        }
        else
        {
            Debug.Log("11111");
        }

        // The clone is destroyed whatever the result, which is only logged; mFinishEvent receives
        // no result.
        Destroy(mDrawCtrl.gameObject);

        mFinishEvent?.Invoke();
    }
}
