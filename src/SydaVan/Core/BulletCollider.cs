/*
 * Projectile that flies in a straight line to a fixed target position and reports hits from child
 * collision listeners. Start subscribes the inherited collision handlers to every
 * CollisionListener under the object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    public class BulletCollider : BulletBase
    {
        private void Start()
        {
            foreach (CollisionListener collisionListener in new List<CollisionListener>(this.gameObject.GetComponentsInChildren<CollisionListener>()))
            {
                collisionListener.OnCollisionUnitEnter += OnCollisionUnitEnter;
                collisionListener.OnCollisionWall += OnCollisionWall;
            }
        }

        protected override void UpdateBullet()
        {
            // The target position is never refreshed, so a moving target is not followed. At speed
            // 4 and 0.02 s per frame it moves 0.08 units, and a remaining distance below that
            // snaps to the end and calls Arrived.
            var direction = mTargetPosition - this.transform.position;
            direction.z = 0;

            float bulletDistance = mBulletConfig.mBulletSpeed * Time.deltaTime;
            if (direction.magnitude < bulletDistance) //飞到终点了
            {
                this.transform.position = mTargetPosition;

                Arrived();
            }
            else
            {
                this.transform.position = this.transform.position + (direction.normalized * bulletDistance);
            }
        }
    }
}
