using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 矩形引导效果
/// </summary>
public class RectGuidance : BaseGuidance
{

    /// <summary>
    /// 收缩时间
    /// </summary>
    public float shrinkTime = 0.3f;

    /// <summary>
    /// 横向缩放速度
    /// </summary>
    private float shrinkVelocityX = 0f;
    /// <summary>
    /// 纵向缩放速度
    /// </summary>
    private float shrinkVelocityY = 0f;

    /// <summary>
    /// The rectangle starts at the largest offsets, then Update shrinks it toward the target's
    /// half width and half height.
    /// </summary>
    public override void Init(Image target)
    {
        base.Init(target);
        material.SetFloat("_SliderX", currentOffsetX);
        material.SetFloat("_SliderY", currentOffsetY);
    }

    void Update()
    {
        //偏移 目标 缩放速度 缓冲时间
        var offsetX = Mathf.SmoothDamp(currentOffsetX, targetOffsetX, ref shrinkVelocityX, shrinkTime);
        var offsetY = Mathf.SmoothDamp(currentOffsetY, targetOffsetY, ref shrinkVelocityY, shrinkTime);

        if (!Mathf.Approximately(offsetX, currentOffsetX))
        {
            currentOffsetX = offsetX;
            material.SetFloat("_SliderX", currentOffsetX);
        }

        if (!Mathf.Approximately(offsetY, currentOffsetY))
        {
            currentOffsetY = offsetY;
            material.SetFloat("_SliderY", currentOffsetY);
        }

    }
}
