using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current task with its progress and reward gold; a completed task is claimed here,
/// which moves on to the next task.
/// </summary>
public class TaskDialog: BaseDialog
{
    public Text mTaskDes;
    public Text mTaskProgress;
    public Text mRewardGold;

    private void Start()
    {
        InitUI();
    }
    private void Update()
    {

    }

    private void InitUI()
    {
        var staticData = StaticDataInterface.Task.GetTask(UserModel.Instance.mTaskInfo.taskID);
        if (staticData == null)
        {
            return;
        }
        mTaskDes.text = staticData.Des;
        // Task type 2 is shown as a 0/1 or 1/1 flag, as on the main screen.
        if (staticData.TaskType == 2)
        {
            mTaskProgress.text = UserModel.Instance.mTaskInfo.taskStatus == TaskStatus.Complete ? "1/1" : "0/1";
        }
        else
        {
            mTaskProgress.text = UserModel.Instance.mTaskInfo.curTimes + "/" + staticData.FinishCondition;
        }
        mRewardGold.text = staticData.RewardGold.ToString();
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        if (parameter == "close")
        {
            DialogManager.Instance.DestroyDialog(this);
        }
        else if (parameter == "reward")
        {
            ApiHelper.RecciveTaskReward((int errCode) =>
            {
                if (errCode != 0)
                {
                    return;
                }
                DialogManager.Instance.AddTipDialog("领取奖励成功");
                InitUI();
            });
        }
    }
}
