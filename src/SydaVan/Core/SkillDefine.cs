namespace SydaVan.Core
{
    /// <summary>
    /// Orders of the SkillAttribute on each config; the literal orders used elsewhere (NormalSkill
    /// 1, ShockWave 2, TuJi 3, CricketDoubleAttack 6, AddBuff 7) keep their slots.
    /// </summary>
    public enum SkillType
    {
        NormalAttack = 0,//普通攻击
        NormalSkill = 1,//普通技能
        ShockWave = 2,//冲击波
        TuJi = 3,//突击
        DeadSkill = 4,//亡语
        Momentum = 5,//气势
        CricketDoubleAttack = 6,//蛐蛐连击
        AddBuff = 7,//施加buff
    }

    /// <summary>
    /// Int constants, since SkillAttribute takes the order as an int.
    /// </summary>
    public static class ESkill
    {
        public const int CricketNormalAttack = 8;//蛐蛐普攻
    }

    public enum SkillTargetSelectType
    {
        Unit,//单位
        Point,//坐标点
        Self,//自身
        NoTarget,//无目标
    }

    public enum SkillSpellType
    {
        Initiative,//主动
        Passive,//被动
    }

    public enum DamageType
    {
        Physical,//物理伤害
        Magic,//魔法伤害
    }

    public enum DamageRangeType
    {
        Single,//单体
        Circle,//圆形
        Sector,//扇形
        Rectangle,//矩形
        Direction,//方向
    }

    public enum AttackTargetType
    {
        Unit,//单位
        Position,//位置
    }

    public enum PostionType
    {
        InputPosition,//输入的位置
        UnitPosition,//单位的位置
    }

    public enum NumberValueType
    {
        ConstantNumber,//常数
        BuiltInFormula,//内置公式
    }

    public enum BuiltInFormulaType
    {
        S1,//技能参数1
        S1Xa1_S2Xa2,//技能参数1*a1+技能参数2*a2
    }
}
