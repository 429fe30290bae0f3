/*
 * Plain data for skill templates: the shape of a damage area, how an attack picks its target point
 * and direction, and SkillAttribute. SkillAttribute tags a skill config class with a type label,
 * an order and the SkillExecution type that runs it, as SkillConfig_AddBuff shows.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public class DamageRangeConfig
    {
        public DamageRangeType mDamageRangeType;
        public float mMaxRange;
        public float mMinRange; 
        public float mAngel;
        public float mAngelOffset;
        public float mWidth;
        public float mHeight;
        public AttackDirectionConfig mAttackDirectionConfig = new AttackDirectionConfig();

        /// <summary>
        /// IsShow_Range is false only for Direction and Rectangle; IsShow_Direction is false only
        /// for Direction and Circle.
        /// </summary>
        private bool IsShow_Range
        {
            get { return mDamageRangeType != DamageRangeType.Direction && mDamageRangeType != DamageRangeType.Rectangle; }
        }

        private bool IsShow_Direction
        {
            get { return mDamageRangeType != DamageRangeType.Direction && mDamageRangeType != DamageRangeType.Circle; }
        }

        public bool IsAttackedPointEffect = true;
        public EffectConfig mAttackedPointEffect;
    }

    public class AttackTargetConfig
    {
        public AttackTargetType mAttackTargetType;
        public PostionType mPostionType;
        public ActionTargetType mActionTargetType;
        
        /// <summary>
        /// Only a Position target with InputPosition returns the input point. Every other
        /// combination, including Position with another PostionType, uses the position of the unit
        /// that triggerData resolves for mActionTargetType.
        /// </summary>
        public Vector3 GetTargetPoint(TriggerData triggerData)
        {
            if (mAttackTargetType == AttackTargetType.Position)
            {
                if (mPostionType == PostionType.InputPosition)
                {
                    return triggerData.mInputPoint;
                }
                
                return triggerData.GetUnit(mActionTargetType).mPosition;
            }
            
            return triggerData.GetUnit(mActionTargetType).mPosition;
        }
    }
    
    public class AttackDirectionConfig
    {
        public DirectionType mDirectionType;
        public ActionTargetType mActionTargetType;
    }
    
    /// <summary>
    /// Applies to classes only, at most once per class, and subclasses of a tagged config do not
    /// inherit it.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    sealed class SkillAttribute : Attribute
    {
        public SkillAttribute(string type, int order, Type excutionType)
        {
            this.Type = type;
            this.Order = order;
            ExcutionType = excutionType;
        }
    
        public string Type { get; private set; }
        public int Order { get; private set; }
        public Type ExcutionType { get; private set; }
    }
}
