/*
 * Knockback behaviour: slides the unit to a point mLength away from its AI target, along the line
 * from the target through the unit, with 20 as SlideToDest's second argument. The unit keeps
 * facing the target during the slide. The slide's completion callback ends the behaviour, and
 * EndExecute stops motion first.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("击退", BehaviorType.Repel, typeof(BehaviorExecution_Repel))]
    public class Behavior_Repel : BehaviorBase
    {
        /// <summary>
        /// Distance is measured from the target, not from the unit, so a unit farther away is
        /// pulled in. Example: with the target at the origin, the unit at (2,0,0) and mLength 0.5,
        /// the destination is (0.5,0,0).
        /// </summary>
        public float mLength = 0.5f;

        public Behavior_Repel()
        {
            // Allows attacks during knockback by clearing the Attack flag; the other bits are kept.
            this.ForbidBehaviorType = this.ForbidBehaviorType & ~BehaviorType.Attack;
        }
    }

    public class BehaviorExecution_Repel : BehaviorExecutionEntity
    {
        public Behavior_Repel mBehaviorData { get { return mInitData as Behavior_Repel; } }

        public override void Executing()
        {
            UpdateDest();
        }

        private void UpdateDest()
        {
            Vector3 direction = this.mExecutor.mPosition - this.mExecutor.mAIComponent.mTargetUnit.mPosition;
            Vector3 dest = this.mExecutor.mAIComponent.mTargetUnit.mPosition + direction.normalized * mBehaviorData.mLength;
            this.mExecutor.mMotionComponent.SlideToDest(dest, 20f, delegate (bool finished)
            {
                EndExecute();
            }, UpdateDirection);
        }

        private void UpdateDirection(Vector3 dir)
        {
            UnitEntity target = this.mExecutor.mAIComponent.mTargetUnit;
            if(target == null )
            {
                return;
            }

            // Adding 180 degrees to the away-from-target angle gives a heading that faces the
            // target. The slide's dir argument is ignored.
            float angel = MathHelper.GetRotationByDirection(this.mExecutor.mPosition - target.mPosition) + 180f;
            this.mExecutor.mUnitViewComponent.SetRotation(angel);
        }

        public override void EndExecute()
        {
            this.mExecutor.mMotionComponent.StopMove();
            base.EndExecute();
        }
    }
}
