/*
 * Runs a two-hit combo against the AI's current target. Executing hooks FixedUpdate into the unit
 * view's fixed update and starts an async sequence. If the target's attack point is more than 0.2
 * away, the unit first slides toward it, and WaitMoveEnd polls mIsMoveEnd until the slide callback
 * or FixedUpdate sets it. The attack animation then plays twice, and each hit lands only if the
 * target is still within 1.0. Only the second hit raises events, and the sequence ends by
 * resetting the attack interval and calling EndExecute, which unhooks FixedUpdate.
 */
using DG.Tweening;
using ET;

using UnityEngine;


using System;


namespace SydaVan.Core
{
    public class SkillExecution_CricketDoubleAttack : SkillExecution
    {
        private SkillConfig_CricketDoubleAttack mSkillConfig;
        /// <summary>
        /// Set when the slide callback fires, when FixedUpdate finds the target in range, or at
        /// once when no slide is needed; after that FixedUpdate does nothing and WaitMoveEnd
        /// returns.
        /// </summary>
        private bool mIsMoveEnd;
        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            mSkillConfig = mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_CricketDoubleAttack;
        }

        public override void Executing()
        {
            // Removed again in EndExecute, so the range check runs only while the skill executes.
            mExecutor.mUnitViewComponent.mUnitView.OnFixedUpdate += FixedUpdate;
            AsyncExecuting().Coroutine();

        }

        public override void EndExecute()
        {
             mExecutor.mUnitViewComponent.mUnitView.OnFixedUpdate -= FixedUpdate;
            base.EndExecute();
        }

        private async ETTask AsyncExecuting()
        {
            Debug.Log("连击开始");
            var target = mExecutor.mAIComponent.mTargetUnit;
            Vector3 targetPointOffset = mExecutor.mAIComponent.GetTargetAttackPointOffset();
            //第一个目标不在攻击范围内，滑行进去
            if (targetPointOffset.magnitude > 0.2f)
            {
                // Z is zeroed so the slide stays in the XY plane; an offset of length 3 moves the
                // unit 3 units along this direction.
                Vector3 dir = target.mAttckPointPosition - mExecutor.mPosition;
                dir.z = 0;
                Vector3 endpos = mExecutor.mPosition + dir.normalized * targetPointOffset.magnitude;
                // The flag is set whether or not the slide finished, so the sequence never waits
                // forever on an interrupted move.
                mExecutor.mMotionComponent.SlideToDest(endpos,GameConstant.JUMP_MOVE_SPEED, (bool finished) =>
                {
                    mIsMoveEnd = true;
                });
            }
            else
                mIsMoveEnd = true;
            await WaitMoveEnd();
            // Each await is followed by a dispose check so a cancelled skill stops before touching
            // animation or damage.
            if(IsDisposed)
                return;
            
            //第一次攻击
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.Attack);
            if (mSkillConfig.mSkillAudioClip != null)
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            // The attack point time is in seconds and is converted to milliseconds, e.g. 0.35
            // becomes 350.
            await TimeHelper.WaitAsync((int)(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointTime*1000));
            if(IsDisposed)
                return;
            targetPointOffset = mExecutor.mAIComponent.GetTargetAttackPointOffset();
            // The range is measured again because the target may have moved during the wind-up.
            if (targetPointOffset.magnitude <= 1.0f)
                ExecDamage(false);
            await TimeHelper.WaitAsync(300);
            if(IsDisposed)
                return;
            //第二次攻击
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.Attack);
            if (mSkillConfig.mSkillAudioClip != null)
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            await TimeHelper.WaitAsync((int)(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointTime*1000));
            if(IsDisposed)
                return;
            targetPointOffset = mExecutor.mAIComponent.GetTargetAttackPointOffset();
            if (targetPointOffset.magnitude <= 1.0f)
                ExecDamage(true);
            
            await TimeHelper.WaitAsync((int)(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointLeftTime*1000));
            // Restarts the attack cooldown from the executor's attack interval attribute.
            mExecutor.mAttackComponent.mAttackIntervalTime = mExecutor.mAttributeComponent.mAttackInterval;
            Debug.Log("连击结束");
            EndExecute();
        }

        /// <summary>
        /// Crit and parry are each rolled only if the config enables them, and triggerEvent gates
        /// both trigger events.
        /// </summary>
        private void ExecDamage(bool triggerEvent)
        {
            var target = mExecutor.mAIComponent.mTargetUnit;
            // Crit adds CritMultiplier as a percentage and parry subtracts ParryValue, e.g. 20 *
            // (100 + 50) / 100 - 40 gives -10, clamped to 0.
            int damage = mExecutor.mAttributeComponent[AttributeType.AttackPower] + mSkillConfig.mDamage;
            bool isCrit = false;
            if (mSkillConfig.mIsCrit)
            {
                // CritProbability acts as a percent chance against a roll from 0 to 100.
                isCrit = Utils.RandomRange(0, 100) < mExecutor.mAttributeComponent[AttributeType.CritProbability];
                if (isCrit)
                    damage = (int)(damage * (100 + mExecutor.mAttributeComponent[AttributeType.CritMultiplier]) / 100f);
            }
            bool isParry = false;
            if (mSkillConfig.mIsParry)
            {
                isParry = Utils.RandomRange(0, 100) < target.mAttributeComponent[AttributeType.Parry];
                if (isParry)
                    damage -= target.mAttributeComponent[AttributeType.ParryValue];
            }

            // The clamp keeps a parry from healing the target.
            if (damage < 0)
                damage = 0;
            target.mAttributeComponent.AddHP(-damage);
            if (triggerEvent)
            {
                // The attack event fires even when the hit does no damage, while the damage event
                // below needs damage above zero.
                mInputTarget.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveAttack.ToString(),
                    new TriggerData() {BindUnit = mExecutor.mAIComponent.mTargetUnit,
                        TargetUnit = mExecutor.mAIComponent.mTargetUnit, TriggerUnit = mExecutor,
                        mSkillAbilityEntity = mSkillAbility,mInputPoint = mInputPoint});
            }
            if (damage > 0 && triggerEvent)
            {
                target.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveDamage.ToString(),
                    new TriggerData() {BindUnit = target,TargetUnit = target,TriggerUnit = mExecutor, mSkillAbilityEntity = mSkillAbility,mInputPoint = mInputPoint});
            }
            
            // The view is told of every hit, including zero damage, with its crit and parry flags.
            target.mUnitViewComponent.mUnitView.OnHpChanged(-damage, isCrit, isParry);
        }

        async ETTask WaitMoveEnd()
        {
            // Polls every 50 ms and also stops when the skill is disposed.
            while (!mIsMoveEnd && !IsDisposed)
            {
                await TimeHelper.WaitAsync(50);
            }
        }
        public void FixedUpdate(float dt)
        {
            if(mIsMoveEnd)
                return;
            Vector3 targetPointOffset = mExecutor.mAIComponent.GetTargetAttackPointOffset();
            // Uses the same 0.2 threshold as the initial check, stopping the slide as soon as the
            // target comes into range.
            if (targetPointOffset.magnitude <= 0.2f)
            {
                mExecutor.mMotionComponent.StopMove();
                mIsMoveEnd = true;
            }
        }
    }
}
