/*
 * Measures a target Image in the coordinates of the object named "Canvas" and passes its centre to
 * the material on this object's own Image. Init stores half width, half height and half diagonal
 * as target values, and the distances from that centre to the canvas corners as current values;
 * CircleGuidance then eases currentRadius towards targetRadius.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 所有材质引导的抽象
/// </summary>
public class BaseGuidance : MonoBehaviour
{

    protected Image target;
    protected Vector4 center;
    protected Vector3[] corners = new Vector3[4];
    protected Material material;
    /// <summary>
    /// 不透明区域穿透事件
    /// </summary>
    private GuidanceEventPenetrate eventPenetrate;
    /// <summary>
    /// 目标横向偏移
    /// </summary>
    protected float targetOffsetX = 0f;
    /// <summary>
    /// 目标纵向偏移
    /// </summary>
    protected float targetOffsetY = 0f;
    /// <summary>
    /// 当前横向偏移
    /// </summary>
    protected float currentOffsetX;
    /// <summary>
    /// 当前纵向偏移
    /// </summary>
    protected float currentOffsetY;
    /// <summary>
    /// 当前半径
    /// </summary>
    protected float currentRadius;
    /// <summary>
    /// 目标半径
    /// </summary>
    protected float targetRadius;
    /// <summary>
    /// 初始化函数
    /// </summary>

    public virtual void Init(Image target)
    {

        this.target = target;
        eventPenetrate = GetComponent<GuidanceEventPenetrate>();
        if (eventPenetrate != null)
        {
            eventPenetrate.SetTargetImage(target);
        }
        var canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        //左下角 右下角 左上角 右上角
        target.rectTransform.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so 0 to 3 is the
        // bottom edge and this is half the width; 0 to 1 gives half the height and 0 to 2 the half
        // diagonal. A 200 by 100 target gives 100, 50 and about 111.8.
        targetOffsetX = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[3])) / 2;
        targetOffsetY = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[1])) / 2;
        targetRadius = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[2])) / 2;


        // Midpoint of the target in world space, taken from the corners before they are
        // overwritten with the canvas corners below.
        var LeftX = corners[0].x + (corners[3].x - corners[0].x) / 2;
        var LeftY = corners[0].y + (corners[1].y - corners[0].y) / 2;
        var LeftCenterWorld = new Vector3(LeftX, LeftY, 0);

        //左边屏幕坐标
        var angle1 = WorldToCanvasPos(canvas, LeftCenterWorld);
        var centerPos = new Vector4(angle1.x, angle1.y, 0, 0);

        // The Image on this object, not the target, carries the highlight material.
        material = transform.GetComponent<Image>().material;
        material.SetVector("_Center", centerPos);

        var canvasRect = canvas.transform as RectTransform;
        if (canvasRect != null)
        {
            canvasRect.GetWorldCorners(corners);
            for (var i = 0; i < corners.Length; i++)
            {
                //计算横向偏移量
                if (i % 2 == 0)
                {
                    currentOffsetX = Mathf.Max(
                        Vector3.Distance(WorldToCanvasPos(canvas, corners[i]), angle1),
                        currentOffsetX);
                }
                else
                {
                    currentOffsetY = Mathf.Max(
                        Vector3.Distance(WorldToCanvasPos(canvas, corners[i]), angle1),
                        currentOffsetY);
                }
            }
            foreach (var corner in corners)
            {
                // Largest distance from the target centre to any canvas corner, so a circle of
                // this radius around the centre covers the whole canvas.
                currentRadius = Mathf.Max(
                    Vector3.Distance(
                        WorldToCanvasPos(canvas, corner), angle1),
                    currentRadius);
            }
        }
    }

    /// <summary>
    /// 屏幕世界坐标转换到UGUI是界面坐标
    /// </summary>
    private Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        // The world position is passed as a screen point, with the Camera component on the canvas
        // object, if any, as the event camera.
        Vector2 result;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            world, canvas.GetComponent<Camera>(), out result);
        return result;
    }
}
