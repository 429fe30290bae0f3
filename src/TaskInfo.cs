/// <summary>
/// Saved progress of one task.
/// </summary>
[System.Serializable]
public class TaskInfo {

    /// <summary>
    /// 任务ID
    /// </summary>
    public int taskID;

    /// <summary>
    /// 已完成次数
    /// </summary>
    public int curTimes;

    /// <summary>
    /// 任务状态
    /// </summary>
    public TaskStatus taskStatus;
}
