/*
 * Holds the settings for the cricket normal attack skill: base damage, whether crit and parry
 * rolls apply, an attack-desire flag, a continue time, a buff to add and a hit-point effect.
 */
using UnityEngine;




namespace SydaVan.Core
{
	[SkillAttribute("蛐蛐普攻",ESkill.CricketNormalAttack,typeof(SkillExecution_CricketNormalAttack))]
	public class SkillConfig_CricketNormalAttack : SkillConfigBase
	{
		protected override string InfoLabel { get; set; } = "蛐蛐普攻";
        public bool mIsAffectAttackDesire = true;
        public int mDamage = 10;
        public bool mIsCrit = true;
        public bool mIsParry = true;
        public float mContinueTime = -1;
        public BuffDataObject mAddBuff;
        public EffectConfig mAttackedPointEffect;

	}
}
