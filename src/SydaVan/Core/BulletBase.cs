/*
 * Base class for a projectile's scene object. InitBullet places it, stores the creator and the
 * target, and resolves which groups it may hit. Movement runs in UpdateBullet only after Emit, and
 * subclasses move the bullet and call Arrived. Unit collisions are filtered by group and reported
 * through OnCollisionUnit, while wall hits end the bullet through OnCompleted with no unit.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public abstract class BulletBase : CustomBehaviour
    {
        /// <summary>
        /// When true the bullet turns to face mTargetPosition at init, and auto-aiming subclasses
        /// keep turning it while it flies.
        /// </summary>
        public bool mIsDirection = true;

        public Action<UnitEntity, Vector3> OnCompleted;

        public Action<UnitEntity, Vector3> OnCollisionUnit;

        public UnitEntity mCreatorUnit;
        public UnitEntity mTargetUnit;

        [HideInInspector]
        public Vector3 mTargetPosition;
        public BulletConfig mBulletConfig;

        [HideInInspector]
        public GroupType mAffectGroupType;

        private bool mIsEmited;


        public void InitBullet(BulletConfig bulletConfig, Vector3 startPosition, UnitEntity creatorUnit, UnitEntity targetUnit,
            Vector3 targetPosition, GroupType affectGroupType)
        {
            mBulletConfig = bulletConfig;
            mCreatorUnit = creatorUnit;
            mTargetUnit = targetUnit;
            
            mTargetPosition = targetPosition;

            // The stored mask comes from GameFunction.ConverGroup applied to the creator's group
            // and the requested group, and OnCollisionUnitEnter tests units against it.
            mAffectGroupType = GameFunction.ConverGroup(creatorUnit.mGroupType, affectGroupType);


            this.transform.position = startPosition;

            if (mIsDirection)
            {
                UpdateDirection();
            }
        }

        public void Emit()
        {
            // Emitting is one-way; repeated calls do nothing.
            if (mIsEmited)
                return;

            mIsEmited = true;
        }

        protected override void Update()
        {
            base.Update();

            if (!mIsEmited)
                return;
            
            UpdateBullet();
        }

        protected virtual void UpdateBullet()
        {

        }

        protected virtual void Arrived()
        {


            OnCompleted?.Invoke(mTargetUnit, mTargetPosition);
        }

        protected virtual void OnCollisionUnitEnter(UnitEntity unitEntity, Vector3 collisionPosition)
        {
            // Bitwise group test: a unit is ignored unless its group flags share a bit with the
            // affected mask.
            if ((unitEntity.mGroupType & mAffectGroupType) == 0)
                return;

            Debug.Log("OnCollisionUnitEnter");

            OnCollisionUnit?.Invoke(unitEntity, collisionPosition);
        }

        protected virtual void OnCollisionWall(string tag, Vector3 postiion)
        {
            Debug.Log("OnCollisionUnitEnter");
            // Wall hits complete with a null unit at the bullet's current position, not at the
            // target position.
            OnCompleted?.Invoke(null, this.transform.position);
        }

        protected virtual void UpdateDirection()
        {
            var angle = MathHelper.GetRotationByDirection(mTargetPosition - transform.position);
            MathHelper.SetRotation(this.gameObject, angle);
        }
    }
}
