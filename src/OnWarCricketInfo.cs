/// <summary>
/// 上阵的蛐蛐信息
/// </summary>
[System.Serializable]
public class OnWarCricketInfo
{
    /// <summary>
    /// 蛐蛐位置
    /// </summary>
    public int index;

    /// <summary>
    /// 蛐蛐唯一ID
    /// </summary>
    public long UID;

    /// <summary>
    /// 战斗结果
    /// </summary>
    public FightCricketResult fightResult;

    /// <summary>
    /// 战斗损失的血量
    /// </summary>
    public int bloodLoss;

    /// <summary>
    /// 防止拉杆
    /// </summary>
    public bool isPrevent;
}
