namespace SydaVan.Core
{
    public enum EventExecType
    {
        Once,//执行一次
        Interval,//间隔执行
        Event,//事件触发
    }

    /// <summary>
    /// The names are the event keys (ToString and Enum.Parse), so they must not change.
    /// </summary>
    public enum EventTriggerType
    {
        PreCauseDamage,//造成伤害前
        PreReceiveDamage,//受到伤害前
        PostCauseDamage,//造成伤害后
        PostReceiveDamage,//受到伤害后
        PreReceiveAttack,//受到攻击前
        PostReceiveAttack,//受到攻击后
    }

    /// <summary>
    /// 动作类型。Non-zero, because ActionBase caches 0 as "not yet read". The upper-case names
    /// used by EventExecutor alias the ones on the action attributes.
    /// </summary>
    public enum ActionType
    {
        Tag = 1,//添加标签
        GotoTag,//跳转标签
        DelayTime,//延迟时间
        UnitDamage,//造成伤害
        UnitCure,//治疗单位
        UnitAddBuff,//添加Buff
        UnitRemoveBuff,//移除Buff
        PlayAnimation,//播放动画

        TAG = Tag,
        GOTO_TAG = GotoTag,
        DELAY_TIME = DelayTime,
        UNIT_DAMAGE = UnitDamage,
        UNIT_CURE = UnitCure,
        ADD_BUFF = UnitAddBuff,
        REMOVE_BUFF = UnitRemoveBuff,
        PLAY_ANIMATION = PlayAnimation,
    }

    public enum ActionTargetType
    {
        BindUnit,//绑定的单位
        TriggerUnit,//触发的单位
        TargetUnit,//目标单位
    }
}
