/*
 * Compares the momentum of the two opposing crickets and sets the caster's base attack from the
 * result. It takes the first unit of each team, shows a target effect, and then pauses. A tie ends
 * the skill with no change. Otherwise the winner's attack rises and the loser's falls, in
 * proportion to its share of the total attack and the momentum gap. After the change, it shows an
 * up or down effect and ends after a last pause.
 */
using System;
using UnityEngine;
using ET;

namespace SydaVan.Core
{
    [SkillAttribute("气势", (int)SkillType.Momentum,typeof(SkillExecution_Momentum))]
    public class SkillConfig_Momentum : SkillConfigBase
    {
        protected override string InfoLabel { get; set; } = "蛐蛐气势比拼";

        /// <summary>
        /// Effect played on the caster at the start, before the comparison.
        /// </summary>
        public EffectConfig mTargetEffect = new EffectConfig();
        /// <summary>
        /// Played only when the caster has the higher momentum.
        /// </summary>
        public EffectConfig mWinEffect = new EffectConfig();
        /// <summary>
        /// One of these two is played after the second pause: the up effect when the caster won,
        /// the down effect when it lost.
        /// </summary>
        public EffectConfig mUpAttrEffect = new EffectConfig();
        public EffectConfig mDownAttrEffect = new EffectConfig();
    }
    
    
    public class SkillExecution_Momentum : SkillExecution
    {
        private SkillConfig_Momentum mSkillConfig;

        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            mSkillConfig = this.mSkillAbility.mSkillData.SkillTemplateConfig as SkillConfig_Momentum;
        }
        public override void Executing()
        {
            AsyncExecuting().Coroutine();
        }

        private async ETTask AsyncExecuting()
        {
            var selfCricket = BattleContext.Instance.mSelfTeamList[0].mUnitViewComponent.mUnitView as GameUnitView;
            var enemyCricket = BattleContext.Instance.mEnemyTeamList[0].mUnitViewComponent.mUnitView as GameUnitView;
            // The caster's own side decides which of the two crickets is "mine" and which is the
            // opponent.
            CricketProperty mine = mExecutor.mGroupType == GroupType.SelfTeam ? selfCricket.mCrickInfo : enemyCricket.mCrickInfo;
            CricketProperty other = mExecutor.mGroupType == GroupType.SelfTeam ? enemyCricket.mCrickInfo : selfCricket.mCrickInfo;

            var targetEffect = mSkillConfig.mTargetEffect;
            // The effect is parented to the caster when it attaches to the unit, otherwise to the
            // master entity; the same pattern is used for every effect below.
            Entity.CreateWithParent<EffectEntity>(targetEffect.IsAttachUnit ? mExecutor : Entity.Master, targetEffect).InitEffect
                        (targetEffect, mExecutor, mExecutor, mExecutor.mPosition);
            
            if (mSkillConfig.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillConfig.mSkillAudioClip);
            }

            await TimeHelper.WaitAsync(1500).GetAwaiter();
            
            // Equal momentum ends the skill right after the first pause, with no attribute change
            // and no win, up or down effect.
            if (mine.curMomentum == other.curMomentum)
            {
                EndExecute();
                return;
            }

            if (mine.curMomentum > other.curMomentum)
            {
                // The new base attack is attack + attack / (both attacks) * momentum gap / 5. For
                // example, attack 20 against 5 with a gap of 10 gives (100 + 0.8 * 10) / 5 = 21.6,
                // stored as 21.
                var value = (mine.curAttack * 5 + mine.curAttack*1f /(mine.curAttack + other.curAttack) * (mine.curMomentum-other.curMomentum) ) / 5f;
                mExecutor.mAttributeComponent[AttributeType.AttackPowerBase] = (int) value;
                Debug.Log(mine.curAttack+"->"+value);
                
                var winEffect = mSkillConfig.mWinEffect;
                Entity.CreateWithParent<EffectEntity>(winEffect.IsAttachUnit ? mExecutor : Entity.Master, winEffect).InitEffect
                            (winEffect, mExecutor, mExecutor, mExecutor.mPosition);
                
            }
            else
            {
                // This mirrors the winning formula with a subtraction. Attack 20 against 5 with a
                // gap of 10 gives (100 - 8) / 5 = 18.4, stored as 18, and the result is never
                // below 1.
                var value = (mine.curAttack * 5 - mine.curAttack * 1f / (mine.curAttack + other.curAttack) * (other.curMomentum - mine.curMomentum) ) / 5f;
                if (value < 1)
                {
                    value = 1;
                }
                mExecutor.mAttributeComponent[AttributeType.AttackPowerBase] = (int) value;
                Debug.Log(mine.curAttack+"->"+value);
            }

            await TimeHelper.WaitAsync(1500).GetAwaiter();
            // Momentum is compared again here to pick the up or down effect.
            var effect = mine.curMomentum > other.curMomentum ? mSkillConfig.mUpAttrEffect : mSkillConfig.mDownAttrEffect;
            Entity.CreateWithParent<EffectEntity>(effect.IsAttachUnit ? mExecutor : Entity.Master, effect).InitEffect
                        (effect, mExecutor, mExecutor, mExecutor.mPosition);

            await TimeHelper.WaitAsync(1000).GetAwaiter();
            EndExecute();
        }
        
        
    }
}
