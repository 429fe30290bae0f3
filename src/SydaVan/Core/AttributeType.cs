namespace SydaVan.Core
{
    public enum AttributeType
    {
        /// <summary>
        /// Base attributes start at 100; current values start at 1000. Values are implicit, so new
        /// members must be appended to keep numbers stable.
        /// </summary>
        Intelligence = 100,//智力
        Vit,//体力
        Str,//力量
        Agi,//敏捷
        MaxHp,//最大血量
        Bounciness,//弹性系数
        Defense,//防御力
        ShieldValue,//护盾值
        DamageEnhance,//伤害增强
        DamageOffset,//伤害减免
        Power,//最大能量
        EnergyRegen,//能量恢复
        EnergyExpense,//能量消耗
        
        Hp = 1000,//当前血量
        PowerSum,//当前能量
        CounterattackValue,//反击值
        MaxHP,//最大血量
        AttackPower,//攻击力
        CritProbability,//暴击率（百分比）
        CritMultiplier,//暴击伤害加成（百分比）
        Parry,//格挡率（百分比）
        ParryValue,//格挡值
        AttackDesire,//攻击欲望
        
        // Base keys feed the current value at key/10 (see AttributeComponent.Update).
        HpBase = Hp * 10 + 1,
        MaxHPBase = MaxHP * 10 + 1,
        AttackPowerBase = AttackPower * 10 + 1,
        CritProbabilityBase = CritProbability * 10 + 1,
        CritMultiplierBase = CritMultiplier * 10 + 1,
    }
}
