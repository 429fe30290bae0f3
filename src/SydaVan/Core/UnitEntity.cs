/*
 * A battle unit built from a UnitDataObject. Awake adds its components, attaches its normal attack
 * and listed skills as child ability entities, and sets every status count to zero. Update watches
 * Hp each frame; at zero it plays the death animation once and tears the unit down. Teardown stops
 * movement, ends the running behaviour, removes the unit from the battle context and destroys the
 * entity after a delay. OnDelete takes the same path without the animation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    public class UnitEntity : Entity
    {
        public GroupType mGroupType;
        public UnitDataObject mUnitDataObject;
        public AttributeComponent mAttributeComponent;
        public EventComponent mEventComponent;
        public SkillComponent mSkillComponent;
        public AttackComponent mAttackComponent;
        public MotionComponent mMotionComponent;
        public UnitViewComponent mUnitViewComponent;
        public AIComponent mAIComponent;
        public BehaviorComponent mBehaviorComponent;

        public SkillAbilityEntity mNormalAttackSKill;
        public List<SkillAbilityEntity> mSkillList = new List<SkillAbilityEntity>();
        public List<BuffAbilityEntity> mBuffList = new List<BuffAbilityEntity>();
        /// <summary>
        /// For each status, how many sources currently apply it. Awake fills every status with 0,
        /// so lookups by key do not miss.
        /// </summary>
        public Dictionary<StatusType,int> mBuffStatusCounts = new Dictionary<StatusType,int>();

        private Vector3 _position;
        public Vector3 mPosition
        {
            get => _position;
            // The value is always stored here and is also pushed to the view when one is attached.
            set {
                _position = value;
                if (mUnitViewComponent != null)
                {
                    mUnitViewComponent.SetPosition(value);
                }
                    
            }
        }
        public Vector3 mAttckPointPosition
        {
            // Reads the view's attack point directly, so the view component and that point must
            // exist.
            get => mUnitViewComponent.GetPointGameObject(ViewPointType.Attack).transform.position;

        }

        public float mAttackRange
        {
            get {

                // The normal attack's release range takes priority. The unit data's default range
                // applies only without a normal attack.
                if (mNormalAttackSKill != null)
                {
                    return mNormalAttackSKill.mSkillData.SkillTemplateConfig.ReleaseRange;
                }
                return mUnitDataObject.DefaultAttackRange;
            }
        }

        public bool mEnableMove
        {
            get { 
                // Any count above zero blocks movement, so every source must be removed before the
                // unit can move again.
                if (mBuffStatusCounts[StatusType.MoveForbid] > 0)
                {
                    return false;
                }
                return true;
            }
        }

        public bool mIsDead
        {
            get
            {
                // Hp at or below zero counts as dead.
                return mAttributeComponent[AttributeType.Hp] <= 0;
            }
        }

        /// <summary>
        /// Latches when death handling starts, so Update and OnDelete run OnDead only once.
        /// </summary>
        private bool mIsDestorying = false;

        public override void Awake(object initData = null)
        {
            mUnitDataObject = initData as UnitDataObject;
            AddComponent<UpdateComponent>();
            mAttributeComponent = AddComponent<AttributeComponent>();
            mEventComponent = AddComponent<EventComponent>();
            mSkillComponent = AddComponent<SkillComponent>();
            mAttackComponent = AddComponent<AttackComponent>();
            mMotionComponent = AddComponent<MotionComponent>();
            mAIComponent = AddComponent<AIComponent>();
            mBehaviorComponent = AddComponent<BehaviorComponent>();
            if (mUnitDataObject.DefaultNormalAttack != null)
            {
                // The normal attack goes through AttachSkillAbility, so it is also in mSkillList
                // and GetSkillAbility can find it.
                mNormalAttackSKill = AttachSkillAbility<SkillAbilityEntity>(mUnitDataObject.DefaultNormalAttack);
            }
            foreach (var item in mUnitDataObject.SkillList)
            {
                // An empty slot left in the editor's list holds no skill.
                if (item == null)
                    continue;
                AttachSkillAbility<SkillAbilityEntity>(item);
            }
            // Adds one entry per StatusType value, starting at zero.
            foreach (var item in typeof(StatusType).GetEnumValues())
            {
                mBuffStatusCounts.Add((StatusType)item,0);
            }

        }

        public override void Update(float dt)
        {
            base.Update(dt);
            // Death is checked after the base update. The latch keeps this from running again
            // while Hp stays at zero.
            if (mIsDestorying == false && mIsDead)
            {
                mIsDestorying = true;
                // Passing null gives no callback, so the death animation is not awaited.
                GetComponent<UnitViewComponent>().PlayAnimation(AnimationType.Dead,null) ;
                OnDead();
            }
        }

        private void OnDead()
        {
            mMotionComponent.StopMove();
            if (mBehaviorComponent.mCurBehaviorExecution != null)
            {
                // Ends the behaviour execution still running before the unit leaves the battle.
                mBehaviorComponent.mCurBehaviorExecution.EndExecute();
            }
            mUnitViewComponent.mUnitView.PreDestory();
            BattleContext.Instance.RemoveUnitEntity(this);
            // Destruction is scheduled 4 units later, in the time unit StartSchedulerOnce uses,
            // after the unit has already left the battle context.
            StartSchedulerOnce(() => {
                Entity.Destroy(this);
            }, 4);
        }
        /// <summary>
        /// The flag and Hp are set first, so the next Update does not run OnDead a second time. The
        /// view is hidden instead of playing the death animation. A unit already dying is left to
        /// its scheduled destroy.
        /// </summary>
        public void OnDelete()
        {
            if (mIsDestorying)
                return;
            mIsDestorying = true;
            mAttributeComponent[AttributeType.Hp] = 0;
            mUnitViewComponent.mGameObject.SetActive(false);
            OnDead();
        }
        private T AttachAbility<T>(object configObject) where T : AbilityEntity
        {
            // Abilities are created as child entities of this unit, each with its config object.
            return CreateWithParent<T>(this, configObject);
        }
        public T AttachSkillAbility<T>(object configObject) where T : SkillAbilityEntity
        {
            T t = AttachAbility<T>(configObject);
            mSkillList.Add(t);
            return t;
        }

        public SkillAbilityEntity GetSkillAbility(string skillId)
        {
            // Linear search by skill Id that returns the first match, or null.
            foreach (var item in mSkillList)
            {
                if (item.mSkillData.Id == skillId)
                {
                    return item;
                }
            }
            return null;
        }

        public T AttachBuffAbility<T>(object configObject) where T : BuffAbilityEntity
        {
            T t = AttachAbility<T>(configObject);
            mBuffList.Add(t);
            return t;
        }

        public void UnAttackBuffAbility(BuffAbilityEntity buff)
        {
            // Only removes the buff from the list; the buff entity is not destroyed here.
            mBuffList.Remove(buff);
        }


        public void TriggerEvent(string eventType, TriggerData triggerData)
        {
            mEventComponent.TriggerEvent(eventType,triggerData);
        }

        public Vector3 GetBulletPosition()
        {
            // Falls back to the unit's own position when there is no view or no launch point.
            var c = GetComponent<UnitViewComponent>();
            if (c == null)
            {
                return this.mPosition;
            }
            var go = c.GetPointGameObject(ViewPointType.BulletLaunch);
            if (go == null)
            {
                return this.mPosition;
            }
            return go.transform.position;
        }
    }
}
