/*
 * Base for a running skill: its init data is the SkillAbilityEntity being cast, and the input
 * target and point are read during execution. BeginExecute logs the skill name before running the
 * base step.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public abstract class SkillExecution : ExecutionEntity
    {
        public UnitEntity mInputTarget { get; set; }
        public Vector3 mInputPoint { get; set; }
        
        public SkillAbilityEntity mSkillAbility
        {
            get { return mInitData as SkillAbilityEntity; }
        }

        public override void BeginExecute()
        {
            Debug.Log("释放技能：" + mSkillAbility.mSkillData.Name);
            base.BeginExecute();
        }
    }
}
