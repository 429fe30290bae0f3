/*
 * Runs a basic attack: it turns toward the target, plays the attack animation and sound, and waits
 * for the animation's attack point. It then either fires a bullet whose completion applies the
 * hit, or applies the hit at once, and calls EndExecute after the remaining attack time. Awake
 * must run first so that mSkillConfig is set. Damage is physical, can crit, and equals the
 * executor's attack power when the hit runs. Each hit unit gets its own damage executor, parented
 * to this execution.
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

    public class SkillExecution_NormalAttack : SkillExecution
    {
        /// <summary>
        /// Set in Awake by casting the template config; the `as` cast gives null if the template is
        /// another config type.
        /// </summary>
        private SkillConfig_NormalAttack mSkillConfig;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);

            mSkillConfig = mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_NormalAttack;
        }

        public override void Executing()
        {
            // Starts the sequence without awaiting it, so Executing returns at once and the
            // sequence ends later through EndExecute.
            AsyncExecuting().Coroutine();
        }

        public async ETTask AsyncExecuting()
        {
            //更新目标朝向
            var dir = mInputTarget.mPosition - mExecutor.mPosition;
            // When the target stands exactly on the executor the direction is zero and has no
            // rotation, so the facing is left unchanged.
            if (dir != Vector3.zero)
            {
                var rot = MathHelper.GetRotationByDirection(dir);
                mExecutor.mUnitViewComponent.SetRotation(rot);
            }

            //播放动画
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.Attack);

            //播放技能音效
            if (mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }

            //第一段延迟（动画前置时间）
            await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointTime * 1000f);
            // The execution may be disposed during the wait. If so, the sequence stops here before
            // any bullet or damage. Config times are in seconds and are scaled to milliseconds, so
            // 0.3 becomes 300.
            if (IsDisposed)
            {
                return;
            }

            if (mSkillConfig.mIsBullet)
            {
                // ExecAttack runs only when the bullet reports completion, not here. The wait
                // below covers the animation's remaining time, not the bullet's flight.
                CreateBullet(mSkillConfig.mBulletConfig, mInputTarget, mInputPoint, ExecAttack);

                //第二段延迟（等待子弹发射完毕）
                await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointLeftTime * 1000f);

                EndExecute();
            }
            else
            {
                // Without a bullet, the hit is applied immediately after the attack point.
                ExecAttack(mInputTarget, mInputPoint);

                //第二段延迟（等待伤害格式结束）
                await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mAttackPointLeftTime * 1000f);

                EndExecute();
            }
        }

        /// <summary>
        /// Emits a bullet from the executor's bullet position toward the target unit and point,
        /// limited to the skill's affected group. OnCompleted is assigned before Emit so the
        /// callback is already in place when the bullet starts.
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
        /// Applies one hit: it shows the point effect on the given target unit, gathers the units
        /// to damage, and starts damage on each one.
        /// </summary>
        private void ExecAttack(UnitEntity targetUnit, Vector3 point)
        {
            //伤害节点表现表现
            if (mSkillConfig.IsAttackedPointEffect && mSkillConfig.mAttackedPointEffect != null)
            {
                var effectConfig = mSkillConfig.mAttackedPointEffect;
                // With IsAttachUnit the effect is parented to the target unit, otherwise to
                // Entity.Master. It is placed at the target's position, not at point.
                var effectEntity = Entity.CreateWithParent<EffectEntity>(effectConfig.IsAttachUnit ? targetUnit : Entity.Master, effectConfig);
                effectEntity.InitEffect(effectConfig, mExecutor, targetUnit, targetUnit.mPosition);
            }

            List<UnitEntity> units = new List<UnitEntity>();
            // Targets are chosen from mInputTarget and mInputPoint, not from the parameters. With
            // no positive range, the list holds the input target only if the bullet config
            // auto-aims, and is otherwise empty so nothing is damaged. A positive range collects
            // units within that radius of mInputPoint, filtered by the affected group relative to
            // the executor's group.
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
                //伤害表现
                if (mSkillConfig.IsAttackedUnitEffect && mSkillConfig.mAttackedUnitEffect != null)
                {
                    var effectConfig = mSkillConfig.mAttackedUnitEffect;
                    // This per-unit effect is placed on the loop's unit, so an area hit shows one
                    // effect on each unit it hits.
                    var effectEntity = Entity.CreateWithParent<EffectEntity>(effectConfig.IsAttachUnit ? unit : Entity.Master, effectConfig);
                    effectEntity.InitEffect(effectConfig, mExecutor, unit, unit.mPosition);
                }

                //技能伤害配置（普攻就是物理攻击力数值）
                var actionUnitDamage = new ActionUnitDamage()
                {
                    DamageType = DamageType.Physical,
                    CanCrit = true,
                    DamageValue = new NumberValue()
                    {
                        NumberValueType = NumberValueType.ConstantNumber,
                        ConstantNumber = mExecutor.mAttributeComponent[AttributeType.AttackPower]
                    }
                };

                // The damage is a constant read from AttackPower at this moment, so an attack
                // power of 50 yields a base of 50 before any crit.
                var damageExecutor = Entity.CreateWithParent<ActionUnitDamageExecutor>(this, actionUnitDamage);
                // The damage executor runs on the hit unit. The attacker is recorded only as
                // TriggerUnit.
                damageExecutor.mExecutor = unit;
                damageExecutor.mTriggerData = new TriggerData()
                {
                    TargetUnit = unit,
                    BindUnit = unit,
                    TriggerUnit = mExecutor,
                };
                damageExecutor.BeginExecute();
            }
        }
    }
}
