/*
 * Moves the unit to a point mAvoidDistance from its AI target, along the target-to-unit direction
 * turned mLastAngel degrees left or right at random, while facing the target. Update does nothing
 * while a move is under way. Once a move ends, a new point is chosen unless the distance is
 * already within 1 of mAvoidDistance. Losing the target ends the behaviour and stops movement.
 */
using UnityEngine;

namespace SydaVan.Core
{
	[Behavior("躲避", (int)BehaviorType.Avoid, typeof(BehaviorExecution_Avoid))]
	public class Behavior_Avoid : BehaviorBase
	{
	}

	public class BehaviorExecution_Avoid : BehaviorExecutionEntity
	{
		//强制转向点左右的夹角
		private float mLastAngel = 10;
		private float mAvoidDistance = 5;
		private bool mIsMoving = false;
		public Behavior_Avoid mBehaviorData => mInitData as Behavior_Avoid;
		public override void Executing()
		{
			UpdateDest();
		}

		public override void Update(float dt)
		{
			base.Update(dt);

			if (mExecutor.mAIComponent.mTargetUnit == null)
			{
				EndExecute();
				return;
			}

			// mIsMoving is cleared only by the NavToDest finish callback, so a new destination is
			// not chosen while a move is still under way.
			if (mIsMoving) return;

			UpdateDirection(Vector3.zero);

			//已经约 达到躲避距离，不往下执行
			if (Mathf.Abs(mExecutor.mAIComponent.mTargetDistance - mAvoidDistance) < 1f) return;

			UpdateDest();
		}

		private void UpdateDest()
		{
			Vector3 dirToTarget = mExecutor.mPosition - mExecutor.mAIComponent.mTargetUnit.mPosition;
			var rotationToTarget = MathHelper.GetRotationByDirection(dirToTarget);

			//左右偏移mLastAngel度，随机
			if (Utils.RandomRange(0, 2) == 0)
				rotationToTarget += mLastAngel;
			else
				rotationToTarget -= mLastAngel;
			dirToTarget = MathHelper.GetDirectionByRotation(rotationToTarget);
			// The destination is measured out from the target's position, not from the unit's own
			// position.
			Vector3 avoidDest = mExecutor.mAIComponent.mTargetUnit.mPosition + dirToTarget.normalized * mAvoidDistance;
			mExecutor.mMotionComponent.NavToDest(avoidDest,
				(finished) =>
				{
					mIsMoving = false;
				},
				UpdateDirection);
			mIsMoving = true;
		}

		void UpdateDirection(Vector3 dir)
		{
			var target = mExecutor.mAIComponent.mTargetUnit;
			if (target == null)
				return;
			var direction = mExecutor.mPosition - target.mPosition;
			// The direction points away from the target, so adding 180 turns the unit to face it;
			// the dir argument is ignored.
			var forward = MathHelper.GetRotationByDirection(direction) + 180;
			mExecutor.mUnitViewComponent.SetRotation(forward);
		}

		public override void EndExecute()
		{
			// Stops movement before base.EndExecute clears the unit's current behaviour execution.
			mIsMoving = false;
			mExecutor.mMotionComponent.StopMove();
			base.EndExecute();
		}
	}
}
