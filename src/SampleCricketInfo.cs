/// <summary>
/// Per-species tally of catches and fight results.
/// </summary>
[System.Serializable]
public class SampleCricketInfo
{
    /// <summary>
    /// 蛐蛐ID
    /// </summary>
    public string ID;

    /// <summary>
    /// 抓到的次数
    /// </summary>
    public int catchTimes;

    /// <summary>
    /// 胜利的次数
    /// </summary>
    public int winTimes;

    /// <summary>
    /// 失败的次数
    /// </summary>
    public int loseTimes;

    /// <summary>
    /// 连续赢的次数
    /// </summary>
    public int continuousWinTimes;
}
