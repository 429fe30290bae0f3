/*
 * Data and executor for moving a unit along a fixed direction with its motion component. Executing
 * passes mDirection to MoveByDirection, and UpdateDirection can steer the motion afterwards.
 * Update ends the behaviour once movement is disabled, and EndExecute stops the motion component
 * before the base ending.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    [BehaviorAttribute("向指定方向移动", BehaviorType.MoveByDirection, typeof(BehaviorExecution_MoveByDirection))]
    public class BehaviorMoveByDirection : BehaviorBase
    {
        /// <summary>
        /// Direction passed unchanged to MotionComponent.MoveByDirection when execution starts.
        /// </summary>
        public Vector3 mDirection;
    }

    public class BehaviorExecution_MoveByDirection: BehaviorExecutionEntity
    {
        public BehaviorMoveByDirection mBehaviorData { get { return mInitData as BehaviorMoveByDirection; } }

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
            // Without a motion component EndExecute has nothing to stop and only ends the behaviour.
            if (this.mExecutor.mMotionComponent == null || !this.mExecutor.mEnableMove )
            {
                EndExecute();
                return;
            }

            this.mExecutor.mMotionComponent.MoveByDirection(mBehaviorData.mDirection);
        }
        
        public void UpdateDirection(Vector3 direction)
        {
            // Steering requests that arrive after disposal are dropped, so they never reach the
            // motion component.
            if(IsDisposed)
            {
                return;
            }
            
            this.mExecutor.mMotionComponent.UpdateDirection(direction);
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            // This is the only per-frame exit check. Otherwise the motion continues until
            // something else ends the behaviour.
            if(!this.mExecutor.mEnableMove)
            {
                EndExecute();
            }
        }
    }
}
