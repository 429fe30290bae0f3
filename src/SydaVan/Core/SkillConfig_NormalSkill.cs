/*
 * Holds the settings for a normal skill that SkillExecution_NormalSkill reads: an optional bullet,
 * the damage radius, type and value, two delays in seconds, and hit effects that each need their
 * bool flag set before they are shown.
 */
namespace SydaVan.Core
{
    //普通技能
    [Skill("普通技能", 1, typeof(SkillExecution_NormalSkill))]
    public class SkillConfig_NormalSkill : SkillConfigBase
    {
        protected override string InfoLabel { set; get; } = "普通技能，对目标单位或坐标点释放技能，造成单体或范围伤害";
        public bool mIsBullet;
        public BulletConfig mBulletConfig = new BulletConfig();
        /// <summary>
        /// Zero or less means no area: only the input target is hit, and only when the bullet
        /// config auto-aims.
        /// </summary>
        public float mDamageRange;
        public DamageType mDmageType;
        public NumberValue mDmageValue = new NumberValue();

        //延迟目标检测时间
        public float mTargetCheckDelayTime;

        //延迟生效时间
        public float mDamageAffectDelayTime;

        //表现屏蔽
        public bool IsAttackedPointEffect = false;
        public EffectConfig mAttackedPointEffect;
        public bool IsAttackedUnitEffect = false;
        public EffectConfig mAttackedUnitEffect;
    }
}
