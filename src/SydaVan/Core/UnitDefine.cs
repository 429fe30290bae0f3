using System;

namespace SydaVan.Core
{
    /// <summary>
    /// 阵营。Flags, so a skill can affect both sides at once.
    /// </summary>
    [Flags]
    public enum GroupType
    {
        None = 0,
        SelfTeam = 1 << 0,//自己的队伍
        EnemyTeam = 1 << 1,//敌人的队伍

        FriendSide = SelfTeam,//友方
        OppoSide = EnemyTeam,//敌方
    }

    /// <summary>
    /// 状态类型。Every member is one bit with no aliases: UnitEntity counts each GetValues entry.
    /// </summary>
    [Flags]
    public enum StatusType
    {
        None = 0,
        MoveForbid = 1 << 0,//禁止移动
        AttackForbid = 1 << 1,//禁止攻击
        SkillForbid = 1 << 2,//禁止技能
        ImmuneDamage = 1 << 3,//伤害免疫
    }

    /// <summary>
    /// 行为类型。Non-zero, because BehaviorBase caches 0 as "not yet read".
    /// </summary>
    [Flags]
    public enum BehaviorType
    {
        Patrol = 1 << 0,//巡逻
        KeepDistance = 1 << 1,//保持距离
        Attack = 1 << 2,//普通攻击
        MoveByDirection = 1 << 3,//按方向移动
        MoveToPosition = 1 << 4,//移动到位置
        MoveToTarget = 1 << 5,//移动到目标
        Parry = 1 << 6,//格挡
        ReleaseSkill = 1 << 7,//释放技能
        Repel = 1 << 8,//击退
        Avoid = 1 << 9,//躲避
    }

    public enum AnimationType
    {
        Idle,//待机
        Move,//移动
        Attack,//攻击
        ReleaseSkill,//释放技能
        Dead,//死亡
    }

    /// <summary>
    /// 绑点类型。Any point without its own bone falls back to the root object.
    /// </summary>
    public enum ViewPointType
    {
        Root,//根节点
        BulletLaunch,//子弹发射点
        Attack,//攻击点
        SelfDirection,//自身朝向
    }

    /// <summary>
    /// 特效层级: the value is the world z of a free-standing effect. Units sit at -6 and -7.
    /// </summary>
    public enum LayerOrder
    {
        Ground = 0,//地面
        BelowUnit = -5,//单位之下
        AboveUnit = -8,//单位之上
    }

    public enum EffectDirectionType
    {
        None,//不设置
        CreatorDirection,//创建者朝向
        TargetDirection,//目标朝向
        FromCreatorToTarget,//创建者指向目标
    }

    public enum DirectionType
    {
        SelfDirection,//自身朝向
        TargetDirection,//目标方向
    }

    public enum PatrolType
    {
        Auto,//自动巡逻
        Path,//路径巡逻
    }

    public enum AIConditionType
    {
        TargetNull = 1,//目标是否为空
        TargetDist,//目标距离
        EnnemyDist,//敌人距离

        EnemyDist = EnnemyDist,
    }

    public enum JudgeType
    {
        GT,//大于
        LT,//小于
        E,//等于
        GTE,//大于等于
        LTE,//小于等于
        NE,//不等于
    }

    public enum OperatorType
    {
        INCREASE,//加
        REDUCE,//减
        MULTIPLY,//乘
        DIVIDE,//除
        EQUAL,//赋值
        MODULO,//取模
    }
}
