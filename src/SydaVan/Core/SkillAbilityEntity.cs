/*
 * A skill owned by a unit. On Awake it adds an UpdateComponent and at once attaches and activates
 * each child buff on the owner, keeping them so EndAbility can destroy them. Update counts the
 * cooldown down by frame time. IsEnableRelease combines the cooldown, spell type, the owner's
 * attack component and AI target state to decide whether the skill may be cast. CreateExecution
 * hands the actual cast to the template config.
 */
using System.Collections.Generic;

namespace SydaVan.Core
{
    public class SkillAbilityEntity : AbilityEntity
    {
        /// <summary>
        /// Buffs created by ActivateAbility; they stay here until EndAbility destroys them.
        /// </summary>
        public List<BuffAbilityEntity> mChildBuffList = new List<BuffAbilityEntity>();
        
        /// <summary>
        /// Seconds left before release; IsEnableRelease blocks while it is above 0. Update only
        /// subtracts while it is positive, so it can end slightly below 0.
        /// </summary>
        public float mCooldownTime;
        public int mLevel;
        
        public SkillDataObject mSkillData
        {
            get { return mInitData as SkillDataObject; }
        }
        
        public override void Awake(object initData)
        {
            base.Awake(initData);
            
            AddComponent<UpdateComponent>();
            
            // Activation happens in Awake, so child buffs exist as soon as the skill entity is
            // created; another ActivateAbility call attaches a second set.
            ActivateAbility();
        }
        
        public override void Update(float dt)
        {
            base.Update(dt);
            
            if (mCooldownTime > 0)
            {
                mCooldownTime -= dt;
            }
        }
        
        public override void ActivateAbility()
        {
            if (mSkillData.ChildBuffs.Count > 0)
            {
                foreach (var buffData in mSkillData.ChildBuffs)
                {
                    // Each buff goes on the skill's owner, not on a target, and the owner is also
                    // recorded as its caster.
                    var buffAbility = mOwnerEntity.AttachBuffAbility<BuffAbilityEntity>(buffData);
                    buffAbility.mCaster = mOwnerEntity;
                    mChildBuffList.Add(buffAbility);
                    
                    buffAbility.ActivateAbility();
                }
            }
        }

        protected override void EndAbility()
        {
            foreach (var buffEntity in mChildBuffList)
            {
                Entity.Destroy(buffEntity);
            }
            
            // Clearing keeps destroyed buffs out of the list for any later activation or end.
            mChildBuffList.Clear();
        }
        
        public SkillExecution CreateExecution()
        {
            return mSkillData.SkillTemplateConfig.CreateExecution(mOwnerEntity, this);
        }
        
        /// <summary>
        /// Checks run in order and the first failing one returns false: cooldown, passive skills,
        /// normal attacks while attacking is disabled, other skills while the shared skill interval
        /// runs, and a missing AI target.
        /// </summary>
        public bool IsEnableRelease()
        {
            if (mCooldownTime > 0)
            {
                return false;
            }
            
            if (mSkillData.SkillSpellType == SkillSpellType.Passive)
            {
                return false;
            }

            // Normal attacks and other skills are gated separately: the first by mIsEnableAttack,
            // the second by mSkillIntervalTime, which SkillExecution_AddBuff sets at the end of
            // its cast.
            if (mSkillData.IsNormalAttack && !mOwnerEntity.mAttackComponent.mIsEnableAttack)
            {
                return false;
            }
            
            if (!mSkillData.IsNormalAttack && mOwnerEntity.mAttackComponent.mSkillIntervalTime > 0)
            {
                return false;
            }
            
            if (mOwnerEntity.mAIComponent.mTargetUnit == null)
            {
                return false;
            }
            
            // Unit-targeted skills compare the AI target's distance with ReleaseRange, so distance
            // 6 against range 5 fails. Other target types, except self-targeted ones, may instead
            // require some unit of the affected group within ReleaseRange.
            if (mSkillData.SkillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Unit)
            {
                if (mOwnerEntity.mAIComponent.mTargetDistance > mSkillData.SkillTemplateConfig.ReleaseRange)
                {
                    return false;
                }
            }
            else
            {
                if (mSkillData.IsAICheckAffectTarget && mSkillData.SkillTemplateConfig.SkillTargetSelectType != SkillTargetSelectType.Self)
                {
                    var targetUnit = BattleContext.Instance.FindNearUnit(mOwnerEntity, mSkillData.SkillTemplateConfig.AffectUnitGroupType, mSkillData.SkillTemplateConfig.ReleaseRange);
                    if (targetUnit == null)
                        return false;
                }
            }

            // Without SpecialAICondition the skill is releasable at this point; with it, the AI
            // condition list must also evaluate true.
            if (!mSkillData.SpecialAICondition || mOwnerEntity.mAIComponent.IsAIConditionListTrue(mSkillData.AIConditionBaseList, true))
            {
                return true;
            }
            
            return false;
        }
    }
}
