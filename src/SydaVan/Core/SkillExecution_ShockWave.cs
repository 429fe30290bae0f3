/*
 * Casts a set of bullets. The executor turns toward the input point, plays its skill animation,
 * fires the configured bullets at the animation's skill point, and ends once the rest of the
 * animation time has passed. Each bullet hit comes back through OnCollisionUnit into ExecAttack,
 * which spawns an optional hit effect and starts the configured event chain against the unit that
 * was struck. Bullet emission runs alongside the end of the animation and can outlast EndExecute.
 */
using UnityEngine;
using ET;

namespace SydaVan.Core
{
    public class SkillExecution_ShockWave : SkillExecution
    {
        private SkillConfig_ShockWave mSkillConfig;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            this.mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_ShockWave;
        }

        public override void Executing()
        {
            // Coroutine() starts the async flow without awaiting it, so Executing returns at once.
            this.AsyncExecuting().Coroutine();
        }

        public async ETTask AsyncExecuting()
        {
            var direction = this.mInputPoint - this.mExecutor.mPosition;
            if (direction != UnityEngine.Vector3.zero)
            {
                var angle = MathHelper.GetRotationByDirection(direction);
                this.mExecutor.mUnitViewComponent.SetRotation(angle);
            }

            if (this.mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }

            this.mExecutor.GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.ReleaseSkill);

            // Animation times are in seconds and WaitAsync takes milliseconds, hence the factor of
            // 1000.
            await TimeHelper.WaitAsync(this.mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointTime * 1000f);
            // Not awaited, so delayed bullets keep firing while the remaining animation time
            // elapses.
            this.EmitBullet().Coroutine();
            await TimeHelper.WaitAsync(this.mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointLeftTime * 1000f);
            this.EndExecute();
        }

        private async ETTask EmitBullet()
        {
            foreach (var item in this.mSkillConfig.mBullets)
            {
                // Entries are handled in order, so their delays add up: delays of 0, 0.2 and 0.2
                // fire bullets 0, 0.2 and 0.4 seconds after the skill point.
                if (item.mDelayTime > 0)
                {
                    await TimeHelper.WaitAsync(item.mDelayTime * 1000f);
                }

                // Stops firing if the execution ended during a delay.
                if (this.IsDisposed)
                {
                    break;
                }

                GameObject pointObj = this.mExecutor.mUnitViewComponent.GetPointGameObject(mSkillConfig.mViewPointType);
                var bulletEntity = Entity.Create<BulletEntity>(mSkillConfig.mBulletConfig);
                bulletEntity.OnCollisionUnit = this.OnCollisionUnit;

                // Each bullet heads along the executor's current facing plus the entry's angle
                // offset and aims mBulletDistance beyond the emit point.
                var emitDirection = MathHelper.GetDirectionByRotation(item.mOffsetAngel + this.mExecutor.mUnitViewComponent.GetRotation());
                var emitDestPoint = pointObj.transform.position + emitDirection.normalized * this.mSkillConfig.mBulletDistance;
                bulletEntity.InitBullet(mSkillConfig.mBulletConfig, pointObj.transform.position, this.mExecutor, null, emitDestPoint, this.mSkillConfig.AffectUnitGroupType,
                    this.mSkillConfig.mPenetrateCount);

                bulletEntity.Emit();
            }
        }

        private void OnCollisionUnit(UnitEntity targetEntity, Vector3 position)
        {
            this.ExecAttack(targetEntity, position);
        }

        private void ExecAttack(UnitEntity targetUnit, Vector3 point)
        {
            if (mSkillConfig.IsAttackedUnitEffect && mSkillConfig.mAttackedUnitEffect != null)
            {
                var effectConfig = this.mSkillConfig.mAttackedUnitEffect;
                // An attached effect follows the target; otherwise it is parented to the master
                // entity.
                var effectUnit = effectConfig.IsAttachUnit ? targetUnit : Entity.Master;

                var effectEtity = Entity.CreateWithParent<EffectEntity>(effectUnit, effectConfig);
                effectEtity.InitEffect(effectConfig, this.mExecutor, targetUnit, targetUnit.mPosition);
            }

            var triggerData = new TriggerData()
            {
                BindUnit = targetUnit,
                TriggerUnit = this.mExecutor,
                TargetUnit = targetUnit,
                mInputPoint = targetUnit.mPosition,
                mSkillAbilityEntity = this.mSkillAbility,
            };

            // Each hit gets its own EventExecutor parented to this execution, with the struck unit
            // as both the bound unit and the target.
            var eventExecutor = Entity.CreateWithParent<EventExecutor>(this, this.mSkillConfig.mEventData);
            eventExecutor.mTriggerData = triggerData;
            eventExecutor.BeginExecute();
        }
    }
    
}
