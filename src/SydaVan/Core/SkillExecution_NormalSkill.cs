/*
 * Runs a configurable skill. It turns toward the target, plays the release-skill animation and
 * sound, waits for the skill point, and then hits either on bullet completion or at once before
 * calling EndExecute after the remaining skill time. Each hit runs asynchronously: after the point
 * effect it can wait mTargetCheckDelayTime before choosing targets, and each unit's damage can
 * wait mDamageAffectDelayTime before it applies. Damage uses the configured type and value and
 * never crits. All delays are given in seconds and converted to milliseconds.
 */
using System;
using System.Collections.Generic;
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    ///     伤害执行逻辑
    ///     目标单位
    ///         单体
    ///     范围计算
    ///         无范围
    ///         圆形范围
    /// </summary>

    public class SkillExecution_NormalSkill : SkillExecution
    {
        /// <summary>
        /// Set in Awake from the template config; it is null if that template is another config
        /// type.
        /// </summary>
        private SkillConfig_NormalSkill mSkillConfig;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);

            mSkillConfig = mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_NormalSkill;
        }

        public override void Executing()
        {
            // Starts the sequence without awaiting it, so Executing returns at once.
            AsyncExecuting().Coroutine();
        }

        public async ETTask AsyncExecuting()
        {
            //更新目标朝向
            var dir = mInputTarget.mPosition - mExecutor.mPosition;
            // A target on the executor's exact position gives a zero direction, so the facing is
            // left unchanged.
            if (dir != Vector3.zero)
            {
                var rot = MathHelper.GetRotationByDirection(dir);
                mExecutor.mUnitViewComponent.SetRotation(rot);
            }

            //播放动画
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.ReleaseSkill);

            //播放技能音效
            if (mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }

            //第一段延迟（动画前置时间）
            await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointTime * 1000f);

            // Stops if the execution was disposed during the skill-point wait, before any bullet
            // or damage.
            if (IsDisposed)
                return;

            if (mSkillConfig.mIsBullet)
            {
                // The callback ignores the unit and point that the bullet reports and uses
                // mInputTarget and mInputPoint. It starts ExecAttack without awaiting it.
                CreateBullet(mSkillConfig.mBulletConfig, mInputTarget, mInputPoint, (targetUnit, point)=>
                {
                    ExecAttack(mInputTarget, mInputPoint).Coroutine();
                });

                //第二段延迟（等待子弹发射完毕）
                await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointLeftTime * 1000f);

                // This runs after the remaining skill time, whether or not the delays started
                // inside ExecAttack are still pending.
                EndExecute();
            }
            else
            {
                ExecAttack(mInputTarget, mInputPoint).Coroutine();

                //第二段延迟（等待伤害格式结束）
                await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointLeftTime * 1000f);

                EndExecute();
            }
        }

        /// <summary>
        /// Emits a bullet from the executor's bullet position toward the target and point, limited
        /// to the affected group. The callback is set before Emit.
        /// </summary>
        private void CreateBullet(BulletConfig bulletConfig, UnitEntity targetUnit, Vector3 position, Action<UnitEntity, Vector3> completed)
        {
            var bulletEntity = Entity.Create<BulletEntity>(bulletConfig);
            bulletEntity.OnCompleted = completed;
            bulletEntity.InitBullet(bulletConfig,
                mExecutor.GetBulletPosition(),
                mExecutor,
                targetUnit,
                position,
                mSkillConfig.AffectUnitGroupType,
                int.MaxValue);
            bulletEntity.Emit();
        }

        /// <summary>
        /// Shows the point effect at point, optionally waits the target-check delay, chooses units,
        /// and then starts a separate damage task for each unit.
        /// </summary>
        private async ETTask ExecAttack(UnitEntity targetUnit, Vector3 point)
        {
            //技能效果表现
            if (mSkillConfig.IsAttackedPointEffect && mSkillConfig.mAttackedPointEffect != null)
            {
                var effectConfig = mSkillConfig.mAttackedPointEffect;
                var effectEntity = Entity.CreateWithParent<EffectEntity>(effectConfig.IsAttachUnit ? targetUnit : Entity.Master, effectConfig);
                effectEntity.InitEffect(effectConfig, mExecutor, targetUnit, point);
            }

            //延迟目标检测
            if (mSkillConfig.mTargetCheckDelayTime > 0)
            {
                // A value of 0.5 waits 500 ms, so targets are chosen where units stand after the
                // wait. Zero or less skips the wait.
                await TimeHelper.WaitAsync(mSkillConfig.mTargetCheckDelayTime * 1000f);
            }

            List<UnitEntity> units = new List<UnitEntity>();
            // Same choice as the basic attack: with no positive range only an auto-aimed input
            // target is hit. Otherwise every unit within the radius of mInputPoint that matches
            // the affected group is hit.
            if (mSkillConfig.mDamageRange <= 0)
            {
                if (mSkillConfig.mBulletConfig.mBulletAutoAim)
                {
                    units.Add(mInputTarget);
                }
            }
            else
            {
                units = BattleContext.Instance.GetUnitsByCircleRange(mInputPoint, 0, mSkillConfig.mDamageRange, mSkillConfig.AffectUnitGroupType, mExecutor.mGroupType);
            }

            foreach (var unit in units)
            {
                //个体伤害表现
                if (mSkillConfig.IsAttackedUnitEffect && mSkillConfig.mAttackedUnitEffect != null)
                {
                    var effectConfig = mSkillConfig.mAttackedUnitEffect;
                    var effectEntity = Entity.CreateWithParent<EffectEntity>(effectConfig.IsAttachUnit ? unit : Entity.Master, effectConfig);
                    effectEntity.InitEffect(effectConfig, mExecutor, unit, unit.mPosition);
                }

                // Each unit's damage starts without awaiting, so the per-unit delays run side by
                // side and the loop finishes at once.
                ExceDamage(unit).Coroutine();
            }
        }

        /// <summary>
        /// Applies the configured damage to one unit after mDamageAffectDelayTime seconds, or at
        /// once when that delay is zero or less.
        /// </summary>
        private async ETTask ExceDamage(UnitEntity targetUnit)
        {
            //技能伤害延迟生效
            if (mSkillConfig.mDamageAffectDelayTime > 0)
            {
                await TimeHelper.WaitAsync(mSkillConfig.mDamageAffectDelayTime * 1000f);
            }

            //技能伤害配置
            var actionUnitDamage = new ActionUnitDamage()
            {
                DamageType = mSkillConfig.mDmageType,
                CanCrit = false,
                DamageValue = mSkillConfig.mDmageValue,
            };

            // Parented to this execution and run on the target. The trigger data also carries the
            // target's position at hit time and the skill ability.
            var damageExecutor = Entity.CreateWithParent<ActionUnitDamageExecutor>(this, actionUnitDamage);
            damageExecutor.mExecutor = targetUnit;
            damageExecutor.mTriggerData = new TriggerData()
            {
                TargetUnit = targetUnit,
                BindUnit = targetUnit,
                TriggerUnit = mExecutor,
                mInputPoint = targetUnit.mPosition,
                mSkillAbilityEntity = mSkillAbility,
            };

            damageExecutor.BeginExecute();
        }
    }
}
