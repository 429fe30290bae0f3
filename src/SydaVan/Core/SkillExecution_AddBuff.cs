/*
 * Casts an add-buff skill along the caster's animation timeline. Awake caches the template config
 * as SkillConfig_AddBuff, and Executing starts the async sequence without awaiting it. The
 * sequence plays the release animation, effect and sound, then waits until the skill point and
 * attaches the configured buff to mInputTarget. It then waits out the rest of the animation,
 * starts the caster's shared skill interval and ends the execution.
 */
using ET;

namespace SydaVan.Core
{
    public class SkillExecution_AddBuff : SkillExecution
    {
        private SkillConfig_AddBuff mSkillConfig;
        
        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            
            // Null when the skill's template is another config type.
            mSkillConfig = mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_AddBuff;
        }

        public override void Executing()
        {
            // Coroutine runs the task without awaiting it, so Executing returns before the buff is
            // applied.
            AsyncExecuting().Coroutine();
        }
        
        private async ETTask AsyncExecuting()
        {
            mExecutor.GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.ReleaseSkill);
            
            if (mSkillConfig.IsAttackedPointEffect && mSkillConfig.mAttackedPointEffect != null)
            {
                var effectConfig = mSkillConfig.mAttackedPointEffect;
                Entity.CreateWithParent<EffectEntity>(mExecutor, effectConfig).InitEffect(effectConfig, mExecutor, mExecutor, mExecutor.mPosition);
            }
            
            if (mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }
            
            // Animation times are in seconds and the wait takes milliseconds, so 0.4 becomes 400.
            await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointTime * 1000f);
            // The execution can be disposed during the wait; returning here keeps the buff from
            // being applied afterwards.
            if (IsDisposed)
            {
                return;
            }
            
            var buffAbility = mInputTarget.AttachBuffAbility<BuffAbilityEntity>(mSkillConfig.mAddBuff);
            buffAbility.mCaster = mExecutor;
            buffAbility.mLifeTime = mSkillConfig.mContinueTime;
            buffAbility.ActivateAbility();

            if (mSkillConfig.IsAttackedUnitEffect && mSkillConfig.mAttackedUnitEffect != null)
            {
                var effectConfig = mSkillConfig.mAttackedUnitEffect;
                Entity.CreateWithParent<EffectEntity>(mInputTarget, effectConfig).InitEffect(effectConfig, mExecutor, mInputTarget, mInputTarget.mPosition);
            }
            
            await TimeHelper.WaitAsync(mExecutor.mUnitViewComponent.mUnitView.mAnimationConfig.mSkillPointLeftTime * 1000f);
            if (IsDisposed)
            {
                return;
            }
            // Starts the interval that IsEnableRelease checks before any of this unit's skills
            // other than normal attacks.
            mExecutor.mAttackComponent.mSkillIntervalTime = mExecutor.mUnitDataObject.SkillInterval;
            EndExecute();
        }
    }
}
