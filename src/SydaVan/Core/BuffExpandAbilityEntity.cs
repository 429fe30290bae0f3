/*
 * Expand-ability entity base, whose EventHandler does nothing unless overridden, plus one concrete
 * config/ability pair. On activation the ability subscribes to the owner's pre/post receive-attack
 * and post receive-damage events, and on end it unsubscribes. After damage it rolls against
 * CounterattackValue and, on success, zeroes the attack interval time. After an attack it knocks
 * the owner away from the attacker, farther on a crit, while holding a behaviour lock for 500.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// buff拓展属性技能Entity
    /// </summary>
    public class BuffExpandAbilityEntity : AbilityEntity, IEventHandler
    {
        public virtual void EventHandler(string eventType, TriggerData triggerData)
        {
            
        }
    }

    /// <summary>
    /// 蟋蟀被攻击拓展
    /// </summary>
    [BuffAttribute("蟋蟀被攻击", 0, typeof(BuffExpandAbility_CricketAttacked))]
    public class BuffExpandConfig_CricketAttacked : BuffExpandAbilityConfigBase
    {
    }

    /// <summary>
    /// 蟋蟀被攻击拓展
    /// </summary>
    public class BuffExpandAbility_CricketAttacked : BuffExpandAbilityEntity
    {
        /// <summary>
        /// Typed view of the init data, which CreateExecution sets to the config instance.
        /// </summary>
        private BuffExpandConfig_CricketAttacked mBuffConfig
        {
            get
            {
                return this.mInitData as BuffExpandConfig_CricketAttacked;
            }
        }
        public override void ActivateAbility()
        {
            base.ActivateAbility();
            this.mOwnerEntity.mEventComponent.AddListener(EventTriggerType.PreReceiveAttack, this);
            this.mOwnerEntity.mEventComponent.AddListener(EventTriggerType.PostReceiveAttack, this);
            this.mOwnerEntity.mEventComponent.AddListener(EventTriggerType.PostReceiveDamage, this);
        }




        protected override void EndAbility()
        {
            this.mOwnerEntity.mEventComponent.RemoveListener(EventTriggerType.PreReceiveAttack, this);
            this.mOwnerEntity.mEventComponent.RemoveListener(EventTriggerType.PostReceiveAttack, this);
            this.mOwnerEntity.mEventComponent.RemoveListener(EventTriggerType.PostReceiveDamage, this);
            
            base.EndAbility();
        }

        public override void EventHandler(string eventType, TriggerData triggerData)
        {
            // Listeners receive the event name as a string. Enum.Parse throws for names that are
            // not in EventTriggerType.
            EventTriggerType eventTriggerType = (EventTriggerType)System.Enum.Parse(typeof(EventTriggerType), eventType);
            switch (eventTriggerType)
            {
                case EventTriggerType.PostReceiveDamage:
                    Counterattack();
                    break;
                case EventTriggerType.PostReceiveAttack:
                    // PostReceiveAttack is expected to carry an AttackedTriggerData, whose IsCrit
                    // chooses the knockback length.
                    AttackedTriggerData attackedTriggerData = triggerData as AttackedTriggerData;
                    // The knockback runs through Coroutine(), so the handler returns without
                    // waiting for it to finish.
                    Repal(triggerData.TriggerUnit, attackedTriggerData.IsCrit).Coroutine();
                    break;
            }
        }

        private async ETTask Repal(UnitEntity attackUnit, bool crit)
        {
            // The lock is held for the slide and released after TimeHelper.WaitAsync(500).
            this.mOwnerEntity.mBehaviorComponent.AddBehaviorLock();
            
            Vector3 dir = this.mOwnerEntity.mPosition - attackUnit.mPosition;
            // The push goes along the attacker-to-owner direction: 1 unit on a crit, 0.3
            // otherwise. Example: attacker at the origin, owner at (2,0,0) with no crit gives
            // (2.3,0,0).
            Vector3 dest = this.mOwnerEntity.mPosition + dir.normalized * (crit?1f:0.3f);
            this.mOwnerEntity.mMotionComponent.SlideToDest(dest, 10f, null, UpdateDirection);
            // Adds a random twist of Utils.RandomRange(-10, 10) degrees to the current facing.
            this.mOwnerEntity.mUnitViewComponent.SetRotation(this.mOwnerEntity.mUnitViewComponent.GetRotation() + Utils.RandomRange(-10, 10));

            await TimeHelper.WaitAsync(500);
            this.mOwnerEntity.mBehaviorComponent.RemoveBehaviorLock();
        }

        private void Counterattack()
        {
            // A roll below CounterattackValue counterattacks, so with a value of 30, rolls 0 to 29
            // pass.
            if (Utils.RandomRange(0, 100) >= this.mOwnerEntity.mAttributeComponent[AttributeType.CounterattackValue])
            {
                return;
            }

            // The counterattack consists of resetting the attack component's mAttackIntervalTime
            // to 0.
            mOwnerEntity.mAttackComponent.mAttackIntervalTime = 0;
            Debug.Log("反击");
        }

        /// <summary>
        /// Step callback for the knockback slide. Its body is empty, so the facing stays as Repal
        /// left it.
        /// </summary>
        private void UpdateDirection(Vector3 dir)
        {
            
        }
        
    }
}
