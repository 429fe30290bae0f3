/*
 * Base for behaviours placed on spawned effect objects. InitEffect must run before anything reads
 * the config: it records the creator, target and position, applies the configured scale and, when
 * IsDirection is set, turns the object once through UpdateDirection. GetRotation turns a direction
 * type into an angle, and Remove destroys the whole GameObject.
 */
using DG.Tweening;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 特效基类
    /// </summary>
    public abstract class EffectBase : CustomBehaviour
    {
        /// <summary>
        /// 特效配置
        /// </summary>
        private EffectConfig mEffectConfig;

        /// <summary>
        /// 创建者
        /// </summary>
        public UnitEntity mCreatorUnit;

        /// <summary>
        /// 目标角色
        /// </summary>
        public UnitEntity mTargetUnit;

        /// <summary>
        /// 目标坐标
        /// </summary>
        [HideInInspector]
        public Vector3 mTargetPosition;

        /// <summary>
        /// 初始化特效
        /// </summary>
        /// <param name="effectConfig"></param>
        public virtual void InitEffect(EffectConfig effectConfig, UnitEntity creatorUnit, UnitEntity targetUnit, Vector3 targetPosition)
        {
            mEffectConfig = effectConfig;

            mCreatorUnit = creatorUnit;
            mTargetUnit = targetUnit;
            mTargetPosition = targetPosition;
            // A Scale of 0 or below leaves the prefab's scale untouched; otherwise x and y take
            // the value and z is set to 1.
            if (effectConfig.Scale > 0)
            {
                gameObject.transform.localScale = new Vector3(effectConfig.Scale, effectConfig.Scale, 1);
            }

            // Facing is applied only here, once, so a facing effect does not follow later movement
            // unless a subclass calls UpdateDirection again.
            if (mEffectConfig.IsDirection)
            {
                UpdateDirection();
            }
        }

        /// <summary>
        /// 移除
        /// </summary>
        public virtual void Remove()
        {
            Object.Destroy(gameObject);
        }

        protected virtual void UpdateDirection()
        {
            MathHelper.SetRotation(gameObject, GetRotation(mEffectConfig.DirectionType, mEffectConfig.OffsetAngel));
        }

        protected float GetRotation(EffectDirectionType directionType, float offsetAngel)
        {
            // Any case whose needed unit is null, or a direction type with no case, leaves the
            // base angle at 0, so only the offset applies. Example: CreatorDirection with no
            // creator and OffsetAngel 90 returns 90.
            float rotation = 0;
            switch (directionType)
            {
                case EffectDirectionType.CreatorDirection:
                    {
                        if (mCreatorUnit != null)
                        {
                            rotation = mCreatorUnit.mUnitViewComponent.GetRotation();
                        }
                    }
                    break;
                case EffectDirectionType.TargetDirection:
                    {
                        if (mTargetUnit != null)
                        {
                            rotation = mTargetUnit.mUnitViewComponent.GetRotation();
                        }
                    }
                    break;
                case EffectDirectionType.FromCreatorToTarget:
                    {
                        if (mTargetUnit != null && mCreatorUnit != null)
                        {
                            rotation = MathHelper.GetRotationByDirection(mTargetUnit.mPosition - mCreatorUnit.mPosition);
                        }
                    }
                    break;

            }
            return rotation + offsetAngel;
        }
    }
}
