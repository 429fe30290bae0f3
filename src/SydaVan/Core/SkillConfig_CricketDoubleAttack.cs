/*
 * Settings for the double attack, registered with order 6; crit, parry and attack damage default
 * to on, and damage defaults to 10.
 */
namespace SydaVan.Core
{
    [Skill("蛐蛐连击", 6, typeof (SkillExecution_CricketDoubleAttack))]
    public class SkillConfig_CricketDoubleAttack : SkillConfigBase
    {
        protected override string InfoLabel { get; set; } = "蛐蛐连击";
        public bool mIsCrit = true;
        public bool mIsParry = true;
        public bool mIsAttackDamge = true;
        public int mDamage = 10;
    }
}
