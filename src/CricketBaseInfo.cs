/// <summary>
/// 蛐蛐实时数据，重载临时数据进状态
/// </summary>
public class CricketProperty
{
    /// <summary>
    /// 当前血量
    /// </summary>
    public int curHp;

    /// <summary>
    /// 最大血量
    /// </summary>
    public int maxHp;

    /// <summary>
    /// 当前攻击
    /// </summary>
    public int curAttack;

    /// <summary>
    /// 当前气势
    /// </summary>
    public int curMomentum;

    /// <summary>
    /// Field-by-field copy so later changes to one object leave the other unchanged.
    /// </summary>
    public CricketProperty Copy()
    {
        return new CricketProperty() { curHp = curHp, maxHp = maxHp, curAttack = curAttack, curMomentum = curMomentum };
    }
}


/// <summary>
/// Shared stored stats for player and enemy crickets; GetRealData returns the stats used in fights.
/// </summary>
[System.Serializable]
public class CricketBaseInfo
{
    /// <summary>
    /// 蛐蛐ID
    /// </summary>
    public string ID;

    /// <summary>
    /// 蛐蛐唯一ID
    /// </summary>
    public long UID;

    #region 蛐蛐属性

    /// <summary>
    /// 最大生命值
    /// </summary>
    public int maxHp;

    /// <summary>
    /// 当前生命值
    /// </summary>
    public int curHp;

    /// <summary>
    /// 最大战龄
    /// </summary>
    public int maxFightAge;

    /// <summary>
    /// 当前战龄
    /// </summary>
    public int curFightAge;

    /// <summary>
    /// 当前攻击力
    /// </summary>
    public int curAttack;

    /// <summary>
    /// 当前气势
    /// </summary>
    public int curMomentum;

    /// <summary>
    /// 真实的属性，调用地方需要添加非空判断
    /// </summary>
    /// <returns>如果是我的蛐蛐返回蛐蛐状态 如果是敌人蛐蛐返回null</returns>
    public virtual CricketProperty GetRealData()
    {
        // The base class has no derived stats, so callers must check for null.
        return null;
    }

    #endregion
}

/// <summary>
/// 我的蛐蛐信息
/// </summary>
[System.Serializable]
public class MyCricketInfo : CricketBaseInfo
{
    #region 统计数据

    /// <summary>
    /// 胜利场次
    /// </summary>
    public int winTimes;

    /// <summary>
    /// 失败场次
    /// </summary>
    public int loseTimes;

    /// <summary>
    /// 连续获胜场次
    /// </summary>
    public int continuousWinTimes;

    #endregion

    /// <summary>
    /// 在热卖市场
    /// </summary>
    public bool isOnShop;

    /// <summary>
    /// 自己上架开始倒计时
    /// </summary>
    public int sellDownTime;

    /// <summary>
    /// 未补充战龄(标记一次战龄恢复后就先滴血，补充战龄需在主界面)
    /// </summary>
    public bool isRecoveFightAge;

    /// <summary>
    /// 真实属性
    /// </summary>
    [System.NonSerialized]
    private CricketProperty cricketProperty;

    /// <summary>
    /// 真实的属性
    /// </summary>
    /// <returns>如果是我的蛐蛐返回蛐蛐状态 如果是敌人蛐蛐返回null</returns>
    public override CricketProperty GetRealData()
    {
        // Building-boosted stats are computed once and cached; call ClearCacheData after building
        // levels or base stats change.
        if (cricketProperty == null)
        {
            cricketProperty = new CricketProperty();
            cricketProperty.maxHp = GameFunction.GetMyCricketHp(UID, true);
            cricketProperty.curAttack = GameFunction.GetMyCricketAttack(UID);
            cricketProperty.curMomentum = GameFunction.GetMyCricketMomentum(UID);
        }
        //当前血量会变要重写一下
        cricketProperty.curHp = curHp;
        // Returns the cached instance itself, so callers who modify it change the cache.
        return cricketProperty;
    }

    /// <summary>
    /// Forces the next GetRealData call to recompute from current building levels.
    /// </summary>
    public void ClearCacheData()
    {
        cricketProperty = null;
    }
}

/// <summary>
/// 敌人蛐蛐信息
/// </summary>
[System.Serializable]
public class EnemyCricketInfo : CricketBaseInfo
{
    /// <summary>
    /// Enemies get no building bonus; a new object is built on each call.
    /// </summary>
    public override CricketProperty GetRealData()
    {
        return new CricketProperty()
        {
            maxHp = maxHp,
            curHp = curHp,
            curAttack = curAttack,
            curMomentum = curMomentum
        };
    }
}
