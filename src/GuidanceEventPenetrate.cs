/*
 * Filters raycasts on its own object: a point inside the target Image's rect counts as a miss, so
 * the event passes through this object there, while any other point, or no target at all, counts
 * as a hit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///用于自定义事件穿透的Monobehaviour
///绑定在应该忽略穿透的父对象上
/// </summary>
public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image targetImage;

    /// <summary>
    /// 设置子对象穿透，父对象忽略的Image
    /// </summary>
    public void SetTargetImage(Image target)
    {
        targetImage = target;
    }

    /// <summary>
    /// 重写是否Raycast得到否目标方法
    /// 如果点在SetTargetImage中设置的Image上就不再反馈Raycast到此对象
    /// </summary>
    /// <param name="sp">射线穿透的屏幕位置</param>
    /// <param name="eventCamera">渲染Canvas画布的Camera</param>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (targetImage == null)
        {
            return true;
        }

        RectTransform rect = targetImage.rectTransform;
        // Unity expects a null camera here for a Screen Space Overlay canvas.
        bool isInside = RectTransformUtility.RectangleContainsScreenPoint(rect, sp, eventCamera);
        //如果点在target的区域内，返回false告知Graphic的事件系统忽略此对象
        return !isInside;
    }
}
