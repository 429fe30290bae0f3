/*
 * Runs a cricket's basic attack. An attack-desire roll may skip the attack. Otherwise the cricket
 * jumps toward the target's attack point, waits for the move to finish, plays the attack animation
 * and lands the hit at the animation's attack point. If the target is still within reach, a hit
 * becomes either a rare "dump" or a normal damage hit. A dump spins and throws both units and
 * always deals multiplied damage. A normal hit applies a buff, crit and parry, and fires hit
 * events. The move ends either through the slide callback or through a per-physics-step distance
 * check, which is hooked in at the start and unhooked at the end.
 */
using System;
using UnityEngine;
using ET;

namespace SydaVan.Core
{
    public class SkillExecution_CricketNormalAttack : SkillExecution
    {
        /// <summary>
        /// Chance, from 0 to 1, that a hit in range becomes a dump instead of a normal damage hit.
        /// </summary>
        float mDumpRate = 0.1f;
        
        private SkillConfig_CricketNormalAttack mSkillConfig;
        /// <summary>
        /// Becomes true when the approach finishes: at once if already close, through the slide
        /// callback, or through FixedUpdate once within 0.2. It gates both WaitMoveEnd and
        /// FixedUpdate.
        /// </summary>
        private bool mIsMoveEnd;
        public override void Awake(object initData = null)
        {
            base.Awake(initData);

            mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_CricketNormalAttack;
        }
        
        public override void Executing()
        {
            // Subscribed before the async flow starts, so the distance check runs during the
            // approach; EndExecute removes it.
            mExecutor.mUnitViewComponent.mUnitView.OnFixedUpdate += FixedUpdate;
            AsyncExecuting().Coroutine();
        }

        public override void EndExecute()
        {
            mExecutor.mUnitViewComponent.mUnitView.OnFixedUpdate -= FixedUpdate;
            // The motion is stopped only if the approach was still running, for example when the
            // skill ends early.
            if (!mIsMoveEnd)
            {
                mExecutor.mMotionComponent.StopMove();
            }
            base.EndExecute();
        }

        private async ETTask AsyncExecuting()
        {
            // With desire enabled, a roll at or above AttackDesire skips the attack but still
            // resets the attack interval. A desire of 100 or more therefore never skips.
            if (mSkillConfig.mIsAffectAttackDesire)
            {
                if (Utils.RandomRange(0, 100) >= mExecutor.mAttributeComponent[AttributeType.AttackDesire])
                {
                    mExecutor.mAttackComponent.mAttackIntervalTime = mExecutor.mAttributeComponent.mAttackInterval;
                    EndExecute();
                    return;
                }
            }

            UnitEntity targetUnit = mExecutor.mAIComponent.mTargetUnit;
            
            Vector3 targetOffsetPostion = mExecutor.mAIComponent.GetTargetAttackPointOffset();
            // The cricket only jumps when it is farther than 0.2 from the attack point. It moves
            // along the direction to the target's attack point in the XY plane, with z zeroed, for
            // the offset's length.
            if (targetOffsetPostion.magnitude > 0.2f)
            {
                var dirTargetAttackPoint = targetUnit.mAttckPointPosition - mExecutor.mPosition;
                dirTargetAttackPoint.z = 0f;
                var destination = mExecutor.mPosition + dirTargetAttackPoint.normalized * targetOffsetPostion.magnitude;
                mExecutor.mMotionComponent.SlideToDest(destination, GameConstant.JUMP_MOVE_SPEED, (finished) =>
                {
                    mIsMoveEnd = true;
                });
                mExecutor.GetComponent<UnitViewComponent>().PlayAnimation("Jump");
            }
            else
            {
                mIsMoveEnd = true;
            }
            
            // The wait polls every 50 ms until the move ends or this execution is disposed, which
            // is why disposal is checked right after.
            await WaitMoveEnd().GetAwaiter();
            
            if (IsDisposed)
            {
                return;
            }
            
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation("Attack");

            if (mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }

            // The attack-point time is in seconds and is converted to milliseconds; the hit lands
            // at that moment in the animation.
            await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointTime * 1000f).GetAwaiter();

            if (IsDisposed)
            {
                return;
            }
            
            Vector3 offset = mExecutor.mAIComponent.GetTargetAttackPointOffset();
            // The target must still be within 1 of the attack point after the windup; otherwise no
            // damage is dealt, but the attack interval is still reset below.
            if (offset.magnitude <= 1)
            {
                // With mDumpRate 0.1, a roll whose value divided by 100 is under 0.1 triggers a
                // dump.
                if(Utils.RandomRange(0, 100) / 100f < mDumpRate)
                {
                    await ExecDump().GetAwaiter();
                }
                else
                {
                    ExecDamage(true);
                    await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointLeftTime * 1000f).GetAwaiter();
                }
            }
            
            mExecutor.mAttackComponent.mAttackIntervalTime = mExecutor.mAttributeComponent.mAttackInterval;

            EndExecute();
        }

        /// <summary>
        /// A dump locks the target's behavior, spins both units around the caster and deals
        /// crit-multiplied damage without a buff or hit events. It then pushes the caster 0.5
        /// forward and throws the target 3 away. The lock is released 500 ms after the throw
        /// starts.
        /// </summary>
        private async ETTask ExecDump()
        {
            mInputTarget.mBehaviorComponent.AddBehaviorLock();
            
            var angle = Utils.RandomRange(40, 80);
            var speed = 300f;
            if (Utils.RandomRange(0, 2) == 0)
            {
                speed *= -1;
            }

            // The spin time is angle / speed in absolute value, so 60 degrees at 300 lasts 0.2 s;
            // a random sign picks the spin direction.
            var time = Math.Abs(angle / speed);
            mExecutor.mMotionComponent.Spin(mExecutor.mPosition, speed, time);
            mInputTarget.mMotionComponent.Spin(mExecutor.mPosition, speed, time);

            if (mSkillConfig.mAttackedPointEffect != null)
            {
                EffectConfig effectConfig = mSkillConfig.mAttackedPointEffect;
                Entity.CreateWithParent<EffectEntity>(effectConfig.IsAttachUnit ? mInputTarget : Entity.Master, effectConfig).InitEffect
                            (effectConfig, mExecutor, mInputTarget, mInputPoint);
            }

            var damage = mExecutor.mAttributeComponent[AttributeType.AttackPower] + mSkillConfig.mDamage;
            // The crit multiplier is always applied here. For example, AttackPower 10 plus skill
            // damage 2 with CritMultiplier 50 gives 12 * 150 / 100 = 18.
            damage = (int)(damage * (100 + mExecutor.mAttributeComponent[AttributeType.CritMultiplier]) / 100f);
            if (damage < 0)
            {
                damage = 0;
            }
            mInputTarget.mAttributeComponent.AddHP(-damage);
            mInputTarget.mUnitViewComponent.mUnitView.OnHpChanged(-damage, true);
            AudioManager.Instance.PlaySound("Sound/BattleDump", true, 1f);

            await TimeHelper.WaitAsync(time * 1000f).GetAwaiter();
            
            // The caster slides 0.5 along its current facing, taken from the view rotation.
            Vector3 direction = MathHelper.GetDirectionByRotation(mExecutor.mUnitViewComponent.GetRotation());
            var throwSelfPos = mExecutor.mPosition + direction.normalized * 0.5f;
            mExecutor.mMotionComponent.SlideToDest(throwSelfPos, 5, null,(v)=>
            {
                
            });
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation("Jump");

            var targetOffsetPostion = mInputTarget.mPosition - mExecutor.mPosition;
            targetOffsetPostion.z = 0f;
            // The target is thrown 3 units directly away from the caster in the XY plane, at twice
            // the caster's slide speed.
            var throwTargetPos = mInputTarget.mPosition + targetOffsetPostion.normalized * 3f;
            mInputTarget.mMotionComponent.SlideToDest(throwTargetPos, 10, null,(v)=>
            {
                
            });
            
            await TimeHelper.WaitAsync(500).GetAwaiter();

            mInputTarget.mBehaviorComponent.RemoveBehaviorLock();
        }
        

        /// <summary>
        /// A normal hit applies, in order, the hit effect, the buff, crit, parry, a clamp at zero,
        /// the HP change, events, the view update and the crit sound.
        /// </summary>
        private void ExecDamage(bool triggerEvent)
        {
            if (mSkillConfig.mAttackedPointEffect != null)
            {
                EffectConfig effectConfig = mSkillConfig.mAttackedPointEffect;
                Entity.CreateWithParent<EffectEntity>(effectConfig.IsAttachUnit ? mInputTarget : Entity.Master, effectConfig).InitEffect
                            (effectConfig, mExecutor, mInputTarget, mInputPoint);
            }

            AddBuff();

            var damage = mExecutor.mAttributeComponent[AttributeType.AttackPower] + mSkillConfig.mDamage;
            
            
            bool isCrit = false;
            if (mSkillConfig.mIsCrit)
            {
                isCrit = Utils.RandomRange(0, 100) < mExecutor.mAttributeComponent[AttributeType.CritProbability];
                if (isCrit)
                {
                    // Crit is applied before parry, so parry subtracts from the multiplied value.
                    // For example, 12 with CritMultiplier 50 gives 18, and ParryValue 5 leaves 13.
                    damage = (int)(damage * (100+ mExecutor.mAttributeComponent[AttributeType.CritMultiplier])/ 100f);
                }
            }

            bool isParry = false;
            if (mSkillConfig.mIsParry)
            {
                isParry = Utils.RandomRange(0, 100) < mInputTarget.mAttributeComponent[AttributeType.Parry];
                if (isParry)
                {
                    damage -= mInputTarget.mAttributeComponent[AttributeType.ParryValue];
                }
            }


            if (damage < 0)
            {
                damage = 0;
            }
                 
            mInputTarget.mAttributeComponent.AddHP(-damage);
            
            // PostReceiveAttack fires on every hit, even at zero damage. The bound and target
            // units come from the caster's AI target, while HP and events apply to mInputTarget.
            mInputTarget.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveAttack.ToString(),
                    new AttackedTriggerData()
                    {
                        BindUnit = mExecutor.mAIComponent.mTargetUnit,
                        TargetUnit = mExecutor.mAIComponent.mTargetUnit,
                        TriggerUnit = mExecutor,
                        mSkillAbilityEntity = mSkillAbility,
                        mInputPoint = mInputPoint,
                        Damage = damage,
                        IsCrit = isCrit,
                    });
            
            // PostReceiveDamage fires only when some damage got through and the caller asked for
            // it.
            if(damage > 0 && triggerEvent)
            {
                mInputTarget.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveDamage.ToString(),
                    new AttackedTriggerData()
                    {
                        BindUnit = mExecutor.mAIComponent.mTargetUnit,
                        TargetUnit = mExecutor.mAIComponent.mTargetUnit,
                        TriggerUnit = mExecutor,
                        mSkillAbilityEntity = mSkillAbility,
                        mInputPoint = mInputPoint,
                        Damage = damage,
                        IsCrit = isCrit,
                    });
            }
            
            mInputTarget.mUnitViewComponent.mUnitView.OnHpChanged(-damage, isCrit, isParry);

            if (isCrit)
            {
                AudioManager.Instance.PlaySound("Sound/BattleCrit", true, 1f);
            }
        }

        private async ETTask WaitMoveEnd()
        {
            while (!mIsMoveEnd && !IsDisposed)
            {
                await TimeHelper.WaitAsync(50).GetAwaiter();
            }
        }

        /// <summary>
        /// Runs each physics step during the approach and ends the move early once the caster is
        /// within 0.2 of the attack point, even if the slide has not finished.
        /// </summary>
        public void FixedUpdate(float dt)
        {
            if (mIsMoveEnd)
            {
                return;
            }

            Vector3 offset = mExecutor.mAIComponent.GetTargetAttackPointOffset();

            if (offset.magnitude <= 0.2f)
            {
                mExecutor.mMotionComponent.StopMove();
                mIsMoveEnd = true;
            }
        }

        /// <summary>
        /// Does nothing without a configured buff. Otherwise it attaches the buff to the AI target
        /// with the caster as source, sets its lifetime to the skill's continue time and activates
        /// it.
        /// </summary>
        private void AddBuff()
        {
            if (mSkillConfig.mAddBuff == null)
            {
                return;
            }
            BuffAbilityEntity buffAbility = mExecutor.mAIComponent.mTargetUnit.AttachBuffAbility<BuffAbilityEntity>(mSkillConfig.mAddBuff);
            buffAbility.mCaster = mExecutor;
            buffAbility.mLifeTime = mSkillConfig.mContinueTime;
            buffAbility.ActivateAbility();
        }
    }
}
