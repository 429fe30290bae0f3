/*
 * AI behaviour that casts one configured skill. Executing shows the skill on the unit view, then
 * picks a target unit and point based on the skill template's SkillTargetSelectType. It passes
 * both to the skill component's ReleaseSkill, with EndExecute as the completion callback. The data
 * constructor forbids patrol, movement, attack, keep-distance and other skill behaviours while a
 * cast runs. If the behaviour ends early, EndExecute breaks the running SkillExecution, which
 * interrupts the cast.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("释放技能", BehaviorType.ReleaseSkill, typeof(BehaviorExecution_ReleaseSkill))]
    public class Behavior_ReleaseSkill : BehaviorBase
    {
        /// <summary>
        /// Skill to cast. If it is null, Executing logs an error and ends at once.
        /// </summary>
        public SkillDataObject mSkillData;
        
        public Behavior_ReleaseSkill()
        {
            ForbidBehaviorType = BehaviorType.Patrol | BehaviorType.MoveToPosition | BehaviorType.MoveToTarget|BehaviorType.Attack|BehaviorType.KeepDistance|BehaviorType.ReleaseSkill;
        }
    }

    public class BehaviorExecution_ReleaseSkill: BehaviorExecutionEntity
    {
        private Behavior_ReleaseSkill mBehaviorData;
        
        /// <summary>
        /// Handle returned by ReleaseSkill. EndExecute keeps it so it can break a cast that is
        /// still running.
        /// </summary>
        private SkillExecution mSkillExecution;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            mBehaviorData = initData as Behavior_ReleaseSkill;
        }

        public override void Executing()
        {
            if (mBehaviorData.mSkillData == null)
            {
                Debug.LogError("AI释放技能：技能配置为空");
                EndExecute();
                return;
            }
            // The skill is shown before target resolution, so it still shows when the cast later
            // aborts for lack of a target.
            this.mExecutor.mUnitViewComponent.mUnitView.OnShowSkill(mBehaviorData.mSkillData.Id);

            UnitEntity inputTarget = null;
            Vector3 inputPoint = Vector3.zero;
            SkillConfigBase skillTemplateConfig = mBehaviorData.mSkillData.SkillTemplateConfig;
            // Unit skills need a resolved target, and end with a warning if none is found. Self
            // skills use the executor. Any other type uses only a point, and inputTarget stays
            // null.
            if (skillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Unit)
            {
                inputTarget = GetInputEntity();
                if (inputTarget == null)
                {
                    Debug.LogWarning("无可释放目标，请检查释放条件");
                    EndExecute();
                    return;
                }

                inputPoint = inputTarget.mPosition;
            }
            else if (skillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Self)
            {
                inputTarget = this.mExecutor;
                inputPoint = inputTarget.mPosition;    
            }
            else
            {
                inputPoint = GetInputPoint();
            }

            // EndExecute is passed as the completion callback, so a finished skill also ends this
            // behaviour.
            mSkillExecution = this.mExecutor.mSkillComponent.ReleaseSkill(mBehaviorData.mSkillData, inputTarget, inputPoint, EndExecute);
        }


        public override void EndExecute()
        {
            // Both the skill's completion callback and outside callers can end the behaviour, so
            // calls after disposal are ignored.
            if(IsDisposed)
            {
                return;
            }

            // A SkillExecution that is already disposed is skipped, so BreakSkill only receives a
            // cast that is still live.
            if(mSkillExecution != null && !mSkillExecution.IsDisposed)
            {
                this.mExecutor.mSkillComponent.BreakSkill(mSkillExecution);
            }
            
            base.EndExecute();
        }

        private UnitEntity GetInputEntity()
        {
            SkillConfigBase skillTemplateConfig = mBehaviorData.mSkillData.SkillTemplateConfig;
            if (skillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Unit)
            {
                // The current AI target is preferred if it is within ReleaseRange. Otherwise
                // BattleContext searches for the nearest SelectUnitGroupType unit in range.
                // Example: with range 5 and the target at 7, the search runs.
                if (this.mExecutor.mAIComponent.mTargetUnit != null && this.mExecutor.mAIComponent.mTargetDistance <= skillTemplateConfig.ReleaseRange)
                {
                    return this.mExecutor.mAIComponent.mTargetUnit;
                }
                else
                {
                    return BattleContext.Instance.FindNearUnit(this.mExecutor, skillTemplateConfig.SelectUnitGroupType, skillTemplateConfig.ReleaseRange);
                }
            }
            else if (skillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Self)
            {
                return this.mExecutor;
            }
            else 
            {
                // For point skills, the search by AffectUnitGroupType runs only when
                // IsAICheckAffectTarget is set. Otherwise the result is null.
                if (mBehaviorData.mSkillData.IsAICheckAffectTarget)
                {
                    return BattleContext.Instance.FindNearUnit(this.mExecutor, skillTemplateConfig.AffectUnitGroupType,
                        skillTemplateConfig.ReleaseRange);
                }
                
                return null;   
            }
        }

        private Vector3 GetInputPoint()
        {
            UnitEntity inputEntity = GetInputEntity();
            if (inputEntity == null)
            {
                // With no unit found, the skill is aimed at the caster's own position.
                return this.mExecutor.mPosition;
            }

            return inputEntity.mPosition;
        }
    }
}
