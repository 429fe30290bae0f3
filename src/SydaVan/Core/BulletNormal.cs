/*
 * Projectile that moves toward its target each frame and, with auto-aim, follows a moving target
 * unit.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class BulletNormal : BulletBase
    {
        protected override void UpdateBullet()
        {
            // Auto-aim retargets to the unit's current position every frame.
            if (mBulletConfig.mBulletAutoAim && mTargetUnit != null)
            {
                mTargetPosition = mTargetUnit.mPosition;
            }

            var direction = mTargetPosition - this.transform.position;
            direction.z = 0;

            float bulletDistance = mBulletConfig.mBulletSpeed * Time.deltaTime;

            // Arrival is measured to the target's edge, so a distance of 5 with radius 1 leaves 4
            // to go. Within one step, such as 0.08 at speed 4 and 0.02 s, the bullet snaps to the
            // target position itself rather than to the edge.
            var moveDist = direction.magnitude;
            if (mTargetUnit != null)
            {
                moveDist -= mTargetUnit.mUnitViewComponent.GetRaduis();
            }

            if (moveDist < bulletDistance) //飞到终点了
            {
                this.transform.position = mTargetPosition;

                Arrived();
            }
            else
            {
                this.transform.position = this.transform.position + (direction.normalized * bulletDistance);
                // Facing is refreshed only for bullets that both auto-aim and track direction.
                if (mBulletConfig.mBulletAutoAim && mIsDirection)
                {
                    UpdateDirection();
                }
            }
        }
    }
}
