/*
 * Scene component for a battle unit. On Start it creates the matching UnitEntity, wires its view,
 * navigation and motion components and registers it with BattleContext. Each frame it then copies
 * the entity's attributes into inspector fields. In FixedUpdate the motion component moves the
 * unit using scaled time, and the rigidbody is kept from adding motion of its own. Subclasses
 * supply the animation methods and can react through AfterInit, OnHpChanged and OnShowSkill.
 */
using UnityEngine;
using DG.Tweening;
using SydaVan.Core;

namespace SydaVan.Core
{
    public abstract class UnitViewBase : CustomBehaviour
    {
        public UnitEntity mUnitEntity;

        public UnitDataObject mUnitData;
        public GroupType mGroupType;

        public bool mIsSelf;

        [HideInInspector]
        public Rigidbody2D mRigidbody;

        /// <summary>
        /// Inspector mirrors of the entity's attributes, rewritten every frame by UpdateProperty;
        /// editing them does not change the entity.
        /// </summary>
        public int mHp;
        public int mAttackPower;
        public float mCritProbability;
        public int mCritMultiplier;
        public float mParry;
        public int mParryValue;
        public float mCounterattackValue;
        public float mKillPowerRate;
        public int mAttackDesire;
        public float mAttackInterval;
        
        
        public abstract void PlayAttackAnimation(float attackInterval = 0);
        public abstract void PlayReleaseSkillAnimation();
        public abstract void PlayDeadAnimation();
        public abstract void PlayMoveAnimation();
        public abstract void PlayIdleAnimation();
        public abstract void PlayAnimation(string stateName);
        public abstract void SetSpeed(float speed);

        public AnimationConfig mAnimationConfig { get; private set; }

        /// <summary>
        /// Receives the fixed step scaled by the battle time scale; InitUnit subscribes the motion
        /// component's FixedUpdate to it.
        /// </summary>
        public event System.Action<float> OnFixedUpdate;

        public virtual void Start()
        {
            // AfterInit runs only once the entity exists and is registered.
            this.InitUnit();
            this.AfterInit();
        }

        public virtual void InitUnit()
        {
            this.mUnitEntity = Entity.CreateWithParent<UnitEntity>(BattleContext.Instance, this.mUnitData);
            this.mUnitEntity.mUnitViewComponent = this.mUnitEntity.AddComponent<SydaVan.Core.UnitViewComponent>(this.gameObject);

            var navMeshAgent2D = this.GetComponent<NavMeshAgent2D>();
            // The self unit's NavMeshAgent2D is disabled. Other units navigate with it at the
            // data's MoveSpeed, and a unit without the component gets no agent assigned.
            if (this.mIsSelf)
            {
                if (navMeshAgent2D != null)
                    navMeshAgent2D.enabled = false;
            }
            else
            {
                if (navMeshAgent2D != null)
                {
                    navMeshAgent2D.speed = this.mUnitData.MoveSpeed;
                    this.mUnitEntity.mMotionComponent.mNavMeshAgent = navMeshAgent2D;
                }
            }

            this.OnFixedUpdate += this.mUnitEntity.mMotionComponent.FixedUpdate;
            
            this.mAnimationConfig = this.GetComponentInChildren<AnimationConfig>();
            this.mRigidbody = this.GetComponent<Rigidbody2D>();

            this.mUnitEntity.mGroupType = this.mGroupType;

            // The entity keeps the scene position except for z, which is -7 for the self unit and
            // -6 for the others.
            var position = this.transform.position;
            position.z = this.mIsSelf? -7: -6;
            this.mUnitEntity.mPosition = position;

            BattleContext.Instance.AddUnitEntity(this.mUnitEntity);

            if (this.mIsSelf)
            {
                BattleContext.Instance.mSelfUnit = this.mUnitEntity;
            }
        }

        protected virtual void AfterInit()
        {
        }

        public virtual void OnHpChanged(int addHp, bool isCrit, bool isParry = false)
        {
        }

        public virtual void OnShowSkill(string skillName)
        {
        }

        public void UpdateMode()
        {
            if (mUnitData != null && mUnitData.UnitMode != null)
            {
                // Skipped when there is no unit data or no model prefab; the instance is parented
                // under this unit with its local transform reset and scaled by UnitModeScale.
                var go = GameObject.Instantiate(this.mUnitData.UnitMode);
                go.transform.SetParent(this.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one * this.mUnitData.UnitModeScale;
                go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
        
        /// <summary>
        /// Uses the given prefab but still takes the scale from mUnitData, so unit data must be
        /// set.
        /// </summary>
        public void UpdateMode(GameObject gameObject)
        {
            var go = GameObject.Instantiate(gameObject);
            go.transform.SetParent(this.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * this.mUnitData.UnitModeScale;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        protected override void Update()
        {
            base.Update();

            this.UpdateProperty();
        }

        private void FixedUpdate()
        {
            // Read before the motion step so it starts from the current scene position, and read
            // again afterwards so the entity reflects where the step moved the unit.
            this.mUnitEntity.mPosition = this.mUnitEntity.mUnitViewComponent.GetPosition();

            this.OnFixedUpdate?.Invoke(Time.fixedDeltaTime * BattleScene.Instance.mTimeScale);
            // Clearing the velocity each step keeps collisions and forces from carrying the unit,
            // so only the motion component moves it.
            this.mRigidbody.velocity = Vector2.zero;
            this.mRigidbody.angularVelocity = 0;

            this.mUnitEntity.mPosition = this.mUnitEntity.mUnitViewComponent.GetPosition();
        }

        private void UpdateProperty()
        {
            if (this.mUnitEntity != null)
            {
                this.mHp = this.mUnitEntity.mAttributeComponent[AttributeType.Hp];
                this.mAttackPower = this.mUnitEntity.mAttributeComponent[AttributeType.AttackPower];
                // Percentage attributes are shown as fractions: a stored CritProbability of 25
                // appears as 0.25.
                this.mCritProbability = this.mUnitEntity.mAttributeComponent[AttributeType.CritProbability] / 100f;
                this.mCritMultiplier = this.mUnitEntity.mAttributeComponent[AttributeType.CritMultiplier];
                this.mParry = this.mUnitEntity.mAttributeComponent[AttributeType.Parry] / 100f;
                this.mParryValue = this.mUnitEntity.mAttributeComponent[AttributeType.ParryValue];
                this.mCounterattackValue = this.mUnitEntity.mAttributeComponent[AttributeType.CounterattackValue];
                this.mAttackDesire = this.mUnitEntity.mAttributeComponent[AttributeType.AttackDesire];
                this.mAttackInterval = this.mUnitEntity.mAttributeComponent.mAttackInterval;
            }
        }

        public void PreDestory()
        {
            // Disables the unit's circle collider ahead of destruction.
            this.GetComponent<CircleCollider2D>().enabled = false;
        }
    }
}
