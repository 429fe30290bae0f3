/*
 * Runs a unit's normal attack as a skill execution and paces attacks and skills with two countdown
 * timers. Setup seeds the timers from unit data and Update counts them down. mIsEnableAttack
 * combines the attack timer with buff forbids and whether an attack is still running. NormalAttak
 * restarts the attack timer, replaces any running attack and clears it again when the execution
 * completes.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public class AttackComponent : Component
    {
        public SkillExecution mCurAttackExecution;

        public float mAttackIntervalTime;

        public float mSkillIntervalTime;

        public UnitEntity mOwnerUnit => this.Entity as UnitEntity;

        /// <summary>
        /// An attack is ready only when no attack execution is active, no AttackForbid status is
        /// counted and the interval has run out.
        /// </summary>
        public bool mIsEnableAttack => mCurAttackExecution == null
            && mOwnerUnit.mBuffStatusCounts[StatusType.AttackForbid] == 0
            && mAttackIntervalTime <= 0f;

        public override void Setup(object initData = null)
        {
            base.Setup(initData);
            mAttackIntervalTime = mOwnerUnit.mUnitDataObject.StartAttackInterval;
            mSkillIntervalTime = mOwnerUnit.mUnitDataObject.StartSkillInterval;
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            // Timers may overshoot below zero: 1.0 with dt 0.4 reads 0.6, then 0.2, then -0.2, so
            // it is ready on the third frame.
            if (mAttackIntervalTime > 0)
                mAttackIntervalTime -= dt;

            if (mSkillIntervalTime > 0)
                mSkillIntervalTime -= dt;
        }

        public void NormalAttak(UnitEntity targetEntity, Action onCompeleted)
        {
            // The interval restarts when the attack is called, not when it finishes.
            mAttackIntervalTime = mOwnerUnit.mAttributeComponent.mAttackInterval;
            if (mCurAttackExecution != null)
            {
                BreakAttack();
            }

            // A NoTarget normal attack and a missing target both fall back to the owner, so the
            // execution always gets a target and a point.
            if (mOwnerUnit.mNormalAttackSKill.mSkillData.SkillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.NoTarget)
            {
                targetEntity = null;
            }

            if (targetEntity == null)
            {
                targetEntity = mOwnerUnit;
            }


            mCurAttackExecution = mOwnerUnit.mNormalAttackSKill.CreateExecution();
            mCurAttackExecution.mInputTarget = targetEntity;
            mCurAttackExecution.mInputPoint = targetEntity.mPosition;
            mCurAttackExecution.mExecutor = mOwnerUnit;
            mCurAttackExecution.BeginExecute();


            // Completion clears the running attack, which lets mIsEnableAttack turn true again
            // once the interval is also over.
            mCurAttackExecution.mCompeletedCallback = () =>
            {
                mCurAttackExecution = null;
                onCompeleted?.Invoke();
            };

            return;
        }

        public void BreakAttack()
        {
            if (mCurAttackExecution == null)
                return;

            mCurAttackExecution.EndExecute();
            mCurAttackExecution = null;
        }
    }
}
