/*
 * Settings for the add-buff skill, read by SkillExecution_AddBuff: the buff to attach, its
 * lifetime, and optional effects at the caster and on the target.
 */
namespace SydaVan.Core
{
    [Skill("施加buff", 7, typeof (SkillExecution_AddBuff))]
    public class SkillConfig_AddBuff : SkillConfigBase
    {
        public BuffDataObject mAddBuff;
        /// <summary>
        /// Copied unchanged into the buff's mLifeTime.
        /// </summary>
        public float mContinueTime = -1;
        public bool IsAttackedPointEffect;
        public EffectConfig mAttackedPointEffect;
            
        public bool IsAttackedUnitEffect;
        public EffectConfig mAttackedUnitEffect;
        protected override string InfoLabel { get; set; } = "亡语，死亡并触发技能";
    }
}
