/*
 * Keeps the executing unit at a ring distance around its AI target, with the ring size worked out
 * from both units' radii. Executing subscribes FixedUpdate to the unit view's fixed-update event,
 * starts the move animation, and rolls a random side angle and the near mode. On each fixed tick
 * the unit picks a new destination, steps toward it at MoveSpeed and turns toward the target at a
 * limited rate. The behaviour ends when the target is lost or movement is disabled, and EndExecute
 * removes the handler.
 */
using ET;
using UnityEngine;
using Physics = UnityEngine.Physics;

namespace SydaVan.Core
{
    public class BehaviorExecution_KeepDistance : BehaviorExecutionEntity
    {
        /// <summary>
        /// Point the unit is steered toward. UpdateDest rewrites it on every tick.
        /// </summary>
        private Vector3 mDestination = Vector3.zero;
        /// <summary>
        /// Side angle in degrees added to the away-from-target direction, so the unit settles off
        /// the straight line. Executing re-rolls it with Utils.RandomRange(-20, 20).
        /// </summary>
        private float mOffsetAngel = 20f;

        /// <summary>
        /// Position at the previous motion step. Comparing against it gives the real displacement,
        /// which drives the animation speed.
        /// </summary>
        private Vector3 mLastPosition = Vector3.zero;

        /// <summary>
        /// Set in Executing when Utils.RandomRange(0, 100) returns less than 70. When true, the
        /// unit closes to just inside contact distance, with no side angle.
        /// </summary>
        private bool mIsNear = false;

        public Behavior_KeepDistance mBehaviorData { get {return mInitData as Behavior_KeepDistance;} }

        public override void Executing()
        {
            // Motion runs on the view's fixed-update event. The subscription has to be removed in
            // EndExecute, or the handler keeps firing.
            this.mExecutor.mUnitViewComponent.mUnitView.OnFixedUpdate += FixedUpdate;
            this.mExecutor.mUnitViewComponent.PlayAnimation(AnimationType.Move);
            mOffsetAngel = Utils.RandomRange(-20, 20);
            // Seeded here so the first speed sample measures only one tick of movement.
            this.mLastPosition = this.mExecutor.mPosition;
            this.mIsNear = Utils.RandomRange(0, 100) < 70;
            UpdateDest();
        }

        public void FixedUpdate(float dt)
        {
            // This check has to come before UpdateDest, which reads the target's position without
            // checking for null.
            if(this.mExecutor.mAIComponent.mTargetUnit == null || !this.mExecutor.mEnableMove )
            {
                EndExecute();
                return;
            }

            UpdateDest();
            UpdateMotion(dt);
        }

        public void UpdateMotion(float dt)
        {
            Vector3 direction = mDestination - this.mExecutor.mPosition;

            UpdateDirection(dt);
            // If the remaining distance fits in one tick's step (MoveSpeed * dt), the unit snaps
            // onto the destination instead of overshooting it.
            if(direction.magnitude <= this.mExecutor.mUnitDataObject.MoveSpeed * dt)
            {
                this.mExecutor.mUnitViewComponent.SetRigidbodyPosition(this.mDestination);
            }
            else
            {
                Vector3 position = this.mExecutor.mPosition + direction.normalized * (float)this.mExecutor.mUnitDataObject.MoveSpeed * dt;
                this.mExecutor.mUnitViewComponent.SetRigidbodyPosition(position);
            }

            // Speed is the real displacement divided by the full step allowed at MoveSpeed, then
            // passed to Utils.CompareNumber with bounds 0 and 1. Example: MoveSpeed 5, dt 0.02 and
            // a move of 0.05 give 0.05 / 0.1 = 0.5.
            Vector3 moveDirection = this.mLastPosition - this.mExecutor.mPosition;
            float speed = moveDirection.magnitude / (dt * this.mExecutor.mUnitDataObject.MoveSpeed);
            speed = Utils.CompareNumber(0f, 1f, speed);
            this.mExecutor.mUnitViewComponent.mUnitView.SetSpeed(speed);

            this.mLastPosition = this.mExecutor.mPosition;
        }

        private void UpdateDest()
        {
            UnitEntity target = this.mExecutor.mAIComponent.mTargetUnit;
            // Vector from the target to this unit. Its z is zeroed, so the distance check and the
            // ring direction are planar.
            Vector3 direction = this.mExecutor.mPosition - target.mPosition;
            direction.z = 0;
            Vector3 directionNor = direction;

            // Gap beyond touching radii. It is 2 with the random side angle by default, 0.05
            // straight on while attacking, and -0.1 in near mode, which slightly overlaps the two
            // radii.
            float offsetDistance = 2f;
            float offsetAngel = this.mOffsetAngel;
            if(this.mExecutor.mAIComponent.IsAttack())
            {
                offsetDistance = 0.05f;
                offsetAngel = 0f;
            }
            else if(mIsNear)
            {
                offsetDistance = -0.1f;
                offsetAngel = 0;
            }

            // Example: radii 0.5 and 0.5 with the default gap give a ring distance of 3.
            float distance = offsetDistance + this.mExecutor.mUnitViewComponent.GetRaduis() + target.mUnitViewComponent.GetRaduis();
            // Dead zone: within 0.2 of the ring distance, the destination becomes the current
            // position, so the unit stands still. Example: ring 3 and actual distance 2.9 means no
            // movement.
            if (Mathf.Abs(direction.magnitude - distance) < 0.2f)
            {
                mDestination = this.mExecutor.mPosition;
                return;
            }

            if(offsetAngel != 0f)
            {
                // Rotates the direction by the side angle by converting it to degrees, adding the
                // angle, and converting back.
                directionNor = MathHelper.GetDirectionByRotation(MathHelper.GetRotationByDirection(direction) + offsetAngel);
            }

            Vector3 dest = target.mPosition + directionNor.normalized * distance;
            // The unit keeps its own z rather than taking the target's.
            dest.z = this.mExecutor.mPosition.z;

            mDestination = dest;
        }

        private void UpdateDirection(float dt)
        {
            UnitEntity target = this.mExecutor.mAIComponent.mTargetUnit;
            if (target == null)
            {
                return;
            }

            // Angle from the target to this unit plus 180 degrees, which is the heading that faces
            // the target.
            float angel = MathHelper.GetRotationByDirection(this.mExecutor.mPosition - target.mPosition) + 180f;
            angel = MathHelper.FixAngel(angel);

            float rotation = this.mExecutor.mUnitViewComponent.GetRotation();
            rotation = MathHelper.FixAngel(rotation);

            float offset = angel - rotation;
            offset = MathHelper.FixAngel(offset);
            // Differences above 180 are made negative so the turn goes the short way. Example: an
            // offset of 350 becomes -10.
            if (offset > 180)
            {
                offset -= 360;
            }
            
            // The unit turns at most ANGEL_SPEED * dt per tick. It snaps to the exact heading once
            // it is within that step.
            if (Mathf.Abs(offset) <= GameConstant.ANGEL_SPEED * dt)
            {
                rotation = angel;
            }
            else
            {
                rotation += GameConstant.ANGEL_SPEED * dt * (offset > 0 ? 1 : -1);
            }

            this.mExecutor.mUnitViewComponent.SetRotation(rotation);
        }

        public override void EndExecute()
        {
            this.mExecutor.mUnitViewComponent.mUnitView.OnFixedUpdate -= FixedUpdate;
            
            base.EndExecute();
        }
    }
}
