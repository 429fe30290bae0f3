/*
 * Configures the ordinary attack. Targeting is fixed, and the config holds optional bullet
 * settings, a damage range and optional effects at the hit point and on the hit unit.
 */
using UnityEngine;


namespace SydaVan.Core
{
    [SkillAttribute("普通攻击", (int)SkillType.NormalAttack,typeof(SkillExecution_NormalAttack))]
    public class SkillConfig_NormalAttack : SkillConfigBase
    {
        protected override string InfoLabel { get; set; } = "普通攻击，对目标单位攻击";

        /// <summary>
        /// Always true, so this attack always uses a fixed target selection.
        /// </summary>
        protected override bool IsFixedTargetSelect
        {
            get { return true; }
        }

        public bool mIsBullet = false;
        public BulletConfig mBulletConfig = new BulletConfig();
        public float mDamageRange = 0f;
        
        public bool IsAttackedPointEffect;
        public EffectConfig mAttackedPointEffect;
        public bool IsAttackedUnitEffect;
        public EffectConfig mAttackedUnitEffect;
    }
}
