/*
 * Runs a death-triggered skill: it releases a configured follow-up skill at the caster's own
 * position, makes the caster immune to damage, waits a configurable delay and then deletes the
 * caster. The follow-up execution is stored so that ending this skill also ends it.
 */
using System;
using UnityEngine;
using ET;

namespace SydaVan.Core
{
    [SkillAttribute("亡语", (int)SkillType.DeadSkill,typeof(SkillExecution_DeadSkill))]
    public class SkillConfig_DeadSkill : SkillConfigBase
    {
        /// <summary>
        /// Skill released from the dying unit at its own position when this skill executes.
        /// </summary>
        public SkillDataObject mSkillData;
        /// <summary>
        /// Seconds between releasing the follow-up skill and deleting the unit; zero or less
        /// deletes it at once.
        /// </summary>
        public float mDeleteUnitDelayTime = 4;

        protected override string InfoLabel { get; set; } = "亡语，死亡并触发技能";
    }

    public class SkillExecution_DeadSkill : SkillExecution
    {
        private SkillConfig_DeadSkill mSkillConfig;
        private SkillExecution mSkillExecution;
        public override void Awake(object initData = null)
        {
            base.Awake(initData);

            mSkillConfig =this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_DeadSkill;
        }

        public override void Executing()
        {
            AsyncExecuting().Coroutine();
        }

        public async ETTask AsyncExecuting()
        {
            ReleaseSkill();
            // Incremented after the release, so the unit cannot take damage during the delay
            // before it is removed.
            mExecutor.mBuffStatusCounts[StatusType.ImmuneDamage]++;
            if (mSkillConfig.mDeleteUnitDelayTime > 0)
            {
                // The delay is in seconds and the wait takes milliseconds, so the default 4
                // becomes 4000 ms.
                await TimeHelper.WaitAsync(mSkillConfig.mDeleteUnitDelayTime * 1000).GetAwaiter();
            }

            mExecutor.OnDelete();
            EndExecute();
        }

        public override void EndExecute()
        {
            // The follow-up execution is ended first, then this one.
            mSkillExecution.EndExecute();
            base.EndExecute();
        }

        
        private void ReleaseSkill()
        {
            var targetUnit = mExecutor;
            mSkillExecution = mExecutor.mSkillComponent.ReleaseSkill(mSkillConfig.mSkillData,targetUnit, mExecutor.mPosition,null);
        }
    }
}
