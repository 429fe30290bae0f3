/*
 * Chases the AI target with the motion component until the unit is within attack range. Executing
 * starts NavToDest toward the target's current position. Update repeats the same exit checks every
 * frame and otherwise moves the navigation destination to the target's latest position. Both the
 * navigation callback and Update can call EndExecute, so it is guarded against running after
 * disposal.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("向目标移动", BehaviorType.MoveToTarget, typeof(BehaviorExecution_MoveToTarget))]
    public class Behavior_MoveToTarget : BehaviorBase
    {
    }

    public class BehaviorExecution_MoveToTarget: BehaviorExecutionEntity
    {
        public override void Executing()
        {
            // A target distance at or below mAttackRange counts as already in range, so no chase
            // starts.
            if (this.mExecutor.mMotionComponent == null || this.mExecutor.mAIComponent.mTargetUnit == null || !this.mExecutor.mEnableMove||this.mExecutor.mAIComponent.mTargetDistance <= this.mExecutor.mAttackRange)
            {
                EndExecute();
                return;
            }

            // This uses only the target's position at start. Update keeps the destination current.
            this.mExecutor.mMotionComponent.NavToDest(this.mExecutor.mAIComponent.mTargetUnit.mPosition, delegate(bool finished)
            {
                EndExecute();
            });
        }

        public override void EndExecute()
        {
            // Both the NavToDest callback and Update can reach here, so later calls after disposal
            // are ignored.
            if(IsDisposed)
            {
                return;
            }
            this.mExecutor.mMotionComponent?.StopMove();
            base.EndExecute();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            
            if (this.mExecutor.mMotionComponent == null || this.mExecutor.mAIComponent.mTargetUnit == null || !this.mExecutor.mEnableMove|| this.mExecutor.mAIComponent.mTargetDistance <= this.mExecutor.mAttackRange)
            {
                EndExecute();
                return;
            }

            this.mExecutor.mMotionComponent.UpdateDest(this.mExecutor.mAIComponent.mTargetUnit.mPosition);
        }
    }
}
