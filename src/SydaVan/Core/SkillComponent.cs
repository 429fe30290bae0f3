/*
 * Starts skill executions for a unit and tracks the ones still running. Releasing by data looks up
 * the unit's own ability by id or creates a temporary one. Both overloads then start an execution
 * with the given target and point, record it, and set the ability's cooldown. The completion
 * callback removes the execution and notifies the caller only if it is still tracked, and
 * BreakSkill untracks and ends an execution early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    public class SkillComponent : Component
    {
        public UnitEntity mOwnerUnit => this.Entity as UnitEntity;

        public List<SkillExecution> mSkillExecutionList = new List<SkillExecution>();

        public SkillExecution ReleaseSkill(SkillDataObject skillDataObject, UnitEntity inputEntity,
            Vector3 inputPoint, Action compeletedCallback)
        {
            bool tempSkill = false;
            var skillAbilityEntity = mOwnerUnit.GetSkillAbility(skillDataObject.Id);
            if (skillAbilityEntity == null)
            {
                skillAbilityEntity = Entity.CreateWithParent<SkillAbilityEntity>(mOwnerUnit, skillDataObject);
                // A skill the unit does not own is created for this single release and destroyed
                // on completion, or by BreakSkill.
                tempSkill = true;
            }

            return ReleaseSkill(skillAbilityEntity, inputEntity, inputPoint, () =>
            {
                if (tempSkill)
                {
                    Entity.Destroy(skillAbilityEntity);
                }

                compeletedCallback?.Invoke();
            });
    }

        public SkillExecution ReleaseSkill(SkillAbilityEntity skillAbilityEntity, UnitEntity inputEntity, Vector3 inputPoint, Action compeletedCallback)
        {
            var executionEntity = skillAbilityEntity.CreateExecution();
            executionEntity.mInputTarget = inputEntity;
            executionEntity.mInputPoint = inputPoint;
            executionEntity.mExecutor = mOwnerUnit;
            // The Contains guard makes completion run at most once and makes it silent after
            // BreakSkill.
            executionEntity.mCompeletedCallback = () =>
            {
                if (!mSkillExecutionList.Contains(executionEntity))
                    return;

                mSkillExecutionList.Remove(executionEntity);

                compeletedCallback?.Invoke();
            };

            // The execution is added before BeginExecute, so a completion raised during startup
            // still finds and removes it.
            mSkillExecutionList.Add(executionEntity);
            executionEntity.BeginExecute();

            // The cooldown starts at release, so ColdTime 3 sets mCooldownTime to 3; zero or a
            // negative value leaves the current cooldown as it is.
            if (skillAbilityEntity.mSkillData.ColdTime > 0)
            {
                skillAbilityEntity.mCooldownTime = skillAbilityEntity.mSkillData.ColdTime;
            }
            return executionEntity;
        }

        public void BreakSkill(SkillExecution skillExecution)
        {
            // The execution is removed before EndExecute, so any completion fired during
            // EndExecute is ignored; a skill the unit does not own is destroyed here instead.
            mSkillExecutionList.Remove(skillExecution);
            skillExecution.EndExecute();
            if (!mOwnerUnit.mSkillList.Contains(skillExecution.mSkillAbility))
            {
                Entity.Destroy(skillExecution.mSkillAbility);
            }
        }
    }
}
