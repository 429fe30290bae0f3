/*
 * Holds a unit's single running behavior execution and a lock counter. ExecBehavior ends the
 * running execution and starts the new one, unless the running behavior forbids the new type or a
 * lock is held. Locks nest: each AddBehaviorLock ends the current execution and needs a matching
 * RemoveBehaviorLock. Setting mCurBehaviorExecution to null plays the idle animation.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class BehaviorComponent : Component
    {
        /// <summary>
        /// Nesting count of locks; behaviors start only while it is zero.
        /// </summary>
        private int mBehaviorLockCount;

        private BehaviorExecutionEntity _curBehaviorExecution;

        public UnitEntity mOwnerUnit => this.Entity as UnitEntity;

        public BehaviorExecutionEntity mCurBehaviorExecution
        {
            get => _curBehaviorExecution;
            // Assigning null plays idle. ExecBehavior writes the backing field directly and skips
            // this setter.
            set
            {
                if (_curBehaviorExecution == value)
                    return;

                _curBehaviorExecution = value;
                if (value == null)
                {
                    ExecIdle();
                }
            }
        }

        public void AddBehaviorLock()
        {
            if (_curBehaviorExecution != null)
            {
                _curBehaviorExecution.EndExecute();
            }

            mBehaviorLockCount++;
        }

        public void RemoveBehaviorLock()
        {
            mBehaviorLockCount--;
        }

        public bool IsBehaviorLocked()
        {
            return mBehaviorLockCount > 0;
        }


        /// <summary>
        /// When locked, the running execution is still ended before the refusal, which leaves the
        /// unit with none. An overlap with ForbidBehaviorType refuses without ending anything.
        /// </summary>
        public bool ExecBehavior(BehaviorBase behavior)
        {


            if (_curBehaviorExecution != null)
            {
                if ((_curBehaviorExecution.mBehaviorBase.ForbidBehaviorType & behavior.BehaviorType) != 0)
                {
                    return false;
                }

                _curBehaviorExecution.EndExecute();
            }

            if (mBehaviorLockCount > 0)
                return false;

            _curBehaviorExecution = behavior.CreateExecution(mOwnerUnit, behavior);
            _curBehaviorExecution.BeginExecute();

            return true;
        }

        private void ExecIdle()
        {
            // Units without a view skip the animation.
            if (mOwnerUnit.mUnitViewComponent == null)
                return;

            mOwnerUnit.mUnitViewComponent.PlayAnimation(AnimationType.Idle);
        }
    }
}
