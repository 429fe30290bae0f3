/*
 * Lets the player draw a stroke over invisible collider targets and counts how often the stroke
 * crosses each one. Pointer down clears the line and records the first point. Each drag event
 * appends a world point, redraws the LineRenderer and raycasts under the pointer; any
 * ColiderController hit has its PassNumber raised. Pointer up asks the DrawWidgetCtrl created in
 * Start whether all targets are passed, and logs the result. Start must run first, because Finish
 * reads mDrawCtrl.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class ColiderController : MonoBehaviour
{
    private int _passNumber;

    public int PassNumber
    {
        get
        {
            return _passNumber;
        }

        set
        {
            _passNumber = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Alpha 0 hides the sprite, but its collider still takes 2D raycasts. A missing
        // SpriteRenderer makes GetComponent return null, and this line then throws.
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
public class DrawLineController : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerUpHandler, IPointerDownHandler
{
    public Camera mCamera;
    public GameObject mDrawObject;
    public LineRenderer lineRender;
    public Canvas canvas;
    private float canvasScaler;
    Vector3 value;
    List<Vector3> linePos = new List<Vector3>();

    DrawWidgetCtrl mDrawCtrl;
    void Start()
    {
        // Read once at start, so later canvas rescaling is not reflected in InputConvert.
        canvasScaler = canvas.transform.localScale.x;
        lineRender.startWidth = 0.08f;
        lineRender.endWidth = 0.08f;
        StartDraw();
    }

    private void DrawLine()
    {
        lineRender.positionCount = linePos.Count;
        lineRender.SetPositions(linePos.ToArray());

    }

    Vector3 InputConvert(Vector3 _vec)
    {
        value.z = 1;
        // Centers screen coordinates and scales them. For example, with a width of 1920 and a
        // scale of 0.01, x = 1920 gives (1920 - 960) * 0.01 = 9.6.
        value.x = (_vec.x - Screen.width / 2f) * canvasScaler;
        value.y = (_vec.y - Screen.height / 2f) * canvasScaler;
        return value;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        lineRender.positionCount = 0;
        linePos.Clear();
        Vector3 vec2 = mCamera.ScreenToWorldPoint(eventData.position);
        // z is replaced by the line renderer's own z, so every point lies in the line's plane.
        linePos.Add(new Vector3(vec2.x, vec2.y, lineRender.transform.position.z));

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Finish();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 vec2 = mCamera.ScreenToWorldPoint(eventData.position);
        linePos.Add(new Vector3(vec2.x, vec2.y, lineRender.transform.position.z));
        lineRender.positionCount = linePos.Count;
        lineRender.SetPositions(linePos.ToArray());
        // The screen point becomes a ray, and Physics2D.Raycast along it finds the 2D collider
        // under the pointer.
        Ray ray = mCamera.ScreenPointToRay(new Vector3(eventData.position.x, eventData.position.y, 0));
        RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction);
        // A RaycastHit2D converts to false when nothing was hit.
        if (!hitInfo)
        {
            return;
        }
        ColiderController controller = hitInfo.transform.GetComponent<ColiderController>();
        if (controller != null)
        {
            // Raised on every drag event while over the collider, so a slow stroke adds more than
            // a fast one.
            controller.PassNumber++;
        }


    }

    private void StartDraw()
    {
        foreach (Transform item in transform)
        {
            // Destroy is deferred to the end of the frame, so old children still exist when the
            // new item is created.
            GameObject.Destroy(item.gameObject);
        }
        GameObject drawItem = GameObject.Instantiate(mDrawObject);
        drawItem.transform.SetParent(transform);
        drawItem.transform.localPosition = Vector3.zero;
        drawItem.transform.localScale = Vector3.one;
        mDrawCtrl = drawItem.GetComponent<DrawWidgetCtrl>();
        // Finish later queries this instance, so StartDraw must have run before any pointer-up.
        mDrawCtrl.InitItem();
    }

    private void Finish()
    {
        if (mDrawCtrl.IsAllPass())
        {
            Debug.Log("全部通过");
        }
        else
        {
            Debug.Log("11111");
        }
    }
}
