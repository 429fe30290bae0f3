/*
 * Moves a unit through its view's rigidbody in one of several exclusive modes. Each start method
 * first stops any active move, which fires the old completion callback with false, then records
 * the new mode and disables the nav mesh agent. UpdateMotion, driven by FixedUpdate while the
 * battle runs and the unit lives, advances the slide and spin modes and ends them through
 * MoveFinished with true. MoveByDirection only records a direction and plays the move animation,
 * and UpdateDirection changes that direction while the mode is active.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public class MotionComponent : Component
    {
        /// <summary>
        /// Slide target, written by SlideToDest.
        /// </summary>
        public Vector3 mDestination = Vector3.zero;

        public NavMeshAgent2D mNavMeshAgent;

        private enum MoveType
        {
            None = 0,

            KeepDistance,

            SlideToDest,

            MoveByDirection,

            Spin,
        }

        private MoveType mMoveType = MoveType.None;

        /// <summary>
        /// Slide speed in units per second; each SlideToDest call replaces it.
        /// </summary>
        private float mSlideSpeed = 50;

        public Action<bool> mOnCompeleted;

        private Action<Vector3> mOnUpdateDirection;

        public UnitEntity mOwnerUnit => this.Entity as UnitEntity;

        private Vector3 mMoveDirection;

        private Vector3 mSpinCenterPoint;
        private float mSpinSpeed;
        private float mSpinTime;
        private float mSpinRadius;

        /// <summary>
        /// Remaining slide distance from the previous frame, used to detect a stall; float.MaxValue
        /// means there is none yet.
        /// </summary>
        private float mLastDest = float.MaxValue;

        public event Action OnMoveForceStop;
        public void FixedUpdate(float dt)
        {
            UpdateMotion(dt);
        }

        public void UpdateMotion(float dt)
        {
            if (!BattleContext.Instance.mIsRunning)
                return;
            
            if (mOwnerUnit.mIsDead)
                return;
            
            if (mMoveType == MoveType.SlideToDest)
            {
                var pos = mOwnerUnit.mUnitViewComponent.GetPosition();
                var dir = mDestination - pos;

                // A supplied direction callback replaces the default of turning the unit toward
                // its destination; a zero direction leaves rotation unchanged.
                if (mOnUpdateDirection != null)
                {
                    mOnUpdateDirection(dir);
                }
                else if (dir != Vector3.zero)
                {
                    var angel = MathHelper.GetRotationByDirection(dir);
                    mOwnerUnit.mUnitViewComponent.SetRotation(angel);
                }

                // If the remaining distance is exactly the same as last frame, the slide is
                // treated as blocked and finishes as a success.
                if (dir.magnitude == mLastDest)
                {
                    MoveFinished(true);
                    return;
                }
                else
                {
                    mLastDest = dir.magnitude;
                }


                // Within one step the unit snaps to the destination: speed 50 at dt 0.02 covers 1
                // unit, so 0.8 remaining snaps and finishes.
                if (dir.magnitude <= mSlideSpeed * dt)
                {
                    mOwnerUnit.mUnitViewComponent.SetRigidbodyPosition(mDestination);
                    MoveFinished(true);
                    return;
                }

                var newPos = pos + dir.normalized * mSlideSpeed * dt;

                mOwnerUnit.mUnitViewComponent.SetRigidbodyPosition(newPos);
            }
            else if (mMoveType == MoveType.Spin)
            {
                float currentRotation;
                // A zero radius spins in place from the current facing; otherwise the angle is
                // taken from the unit toward the centre.
                if (mSpinRadius == 0)
                {
                    currentRotation = mOwnerUnit.mUnitViewComponent.GetRotation();
                }
                else
                {
                    currentRotation = MathHelper.GetRotationByDirection(mSpinCenterPoint - mOwnerUnit.mUnitViewComponent.GetPosition());
                }

                // The angle advances by speed times dt, so a speed of 90 at 0.1 s adds 9 degrees.
                currentRotation += mSpinSpeed * dt;

                if (mSpinRadius != 0)
                {
                    // The next orbit point sits at the advanced angle minus 90 on the circle
                    // around the centre and keeps the unit's z; mPosition is then synced from the
                    // view.
                    var nextPoint = MathHelper.GetCirclePoint(mSpinCenterPoint, mSpinRadius, currentRotation - 90);
                    nextPoint.z = mOwnerUnit.mPosition.z;
                    mOwnerUnit.mUnitViewComponent.SetRigidbodyPosition(nextPoint);
                    mOwnerUnit.mPosition = mOwnerUnit.mUnitViewComponent.GetPosition();
                }

                mOwnerUnit.mUnitViewComponent.SetRotation(currentRotation);

                mSpinTime -= dt;

                // The spin ends as a success once its time runs out.
                if (mSpinTime <= 0)
                {
                    MoveFinished(true);
                }
            }
        }

        public void NavToDest(Vector3 dest, Action<bool> onCompeleted, Action<Vector3> fixDirection = null)
        {
        }

        public void UpdateDest(Vector3 dest)
        {

        }

        /// <summary>
        /// Starting a slide stops any active move first, which reports false to the previous
        /// callback.
        /// </summary>
        public void SlideToDest(Vector3 dest, float speed, Action<bool> onCompeleted, Action<Vector3> fixDirection = null)
        {
            if (mMoveType != MoveType.None)
            {
                StopMove();
            }

            mMoveType = MoveType.SlideToDest;
            mOnCompeleted = onCompeleted;
            mOnUpdateDirection = fixDirection;

            mSlideSpeed = speed;

            if (mNavMeshAgent != null)
            {
                mNavMeshAgent.enabled = false;

            }

            // Reset so the first frame can't be mistaken for a stall.
            mLastDest = float.MaxValue;
            mDestination = dest;
        }

        /// <summary>
        /// This mode sets no completion callback of its own; StopMove flushes any previous one.
        /// </summary>
        public void MoveByDirection(Vector3 direction, Action<Vector3> fixDirection = null)
        {
            if (mMoveType != MoveType.None)
            {
                StopMove();
            }

            mMoveType = MoveType.MoveByDirection;
            mOnUpdateDirection = fixDirection;
            
            if (mNavMeshAgent != null)
            {
                mNavMeshAgent.enabled = false;
            }

            mOwnerUnit.mUnitViewComponent.PlayAnimation(AnimationType.Move);

            mMoveDirection = direction;
        }

        public void Spin(Vector3 centerPoint, float speed, float time, Action<bool> onCompeleted = null)
        {
            if (mMoveType != MoveType.None)
            {
                StopMove();
            }

            mMoveType = MoveType.Spin;

            mSpinSpeed = speed;
            mSpinTime = time;
            // The radius is the full 3D distance to the centre at the start, including any z
            // difference.
            mSpinRadius = Vector3.Distance(centerPoint, mOwnerUnit.mPosition);
            mSpinCenterPoint = centerPoint;
            
            mOnCompeleted = onCompeleted;

            if (mNavMeshAgent != null)
            {
                mNavMeshAgent.enabled = false;
            }
        }

        public void UpdateDirection(Vector3 direction)
        {
            // Ignored unless a direction move is active.
            if (mMoveType != MoveType.MoveByDirection)
                return;

            mMoveDirection = direction;
        }

        public void MoveFinished(bool finished)
        {
            // The callback fires at most once per move, since a finished move goes back to None
            // and lets go of its callback.
            if (mMoveType == MoveType.None)
                return;

            mMoveType = MoveType.None;
            // An enabled agent is halted and disabled.
            if (mNavMeshAgent != null)
            {
                if (mNavMeshAgent.enabled == true)
                {
                    mNavMeshAgent.isStopped = true;
                    mNavMeshAgent.enabled = false;
                }
            }

            // The callback is taken and cleared before it is invoked, so a callback that starts a
            // new move keeps that move's new callback.
            var onCompeleted = mOnCompeleted;
            mOnCompeleted = null;
            onCompeleted?.Invoke(finished);
        }

        /// <summary>
        /// Cancels the active move and reports false to its callback.
        /// </summary>
        public void StopMove()
        {
            MoveFinished(false);
        }
    }
}
