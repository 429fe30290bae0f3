/// <summary>
/// 建筑信息
/// </summary>
[System.Serializable]
public class BuildingInfo
{
    /// <summary>
    /// 建筑类型
    /// </summary>
    public BuildingType buildType;

    /// <summary>
    /// 等级
    /// </summary>
    public int level;
}
