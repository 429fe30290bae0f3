/*
 * Runtime buff on a unit. ActivateAbility applies what the BuffDataObject describes, EndAbility
 * reverses it, and Update counts down mLifeTime. Activation raises the owner's per-status
 * counters, applies attribute add/subtract modifiers, attaches and activates child buffs, and
 * creates expand abilities. It also runs events once, on a schedule, or on owner events, and can
 * spawn an effect. Awake must run first, because it sets mBuffData and the starting lifetime.
 * Child buffs get mCaster copied before their activation.
 */
using System.Collections.Generic;
using ET;
using UnityEngine;

namespace SydaVan.Core
{

    public class BuffAbilityEntity : AbilityEntity, IEventHandler
    {
        public UnitEntity mCaster { get; set; }

        public BuffDataObject mBuffData { get; set; }
        
        /// <summary>
        /// Remaining lifetime, in the same units as dt, starting at DefaultContinueTime. Values at
        /// or below zero never count down, so such a buff lasts until EndAbility is called.
        /// Example: a lifetime of 3 with dt 0.5 expires on the sixth Update.
        /// </summary>
        public float mLifeTime = -1;

        /// <summary>
        /// Child buffs attached on activation and destroyed in EndAbility.
        /// </summary>
        private List<BuffAbilityEntity> mChildBuffs { get; set; } = new List<BuffAbilityEntity>();

        /// <summary>
        /// Expand abilities created only when BuffExpand is set.
        /// </summary>
        private List<BuffExpandAbilityEntity> mBuffExpandAbilityList = new List<BuffExpandAbilityEntity>();

        /// <summary>
        /// Effect spawned at the owner on activation and destroyed in EndAbility.
        /// </summary>
        private EffectEntity mEffectEntity;
        
        public override void Awake(object initData)
        {
            base.Awake(initData);
            this.mBuffData = initData as BuffDataObject;
            // UpdateComponent drives Update, which performs the lifetime countdown.
            this.AddComponent<UpdateComponent>();
            this.mLifeTime = this.mBuffData.DefaultContinueTime;
        }

        public override void ActivateAbility()
        {
            Log.Debug("添加buff:" + mBuffData.Name);
            
            if (this.mBuffData.StatusType != StatusType.None)
            {
                // Every StatusType value gets a counter key. Each value sharing a bit with the
                // buff's StatusType is incremented. None never matches, since x & None equals
                // None. Counting instead of flagging lets overlapping buffs keep a status until
                // the last one ends.
                foreach (StatusType statusType in System.Enum.GetValues(typeof(StatusType)))
                {
                    if (!this.mOwnerEntity.mBuffStatusCounts.ContainsKey(statusType))
                    {
                        this.mOwnerEntity.mBuffStatusCounts.Add(statusType, 0);
                    }
                    
                    if((this.mBuffData.StatusType & statusType) != StatusType.None )
                    {
                        this.mOwnerEntity.mBuffStatusCounts[statusType]++;
                    }
                }
            }
            
            //属性修改
            foreach (var attributeModify in this.mBuffData.AttributeModifyList)
            {
                // INCREASE adds and REDUCE subtracts. Other operators are logged and skipped.
                // EndAbility applies the opposite operation with the same Value, so the net change
                // is zero.
                if(attributeModify.OperatorType == OperatorType.INCREASE)
                {
                    this.mOwnerEntity.mAttributeComponent[attributeModify.NumericType] += attributeModify.Value;
                }
                else if(attributeModify.OperatorType == OperatorType.REDUCE)
                {
                    this.mOwnerEntity.mAttributeComponent[attributeModify.NumericType] -= attributeModify.Value;
                }
                else
                {
                    Log.Warning("属性修改只支持加减: buff=" + this.mBuffData.Name);
                }
            }

            foreach (var buffDataObject in this.mBuffData.ChildBuffList)
            {
                // The child is attached to the same owner. The caster is copied before activation
                // so the child's events see it.
                BuffAbilityEntity childBuffAbilityEntity = this.mOwnerEntity.AttachBuffAbility<BuffAbilityEntity>(buffDataObject);
                childBuffAbilityEntity.mCaster = this.mCaster;
                this.mChildBuffs.Add(childBuffAbilityEntity);
                childBuffAbilityEntity.ActivateAbility();
            }

            if (this.mBuffData.BuffExpand)
            {
                foreach (BuffExpandAbilityConfigBase buffExpandAbilityConfigBase in this.mBuffData.BuffExpandAbilityList)
                {
                    // CreateExecution creates the expand entity as a child of mCaster, passing the
                    // config itself as init data.
                    BuffExpandAbilityEntity buffExpandAbilityEntity = buffExpandAbilityConfigBase.CreateExecution(mCaster, buffExpandAbilityConfigBase);
                    buffExpandAbilityEntity.ActivateAbility();
                    this.mBuffExpandAbilityList.Add(buffExpandAbilityEntity);
                }
            }

            foreach (EventData eventData in this.mBuffData.EventDataList)
            {
                // Once runs immediately with the owner as BindUnit and the caster as TriggerUnit.
                // Interval passes the same call to StartScheduler with ExecInterval. Event
                // registers this buff under the trigger type's name, and EventHandler does the
                // filtering.
                if(eventData.EventExecType == EventExecType.Once)
                {
                    TriggerData triggerData = new TriggerData() { BindUnit = this.mOwnerEntity, TriggerUnit = this.mCaster};
                    ExecEvent(eventData, triggerData);
                }
                else if(eventData.EventExecType == EventExecType.Interval)
                {
                    TriggerData triggerData = new TriggerData() { BindUnit = this.mOwnerEntity, TriggerUnit = this.mCaster };
                    // Since C# 5, each foreach iteration gets its own eventData, so each scheduled
                    // callback keeps its own event.
                    StartScheduler(delegate()
                    {
                        ExecEvent(eventData, triggerData);
                    }, eventData.ExecInterval);
                }
                else if(eventData.EventExecType == EventExecType.Event)
                {
                    this.mOwnerEntity.mEventComponent.AddListener(eventData.EventTriggerType.ToString(), this);
                }
            }

            // An effect is spawned only when the flag is set and the config is present.
            if (this.mBuffData.IsAttackedPointEffect && this.mBuffData.mAttackedPointEffect != null)
            {
                EffectConfig mAttackedPointEffect = this.mBuffData.mAttackedPointEffect;
                EffectEntity effectEntity = Entity.CreateWithParent<EffectEntity>(this.mOwnerEntity, mAttackedPointEffect);
                effectEntity.InitEffect(mAttackedPointEffect, this.mOwnerEntity, this.mOwnerEntity, this.mOwnerEntity.mPosition);
                this.mEffectEntity = effectEntity;
            }
        }

        private void ExecEvent(EventData eventData, TriggerData triggerData)
        {
            // Every run creates a new EventExecutor as a child of this buff, carrying its own
            // trigger data.
            EventExecutor eventExecutor = Entity.CreateWithParent<EventExecutor>(this, eventData);
            eventExecutor.mTriggerData = triggerData;
            eventExecutor.BeginExecute();
        }

        protected override void EndAbility()
        {
            // Once the buff is disposed, later calls return early.
            if(this.IsDisposed)
            {
                return;
            }
            
            // Children are destroyed before this buff reverses its own changes.
            foreach (BuffAbilityEntity childBuff in mChildBuffs)
            {
                Entity.Destroy(childBuff);
            }
            mChildBuffs.Clear();

            if (this.mBuffData.StatusType != StatusType.None)
            {
                foreach (StatusType statusType in System.Enum.GetValues(typeof(StatusType)))
                {
                    // Mirrors activation: each matching status counter is decremented. A missing
                    // key is created first, so the decrement still has a key to work on.
                    if (!this.mOwnerEntity.mBuffStatusCounts.ContainsKey(statusType))
                    {
                        this.mOwnerEntity.mBuffStatusCounts.Add(statusType, 0);
                    }
                    
                    if((this.mBuffData.StatusType & statusType) != StatusType.None )
                    {
                        this.mOwnerEntity.mBuffStatusCounts[statusType]--;
                    }
                }
            }

            foreach (var attributeModify in this.mBuffData.AttributeModifyList)
            {
                if(attributeModify.OperatorType == OperatorType.INCREASE)
                {
                    this.mOwnerEntity.mAttributeComponent[attributeModify.NumericType] -= attributeModify.Value;
                }
                else if(attributeModify.OperatorType == OperatorType.REDUCE)
                {
                    this.mOwnerEntity.mAttributeComponent[attributeModify.NumericType] += attributeModify.Value;
                }
                else
                {
                    Log.Warning("属性修改只支持加减: buff=" + this.mBuffData.Name);
                }
            }

            if (this.mBuffData.BuffExpand)
            {
                foreach (var buffExpandAbilityEntity in this.mBuffExpandAbilityList)
                {
                    Entity.Destroy(buffExpandAbilityEntity);
                }
                mBuffExpandAbilityList.Clear();
            }

            // Removes every listener this buff registered, including the Event-type ones added on
            // activation.
            this.mOwnerEntity.mEventComponent.RemoveAllListener(this);
            this.mOwnerEntity.UnAttackBuffAbility(this);
            
            if(mEffectEntity != null)
            {
                Entity.Destroy(mEffectEntity);
            }
            mEffectEntity = null;
            Log.Debug("移除buff:" + mBuffData.Name);
            
            base.EndAbility();
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            // Only positive lifetimes count down, and EndAbility runs on the tick that reaches
            // zero or below.
            if(mLifeTime > 0)
            {
                mLifeTime -= dt;
                if(mLifeTime <= 0)
                {
                    EndAbility();
                }
            }
        }

        public void EventHandler(string eventType, TriggerData triggerData)
        {
            // Iterating a copy lets EventDataList change during handling. IsDisposed is rechecked
            // each pass because an executed event may end this buff.
            foreach (var eventData in new List<EventData>(this.mBuffData.EventDataList))
            {
                if (IsDisposed)
                {
                    return;
                }
                
                // The enum name string is compared with eventType, which matches the key used in
                // AddListener.
                if (eventData.EventExecType == EventExecType.Event && eventData.EventTriggerType.ToString() == eventType)
                {
                    // BindUnit is changed on a copy, so the caller's trigger data keeps its own
                    // BindUnit.
                    TriggerData triggerData1 = triggerData.Copy();
                    triggerData1.BindUnit = this.mOwnerEntity;
                    ExecEvent(eventData, triggerData1);
                }
            }
        }
    }
}
