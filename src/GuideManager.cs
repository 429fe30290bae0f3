/*
 * Runs a step-by-step tutorial overlay: each step is a GuideItem that CheckGuide screens against
 * the saved progress and finished groups in UserModel, and AddGuide then shows after an optional
 * delay. ExecGuid places the tip, then shows a circle or rectangle mask, the guide hand or a
 * dialogue, depending on the step's type. A step ends through a matching FinishedCommand, a click,
 * a dialogue click or a drag close enough to the expected one. CurGuideFinished then hides the
 * overlay, saves the next position through ApiHelper and clears mCurGuide. Only one step runs at a
 * time; while mCurGuide is set, new steps and trigger commands are ignored.
 */
using SydaVan.Core;
using SydaVan.UI;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideManager : CustomBehaviour
{
	/// <summary>
	/// 静态引用，只用作Add引导
	/// </summary>
	public static GuideManager Instance;

	/// <summary>
	/// 圆遮罩对象
	/// </summary>
	public GameObject mCricleMaskObject;
	/// <summary>
	/// 矩形遮罩对象
	/// </summary>
	public GameObject mRectMaskObject;

	/// <summary>
	/// 圆遮罩控件
	/// </summary>
	private CircleGuidance mCircleCtrl;
	/// <summary>
	/// 矩形遮罩控件
	/// </summary>
	private RectGuidance mRectCtrl;

	/// <summary>
	/// 提示信息控件
	/// </summary>
	public TipCtrl mTipCtrl;
	/// <summary>
	/// 对话引导控件
	/// </summary>
	public GuideDialogue mDialogueGuideCtrl;
	/// <summary>
	/// 引导手控件
	/// </summary>
	public GuideHand mGuideHand;

	/// <summary>
	/// 操作遮罩
	/// </summary>
	public GameObject mOperationMask;

	/// <summary>
	/// 当前引导
	/// </summary>
	private GuideItem mCurGuide;
	/// <summary>
	/// 当前引导结束命令
	/// </summary>
	private GuideCommand mGuideFinishedCommand;
	/// <summary>
	/// 引导触发命令
	/// </summary>
	private GuideCommand mGuideTriggerCommand;

	private void Awake()
	{
		// Each Awake overwrites the static reference, so the most recently woken instance is the
		// one reached through Instance.
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
		// The mask controls are resolved here, so ExecGuid can only run once Start has happened.
		mCircleCtrl = mCricleMaskObject.GetComponent<CircleGuidance>();
		mRectCtrl = mRectMaskObject.GetComponent<RectGuidance>();
	}

	public void Init()
	{
	}

	/// <summary>
	/// 获取当前引导信息
	/// </summary>
	/// <returns></returns>
	public GuideItem GetCurGuideItem()
	{
		return mCurGuide;
	}

	/// <summary>
	/// 检查是否可以触发当前引导
	/// </summary>
	/// <param name="guideItem"></param>
	/// <returns></returns>
	public bool CheckGuide(GuideItem guideItem)
	{
		//是否正在引导
		if (mCurGuide != null)
		{
			return false;
		}

		//动态表数据检查
		if (guideItem.mGuideData == null)
		{
			Debug.LogError("引导数据不存在:组="+guideItem.mGuideID + ",索引="+guideItem.mGuideIndex);
			return false;
		}

		//检查是否完成的引导
		if (UserModel.Instance.mFinishedGuideGroupList.Contains(guideItem.mGuideID))
		{
			return false;
		}


		//检查前置等级要求
		int curLevel = UserModel.Instance.mGameLevelInfo.levelID;
		// The current level must be strictly above RequireStage: with RequireStage 3, level 3 is
		// rejected and level 4 passes.
		if (guideItem.mGuideData.RequireStage >= curLevel)
		{
			return false;
		}

		//检查前置引导要求
		if (guideItem.mGuideData.RequireGuideGroupID > 0)
		{
			if (!UserModel.Instance.mFinishedGuideGroupList.Contains(guideItem.mGuideData.RequireGuideGroupID))
			{
				return false;
			}
		}


		//检查事件触发要求
		if (guideItem.mTriggerCommand != GuideCommand.None)
		{
			// The trigger recorded by TriggerCommand must equal this step's trigger; steps with no
			// trigger skip this test.
			if (guideItem.mTriggerCommand != mGuideTriggerCommand)
			{
				return false;
			}
		}

		//检查引导否开始
		if (UserModel.Instance.mGuideGroupID == 0 && UserModel.Instance.mGuideIndexID == 0)
		{
			// With no saved progress (group 0, index 0), the first index of any unfinished group
			// may start.
			return guideItem.mGuideIndex == 1;
		}


		// Otherwise only the exact saved group and index may run next.
		return guideItem.mGuideID == UserModel.Instance.mGuideGroupID && guideItem.mGuideIndex == UserModel.Instance.mGuideIndexID;
	}

	/// <summary>
	/// 完成
	/// </summary>
	public void FinishedCommand(GuideCommand com)
	{
		if(mCurGuide == null)
		{
			return;
		}
        // Commands that do not match the running step's finish command are ignored.
        if (mCurGuide.mFinishedCommand != com) return;
        CurGuideFinished();
    }

	/// <summary>
	/// 引导触发
	/// </summary>
	/// <param name="com"></param>
	public void TriggerCommand(GuideCommand com)
	{
		if (mCurGuide != null)
		{
			return;
		}

		// Stored only while idle, and it stays set until another trigger replaces it, so later
		// CheckGuide calls keep seeing it.
		mGuideTriggerCommand = com;
	}

	/// <summary>
	/// 加入引导
	/// </summary>
	/// <param name="guideItem"></param>
	public void AddGuide(GuideItem guideItem)
	{

		if (mCurGuide != null)
		{
			return;
		}
		// mCurGuide is claimed before the data lookup, so a missing-data step still passes through
		// CurGuideFinished and its progress is advanced.
		mCurGuide = guideItem;


		//读取动态表
        var guideData = StaticDataInterface.Guide.GetGuideData(mCurGuide.mGuideID, mCurGuide.mGuideIndex);
        if (guideData == null)
		{
			Debug.LogError("引导数据不存在，跳过引导："+ mCurGuide.mGuideID + "," + mCurGuide.mGuideIndex);
			CurGuideFinished();
			return;
		}

		if (guideItem.mDelayTime > 0)
		{
			// The operation mask blocks input until the delayed start shows the step.
			mOperationMask.SetActive(true);
			StartSchedulerOnce(() =>
			{
				mOperationMask.SetActive(false);
				ExecGuid(guideItem);
			},guideItem.mDelayTime);
		}
		else
		{
			ExecGuid(guideItem);
		}
	}

    void ExecGuid(GuideItem guideItem)
    {
		DataAnalyticsManager.Instance.OnGuideEvent(guideItem.mGuideID, guideItem.mGuideIndex, guideItem.mGuideData.Remark);
        guideItem.mOnGuideStart?.Invoke();

        Static_Guide_t data = guideItem.mGuideData;
			// Cached for DialogClickEvent, which only closes dialogues that have no finish
			// command.
			mGuideFinishedCommand = guideItem.mFinishedCommand;	//当前引导点命令

		//确定tips显示位置
		Vector2 canvasSize = (GetComponent<RectTransform>()).rect.size;
		Vector2 tipPos = Vector2.zero;
		switch (guideItem.mGuideTipsPosition)
		{
			case GuidePosition.Center:
				tipPos = Vector2.zero;
				break;
			case GuidePosition.Top:
				// Offsets are 30% of the canvas height from the centre: a height of 1920 puts the
				// tip at y = 576, or -576 for Bottom.
				tipPos = new Vector2(0, canvasSize.y * 0.3f);
				break;
			case GuidePosition.Bottom:
				tipPos = new Vector2(0, canvasSize.y * -0.3f);
				break;
		}
		mTipCtrl.Init(data.Tip, tipPos);


		//界面引导
		switch (guideItem.mGuideType)
		{
			case GuideType.Click:
				//遮罩显示
				mRectMaskObject.SetActive(guideItem.mGuideShape == GuideShape.Rect);
				mCricleMaskObject.SetActive(guideItem.mGuideShape == GuideShape.Circle);

				if (guideItem.mGuideShape == GuideShape.Circle)
				{
					mCircleCtrl.Init(guideItem.mClickImage);
					// Click steps always dim the screen with a 60% black mask.
					mCircleCtrl.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
				}
				else
				{
					mRectCtrl.Init(guideItem.mClickImage);
					mRectCtrl.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
				}

				//引导手显示
				//引导提示动画
				mGuideHand.StartClickGuide(guideItem);

				//额外处理点击，完成当前引导
				if (guideItem.mFinishedCommand == GuideCommand.None)
				{
					//如果点的是全屏的话，直接给遮罩和引导手加事件即可
					if (guideItem.mClickGuideContineType == GuideContinueType.ClickAll)
					{
						// For ClickAll, the full-screen operation mask takes the click, so a tap
						// anywhere ends the step.
						mOperationMask.SetActive(true);
						EventTriggerListener.GetListener(mOperationMask).onClick += ClickEvent;
					}
					//如果给顶层加，顶层会挡住下方事件
					else if (guideItem.mClickGuideContineType == GuideContinueType.ClickGuideElement)
					{
						// For ClickGuideElement, the listener goes on the highlighted element
						// itself, so its own click still reaches it.
						EventTriggerListener.GetListener(guideItem.mClickImage.gameObject).onClick += ClickEvent;
					}
				}
				break;
			case GuideType.Dialogue:
				mDialogueGuideCtrl.Init(data.Tip, tipPos, guideItem.mIsMaskBlack);
				break;
			case GuideType.Draw:
				mRectMaskObject.SetActive(guideItem.mGuideShape == GuideShape.Rect);
				mCricleMaskObject.SetActive(guideItem.mGuideShape == GuideShape.Circle);

				if (guideItem.mGuideShape == GuideShape.Circle)
				{
					mCircleCtrl.Init(guideItem.mClickImage);
					// Draw steps use a dim mask only when mIsMaskBlack is set and are otherwise
					// fully transparent.
					mCircleCtrl.GetComponent<Image>().color = guideItem.mIsMaskBlack ? new Color(0, 0, 0, 0.6f) : new Color(0, 0, 0, 0);
				}
				else
				{
					mRectCtrl.Init(guideItem.mClickImage);
					mRectCtrl.GetComponent<Image>().color = guideItem.mIsMaskBlack ? new Color(0, 0, 0, 0.6f) : new Color(0, 0, 0, 0);
				}

				//引导手显示
				//引导提示动画
				mGuideHand.StartDrawGuide(guideItem);
				// Completion is judged in EndDragEvent when the drag on the highlighted element
				// ends.
				EventTriggerListener.GetListener(guideItem.mClickImage.gameObject).onEndDrag += EndDragEvent;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 当前引导结束
	/// </summary>
	private void CurGuideFinished()
	{
		// The overlay is torn down before the null check, so a call with no running step still
		// hides everything.
		mOperationMask.SetActive(false);
		mRectMaskObject.SetActive(false);
		mCricleMaskObject.SetActive(false);
		mTipCtrl.Close();
		mGuideHand.EndGuide();
		if (mCurGuide == null)
		{
			return;
		}

		//获取是否下一组引导
		if (StaticDataInterface.Guide.IsFinishGuide(mCurGuide.mGuideID, mCurGuide.mGuideIndex))
		{
			// After the last index of a group, the group is marked finished and progress resets to
			// (0, 0), letting any group's first index start next.
			ApiHelper.AddFinishedGuideGroupID(mCurGuide.mGuideID);
			ApiHelper.RefreshGuide(0, 0);
		}
		else
		{
			// Otherwise the next index of the same group is saved: group 5 index 2 becomes (5, 3).
			int guideID = mCurGuide.mGuideIndex + 1;
			ApiHelper.RefreshGuide(mCurGuide.mGuideID, guideID);
		}

        mCurGuide.mOnGuideEnd?.Invoke();

        //清除引用
        mCurGuide = null;
	}

	/// <summary>
	/// 对话点击事件
	/// </summary>
	public void DialogClickEvent()
	{
		//当前引导存在
		if (mCurGuide == null)
		{
			return;
		}

		//当前引导没有点击完成引导命令
		if (mGuideFinishedCommand != GuideCommand.None)
		{
			return;
		}

		//当前引导非对话
		if (mCurGuide.mGuideType != GuideType.Dialogue)
		{
			return;
		}

		mDialogueGuideCtrl.Close();
		AudioManager.Instance.PlayDefaultClickSound();

		CurGuideFinished();
	}

	private void ClickEvent(GameObject go,BaseEventData eventData)
	{
		// The handler and the listener component are removed so a later step does not fire this
		// completion again.
		EventTriggerListener.GetListener(go).onClick -= ClickEvent;
		if (go.GetComponent<EventTriggerListener>() != null)
		{
			Destroy(go.GetComponent<EventTriggerListener>());
		}
		if (mCurGuide.mIsTempArea)
		{
			// Temporary click areas are hidden once used.
			go.SetActive(false);
		}

		CurGuideFinished();
		AudioManager.Instance.PlayDefaultClickSound();
	}

	private void EndDragEvent(GameObject go, BaseEventData eventData)
	{
		if(mCurGuide == null)
		{
			return;
		}
		if (mCurGuide.mGuideType != GuideType.Draw)
		{
			return;
		}

		PointerEventData ped = eventData as PointerEventData;
		// Screen-space drag made by the user, from press to release.
		var bDragVector2 = ped.position - ped.pressPosition; 
		var aDragVector3 = mCurGuide.mDrawEnd.transform.position - mCurGuide.mDrawStart.transform.position;
		var screenSize = mCurGuide.mDrawEnd.GetComponentInParent<Canvas>().transform.GetComponent<RectTransform>().sizeDelta;
		// When the canvas width is about 1080, the expected vector is scaled by height / 1920: a
		// 2340-high canvas gives a factor of 1.21875.
		if (Mathf.Approximately(screenSize.x, 1080))
        {
			aDragVector3 *= screenSize.y / 1920;
		}
		// This is the distance between the expected and actual drag vectors, in pixels, not an
		// angle; the step ends only when it is under 90.
		float angle = Vector2.Distance(aDragVector3, bDragVector2);
		Debug.Log(angle);
		if (angle < 90)
		{
			EventTriggerListener.GetListener(go).onEndDrag -= EndDragEvent;
			if(go.GetComponent<EventTriggerListener>() != null )
			{
				Destroy(go.GetComponent<EventTriggerListener>());
			}
			if (mCurGuide.mIsTempArea)
			{
				go.SetActive(false);
			}
			CurGuideFinished();
		}
	}

}
