using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved state of one level, including the enemy crickets by slot.
/// </summary>
[System.Serializable]
public class GameLevelInfo
{
    /// <summary>
    /// 关卡组ID
    /// </summary>
    public int groupID;

    /// <summary>
    /// 关卡ID
    /// </summary>
    public int levelID;

    /// <summary>
    /// 是否完成
    /// </summary>
    public bool isPass;

    /// <summary>
    /// 看广告次数
    /// </summary>
    public int watchValue;

    /// <summary>
    /// 关卡蛐蛐信息
    /// </summary>
    public Dictionary<int, EnemyCricketInfo> gameLevelCrickets;
}
