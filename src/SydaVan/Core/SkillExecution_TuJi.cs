/*
 * Dashes the executor toward its target and can then cast a follow-up skill. Executing grants
 * damage immunity, listens for wall hits and starts a slide. Whichever comes first, the end of the
 * slide or a wall hit, runs MoveEnd, which drops the immunity, spawns the end effect and, after
 * mSkillDelayTime, either releases the follow-up or ends the execution. EndExecute undoes anything
 * still active, and the follow-up skill calls it when it finishes.
 */
using UnityEngine;
using ET;

namespace SydaVan.Core
{
    public class SkillExecution_TuJi : SkillExecution
    {
        private SkillConfig_TuJi mSkillConfig;
        /// <summary>
        /// True while this execution holds one increment of the executor's ImmuneDamage count, so
        /// that increment is released once.
        /// </summary>
        private bool mIsImmuneDamage = false;
        /// <summary>
        /// True from the start of the slide until MoveEnd; it keeps MoveEnd from running twice and
        /// tells EndExecute whether motion must be stopped.
        /// </summary>
        private bool mIsMoving = false;

        /// <summary>
        /// The follow-up skill's execution, broken by EndExecute if it is still running.
        /// </summary>
        private SkillExecution mSkillExecution = null;

        /// <summary>
        /// The start-point effect is kept so EndExecute can remove it; the end-point effect is not
        /// tracked.
        /// </summary>
        private EffectEntity mEffectEntity = null;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            this.mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_TuJi;
        }
        
        public override void Executing()
        {
            if (this.mExecutor.mPosition != this.mInputPoint)
            {
                var angle = MathHelper.GetRotationByDirection(this.mInputPoint - this.mExecutor.mPosition);
                this.mExecutor.mUnitViewComponent.SetRotation(angle);
            }

            if (this.mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }

            // A counter rather than a flag, so immunity from other sources stays in force when
            // this one is released.
            this.mExecutor.mBuffStatusCounts[StatusType.ImmuneDamage]++;
            this.mIsImmuneDamage = true;
            
            this.mExecutor.mUnitViewComponent.mGameObject.GetComponent<CollisionListener>().OnCollisionWall += this.OnCollisionWall;

            var distance = this.mSkillConfig.mMaxLength;
            // For unit targets the dash stops at contact: the distance between centres minus both
            // model radii, clamped at 0. Centres 4 apart with radii of 0.5 each give a slide of 3.
            if (this.mSkillConfig.SkillTargetSelectType == SkillTargetSelectType.Unit)
            {
                distance = UnityEngine.Vector3.Distance(this.mExecutor.mPosition, this.mInputTarget.mPosition);
                distance -= this.mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mModeRadius + this.mInputTarget.mUnitViewComponent.mUnitView.mAnimationConfig.mModeRadius;
                if (distance < 0)
                {
                    distance = 0;
                }
            }

            // The direction comes from the facing set above, so the slide heads toward the input
            // point; if the executor already stands on it, the earlier facing is used.
            var direction = MathHelper.GetDirectionByRotation(this.mExecutor.mUnitViewComponent.GetRotation());
            var destPoint = this.mExecutor.mPosition + direction.normalized * distance;
            this.mExecutor.mMotionComponent.SlideToDest(destPoint, this.mSkillConfig.mSpeed, MoveEnd);

            this.mIsMoving = true;
            
            if (this.mSkillConfig.IsStartPointEffect && mSkillConfig.mStartPointEffect != null)
            {
                var effectConfig = this.mSkillConfig.mStartPointEffect;
                var effectUnit = effectConfig.IsAttachUnit ? this.mExecutor : Entity.Master;

                // 没有附加在角色上，是一次性创建在场景节点下的
                var effectEtity = Entity.CreateWithParent<EffectEntity>(effectUnit, effectConfig);
                effectEtity.InitEffect(effectConfig, this.mExecutor, null, this.mExecutor.mPosition);
                this.mEffectEntity = effectEtity;
            }
        }

        private void OnCollisionWall(string tag, UnityEngine.Vector3 position)
        {
            // Trap and Switch collisions do not interrupt the dash.
            if (tag == "Trap" || tag == "Switch")
            {
                return;
            }
            this.mExecutor.mUnitViewComponent.mGameObject.GetComponent<CollisionListener>().OnCollisionWall -= this.OnCollisionWall;

            if (this.mIsMoving)
            {
                this.mExecutor.mMotionComponent.StopMove();
            }
            this.MoveEnd(false);
        }

        public override void EndExecute()
        {
            if (IsDisposed)
            {
                return;
            }

            // The immunity may already have been released in MoveEnd; the flag prevents a second
            // decrement.
            if (this.mIsImmuneDamage)
            {
                this.mExecutor.mBuffStatusCounts[StatusType.ImmuneDamage]--;
            }
            this.mIsImmuneDamage = false;
            this.mExecutor.mUnitViewComponent.mGameObject.GetComponent<CollisionListener>().OnCollisionWall -= this.OnCollisionWall;

            if (this.mSkillExecution != null && !this.mSkillExecution.IsDisposed)
            {
                this.mExecutor.mSkillComponent.BreakSkill(this.mSkillExecution);
            }
            this.mSkillExecution = null;
            
            if (this.mIsMoving)
            {
                this.mExecutor.mMotionComponent.StopMove();
            }

            if (this.mEffectEntity != null && !this.mEffectEntity.IsDisposed)
            {
                this.mEffectEntity.Remove();
            }
            
            base.EndExecute();
        }

        private void MoveEnd(bool isFinished)
        {
            // Both the slide callback and a wall hit lead here; only the first one proceeds.
            if (!this.mIsMoving)
            {
                return;
            }
            this.mIsMoving = false;
            
            // 释放结束点特效
            if (this.mSkillConfig.IsEndPointEffect && this.mSkillConfig.mEndPointEffect != null)
            {
                var effectConfig = this.mSkillConfig.mEndPointEffect;
                var effectUnit = effectConfig.IsAttachUnit ? this.mExecutor : Entity.Master;

                // 没有附加在角色上，是一次性创建在场景节点下的
                var effectEtity = Entity.CreateWithParent<EffectEntity>(effectUnit, effectConfig);
                effectEtity.InitEffect(effectConfig, this.mExecutor, null, this.mExecutor.mPosition);
            }
            
            if (this.mIsImmuneDamage)
            {
                this.mExecutor.mBuffStatusCounts[StatusType.ImmuneDamage]--;
                this.mIsImmuneDamage = false;
            }
            
            // The follow-up waits mSkillDelayTime seconds; without follow-up skill data the dash
            // just ends.
            StartSchedulerOnce(() =>
            {
                if (this.mSkillConfig.mSkillData != null)
                {
                    this.ReleaseSkill();
                }
                else
                {
                    this.EndExecute();
                }
            }, this.mSkillConfig.mSkillDelayTime);
        }

        private void ReleaseSkill()
        {
            UnitEntity targetEntity = null;
            UnityEngine.Vector3 targetPoint = UnityEngine.Vector3.zero;
            // A unit-targeted follow-up needs this dash to have a unit target as well, otherwise
            // the execution ends without casting it.
            if (this.mSkillConfig.mSkillData.SkillTemplateConfig.SkillTargetSelectType == SkillTargetSelectType.Unit)
            {
                if (this.mSkillAbility.mSkillData.SkillTemplateConfig.SkillTargetSelectType != SkillTargetSelectType.Unit)
                {
                    this.EndExecute();
                    return;
                }

                // The range check uses the executor's position after the dash, so a dash stopped
                // short by a wall can fail it and end the skill.
                targetEntity = this.mInputTarget;
                // 释放范围检测
                if (UnityEngine.Vector3.Distance(targetEntity.mPosition, this.mExecutor.mPosition) >
                    this.mSkillConfig.mSkillData.SkillTemplateConfig.ReleaseRange)
                {
                    this.EndExecute();
                    return;
                }
                targetPoint = targetEntity.mPosition;
            }
            else
            {
                // A follow-up that does not target units is cast on the executor at its own
                // position.
                targetEntity = this.mExecutor;
                targetPoint = targetEntity.mPosition;
            }

            // EndExecute is passed as the completion callback, so this dash ends when the
            // follow-up finishes.
            this.mSkillExecution = this.mExecutor.mSkillComponent.ReleaseSkill(this.mSkillConfig.mSkillData, targetEntity, targetPoint, this.EndExecute);
        }
    }
}
