/*
 * Wraps one spawned effect prefab in an entity: InitEffect instantiates and places it, hands the
 * settings to its EffectBase, and can schedule the entity's own removal. Destroying the entity
 * also destroys the prefab instance.
 */
using ET;
using System;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 特效实体
    /// </summary>
    public class EffectEntity : Entity
    {
        private EffectBase mEffectObj;

        public void InitEffect(EffectConfig effectConfig, UnitEntity creatorUnit, UnitEntity targetUnit, Vector3 position)
        {
            var effectObj = GameObject.Instantiate(effectConfig.EffectRes);
            GameObject parent;
            // Attached effects hang from the target unit's bind point, so targetUnit must be set
            // in that case; others go under the Master entity's view object.
            if (effectConfig.IsAttachUnit)
            {
                parent = targetUnit.mUnitViewComponent.GetPointGameObject(effectConfig.ViewPointType);
            }
            else
            {
                parent = Entity.Master.GetComponent<ViewComponent>().mGameObject;
            }
            effectObj.transform.SetParent(parent.transform);

            if (!effectConfig.IsAttachUnit)
            {
                // Free effects take their z from LayerOrder, and that z also reaches InitEffect as
                // mTargetPosition. Attached ones sit at the bind point's origin.
                position.z = (int)effectConfig.LayerOrder;
                effectObj.transform.position = position;
            }
            else
            {
                effectObj.transform.localPosition = Vector3.zero;
            }
            mEffectObj = effectObj.GetComponent<EffectBase>();
            mEffectObj.InitEffect(effectConfig, creatorUnit, targetUnit, position);

            if (effectConfig.IsAutoDestory)
            {
                this.AddComponent<UpdateComponent>();
                StartSchedulerOnce(() => { Remove(); }, effectConfig.AutoDestoryTime);
            }
        }

        public void Remove()
        {
            Entity.Destroy(this);
        }

        public override void OnDestroy()
        {
            if (mEffectObj != null)
            {
                UnityEngine.Object.Destroy(mEffectObj.gameObject);
            }
            base.OnDestroy();
        }
    }
}
