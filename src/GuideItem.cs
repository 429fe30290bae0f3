using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Serializable so that GuideCtrl's list can be edited in the inspector.
/// </summary>
[System.Serializable]
public class GuideItem
{
    public string mRemark;
    public string mTips;

    /// <summary>
    /// 前置引导组，为0不检查前置引导组
    /// </summary>
    public int mRequireGuideGroupID;

    /// <summary>
    /// 前置引导进度，小于此进度触发此引导
    /// </summary>
    public int mRequireStage;

    /// <summary>
    /// 引导触发指令
    /// </summary>
    public GuideCommand mTriggerCommand;

    /// <summary>
    /// 引导完成指令
    /// </summary>
    public GuideCommand mFinishedCommand;

    /// <summary>
    /// 指令触发后延时引导
    /// </summary>
    public float mDelayTime;

    /// <summary>
    /// 引导类型
    /// </summary>
    [Space(20)]
    public GuideType mGuideType; 

    /// <summary>
    /// 引导形状(高亮区域)
    /// </summary>
    public GuideShape mGuideShape;

    /// <summary>
    /// 需要高亮的object，没有需要高亮的组件置空
    /// </summary>
    public Image mClickImage;

    /// <summary>
    /// 是否动态获取mClickImage（注意：会影响mClickImage是否显示，是否在屏幕内，如果为true则无视mClickImage设置）
    /// </summary>
    public bool mIsTempArea;

    /// <summary>
    /// 引导中是否要把界面黑掉
    /// </summary>
    public bool mIsMaskBlack;

    /// <summary>
    /// 关闭引导面板的方式
    /// </summary>
    public GuideContinueType mClickGuideContineType;

    /// <summary>
    /// 手指的角度
    /// </summary>
    public int mHandAngle;

    /// <summary>
    /// 手的偏移
    /// </summary>
    public Vector2 mHandOffset;

    /// <summary>
    /// 连线的开始
    /// </summary>
    public GameObject mDrawStart;

    /// <summary>
    /// 连线的结束
    /// </summary>
    public GameObject mDrawEnd;

    /// <summary>
    /// 是否显示手
    /// </summary>
    public bool mIsShowHand = true;

    /// <summary>
    /// 对话显示位置
    /// </summary>
    public GuidePosition mGuideTipsPosition = GuidePosition.Center;

    /// <summary>
    /// 引导开始的回调
    /// </summary>
    public UnityEvent mOnGuideStart;

    /// <summary>
    /// 引导结束的回调
    /// </summary>
    public UnityEvent mOnGuideEnd;


    /// <summary>
    /// Loaded on first access and then cached. Changing mGuideID or mGuideIndex afterwards does not
    /// refresh it. A null result is looked up again on every access.
    /// </summary>
    public Static_Guide_t mGuideData
    {
        get
        {
            if (_guideData == null)
            {
                _guideData = StaticDataInterface.Guide.GetGuideData(mGuideID, mGuideIndex);
            }
            return _guideData;
        }
    }

    /// <summary>
    /// 引导表ID
    /// </summary>
    public int mGuideID = 1;

    /// <summary>
    /// 引导组下的第几步
    /// </summary>
    public int mGuideIndex = 1;


    private IEnumerable<int> SelectGroupType()
    {
        return new List<int>();
    }

    public void OnGroupChanged()
    {
    }

    private IEnumerable<int> SelectIndex()
    {
        return new List<int>();
    }

    private Static_Guide_t _guideData;

    private bool Is_ShowClickImage
    {
        get
        {
            // The click area is used only by Click and Draw steps.
            return mGuideType == GuideType.Click || mGuideType == GuideType.Draw;
        }
    }

    /// <summary>
    /// 是否显示黑屏
    /// </summary>
    private bool Is_MaskBlack
    {
        get
        {
            // This value depends only on mGuideType and ignores the mIsMaskBlack field.
            return mGuideType == GuideType.Draw || mGuideType == GuideType.Dialogue;
        }
    }

    private bool Is_ShowHandDetail
    {
        get
        {
            // Hand details apply only to Click steps that also have mIsShowHand set.
            return mGuideType == GuideType.Click && mIsShowHand;
        }
    }
}
