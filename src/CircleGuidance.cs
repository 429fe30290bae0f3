using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 圆形引导效果
/// </summary>
public class CircleGuidance : BaseGuidance
{

    /// <summary>
    /// 收缩时间
    /// </summary>
    public float shrinkTime = 0.3f;

    /// <summary>
    /// 初始化半径
    /// </summary>
    private float initSlider;
    /// <summary>
    /// 缩放速度
    /// </summary>
    private float shrinkVelocity = 0f;

    /// <summary>
    /// The circle starts at the largest radius, then Update shrinks it toward targetRadius.
    /// </summary>
    public override void Init(Image target)
    {
        base.Init(target);
        //记录最初始的半径
        initSlider = currentRadius;
        material.SetFloat("_Slider", currentRadius);
    }

    void Update()
    {
        //半径 目标 缩放速度 缓冲时间
        var scale = Mathf.SmoothDamp(currentRadius, targetRadius, ref shrinkVelocity, shrinkTime);

        // The material is written only while the radius is still changing.
        if (!Mathf.Approximately(scale, currentRadius))
        {
            currentRadius = scale;
            material.SetFloat("_Slider", currentRadius);
        }

    }
}
