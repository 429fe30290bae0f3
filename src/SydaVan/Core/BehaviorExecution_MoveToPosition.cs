/*
 * Moves the unit to a fixed coordinate using the motion component's navigation. The behaviour ends
 * at once if there is no motion component, movement is disabled, or the unit is already at the
 * target. Otherwise it ends on the NavToDest callback, or when Update sees that movement is
 * disabled or the target has been reached.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("向坐标移动", BehaviorType.MoveToPosition, typeof(BehaviorExecution_MoveToPosition))]
    public class Behavior_MoveToPosition : BehaviorBase
    {
        public Vector3 mTargetPosition;
    }

    public class BehaviorExecution_MoveToPosition: BehaviorExecutionEntity
    {
        public Behavior_MoveToPosition mBehaviorData { get { return mInitData as Behavior_MoveToPosition; } }

        public override void Executing()
        {
            DoMove();
        }

        public override void EndExecute()
        {
            this.mExecutor.mMotionComponent?.StopMove();
            base.EndExecute();
        }
        private void DoMove()
        {
            if (this.mExecutor.mMotionComponent == null || !this.mExecutor.mEnableMove || this.mExecutor.mPosition == mBehaviorData.mTargetPosition)
            {
                EndExecute();
                return;
            }

            // The callback ends the behaviour whether or not navigation reports that it finished.
            this.mExecutor.mMotionComponent.NavToDest(mBehaviorData.mTargetPosition, delegate(bool finished)
            {
                EndExecute();
            });
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            // Unity's Vector3 == compares with a very small tolerance, so arrival means a
            // near-exact match with mTargetPosition.
            if(!this.mExecutor.mEnableMove || this.mExecutor.mPosition == mBehaviorData.mTargetPosition)
            {
                EndExecute();
            }
        }
    }
}
