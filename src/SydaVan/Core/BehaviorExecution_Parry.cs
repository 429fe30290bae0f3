/*
 * Parry behaviour: the unit repositions to points mAvoidDistance away from its target while facing
 * it. Each move, or leg, aims at the target's current bearing to the unit, rotated by mLastAngel
 * to one side or the other. mIsMoving stays set until NavToDest's callback clears it. Between
 * legs, Update turns the unit to face the target, and starts a new leg only when the target
 * distance is off mAvoidDistance by 1 or more. The behaviour ends when the target is lost.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("格挡", BehaviorType.Parry, typeof(BehaviorExecution_Parry))]
    public class Behavior_Parry : BehaviorBase
    {

    }

    public class BehaviorExecution_Parry: BehaviorExecutionEntity
    {
        /// <summary>
        /// True from the NavToDest call until its callback. While it is set, Update does nothing
        /// beyond the target check.
        /// </summary>
        private bool mIsMoving = false;
        /// <summary>
        /// Degrees of rotation applied per leg, to the left or right.
        /// </summary>
        private float mLastAngel = 10f;
        /// <summary>
        /// Radius of the circle around the target that each leg aims for.
        /// </summary>
        private float mAvoidDistance = 5f;

        public Behavior_Parry mBehaviorData { get { return mInitData as Behavior_Parry; } }

        public override void Executing()
        {
            UpdateDest();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            if(this.mExecutor.mAIComponent.mTargetUnit == null)
            {
                EndExecute();
                return;
            }

            if(mIsMoving)
            {
                return;
            }

            UpdateDirection(Vector3.zero);
            // Tolerance band: with a radius of 5, a distance of 4.5 keeps the unit in place, while
            // 3.9 starts a new leg.
            if (Mathf.Abs(this.mExecutor.mAIComponent.mTargetDistance - mAvoidDistance) < 1)
            {
                return;
            }

            UpdateDest();
        }

        private void UpdateDest()
        {
            Vector3 direction = this.mExecutor.mPosition - this.mExecutor.mAIComponent.mTargetUnit.mPosition;
            float angle = MathHelper.GetRotationByDirection(direction);
            // The side is chosen by whether Utils.RandomRange(0, 2) returns 0.
            if(Utils.RandomRange(0, 2) == 0)
            {
                angle += mLastAngel;
            }
            else
            {
                angle -= mLastAngel;
            }

            direction = MathHelper.GetDirectionByRotation(angle);
            // Destination lies on the circle of radius mAvoidDistance around the target's current
            // position.
            Vector3 dest = this.mExecutor.mAIComponent.mTargetUnit.mPosition + direction.normalized * mAvoidDistance;

            // UpdateDirection is passed as the per-step callback, so the unit keeps facing the
            // target while it moves.
            this.mExecutor.mMotionComponent.NavToDest(dest, delegate(bool finished)
            {
                mIsMoving = false;
            }, UpdateDirection);
            mIsMoving = true;
        }

        private void UpdateDirection(Vector3 dir)
        {
            UnitEntity target = this.mExecutor.mAIComponent.mTargetUnit;
            if (target == null)
            {
                return;
            }

            // The dir argument is ignored. Adding 180 degrees turns the away-from-target angle
            // into a heading that faces the target.
            float angel = MathHelper.GetRotationByDirection(this.mExecutor.mPosition - target.mPosition) + 180f;
            this.mExecutor.mUnitViewComponent.SetRotation(angel);
        }

        public override void EndExecute()
        {
            mIsMoving = false;
            this.mExecutor.mMotionComponent.StopMove();
            base.EndExecute();
        }
    }
}
