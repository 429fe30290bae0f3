/*
 * Entity wrapper that instantiates a bullet prefab, wires its completion and hit callbacks, and
 * destroys itself when the bullet ends. InitBullet must run before Emit, since Emit forwards to
 * the created bullet object. Destroying the entity also destroys the bullet's GameObject.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public class BulletEntity : Entity
    {


        private BulletBase mBulletObj;

        private int mCurDamageCount;
        private int mMaxDamageCount;

        public Action<UnitEntity, Vector3> OnCompleted;
        public Action<UnitEntity, Vector3> OnCollisionUnit;


        public void InitBullet(BulletConfig bulletConfig, Vector3 startPosition, 
            UnitEntity creatorUnit, UnitEntity targetUnit,
            Vector3 targetPosition, GroupType affectGroupType, int maxDamageCount = int.MaxValue)
        {
            var bulletInstance = GameObject.Instantiate(bulletConfig.mBulletRes);
            // Bullets are parented under the master entity's view GameObject.
            bulletInstance.transform.SetParent(Entity.Master.GetComponent<ViewComponent>().mGameObject.transform);
            mBulletObj = bulletInstance.GetComponent<BulletBase>();
            mBulletObj.InitBullet(bulletConfig, startPosition, creatorUnit, targetUnit, 
                targetPosition, affectGroupType);

            // Zero or a negative value means unlimited hits.
            mMaxDamageCount = maxDamageCount <= 0 ? int.MaxValue : maxDamageCount;

            mBulletObj.OnCompleted = (unitEntity, position) =>
            {
                OnCompleted?.Invoke(unitEntity, position);
                // Completion destroys the entity after forwarding the event, and OnDestroy then
                // removes the scene object.
                Entity.Destroy(this);
            };

            mBulletObj.OnCollisionUnit = (unitEntity, position) =>
            {
                OnCollisionUnit?.Invoke(unitEntity, position);

                // Counts only the hits that pass the group filter; with maxDamageCount 3 the third
                // hit destroys the bullet.
                if (++mCurDamageCount >= mMaxDamageCount)
                {
                    Entity.Destroy(this);
                }
            };
        }



        public void Emit()
        {
            mBulletObj.Emit();
        }

        public override void OnDestroy()
        {
            if (mBulletObj != null)
            {
                GameObject.Destroy(mBulletObj.gameObject);
            }

            base.OnDestroy();
        }
    }
}
