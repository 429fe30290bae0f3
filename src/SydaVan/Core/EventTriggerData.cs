/*
 * Data carried from whatever fires an event to its handlers and actions: the three units involved,
 * an input point and direction, and the skill whose parameters feed formulas. Actions choose a
 * target unit through GetUnit and compute numbers through GetNumber. AttackTriggerData, unlike
 * AttackedTriggerData, does not derive from TriggerData.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class AttackTriggerData
    {
        public int Damage;
        public int DamageBase;
        public int DamageAdd;
        public int DamgeeAddPct;
        public int AttackedUnitCount;
    }

    public class AttackedTriggerData : TriggerData
    {
        public int Damage;

        public bool IsCrit;
    }

    public class TriggerData
    {
        public UnitEntity BindUnit; // 触发Handler的实体
        public UnitEntity TriggerUnit; // 触发事件单位
        public UnitEntity TargetUnit; // 触发目标本身

        public Vector3 mInputPoint;
        public Vector3 mInputDirection;
        /// <summary>
        /// Shallow copy: the units and the skill entity are shared references, and fields added by
        /// subclasses are not copied.
        /// </summary>
        public TriggerData Copy()
        {
            return new TriggerData
            {
                BindUnit = BindUnit,
                TargetUnit = TargetUnit,
                TriggerUnit = TriggerUnit,
                mInputPoint = mInputPoint,
                mInputDirection = mInputDirection,
                mSkillAbilityEntity = mSkillAbilityEntity,
            };
        }

        /// <summary>
        /// Any target type other than these three yields null, which EventExecutor treats as a
        /// missing unit and skips.
        /// </summary>
        public UnitEntity GetUnit(ActionTargetType actionTargetType)
        {
            if (actionTargetType == ActionTargetType.BindUnit)
            {
                return BindUnit;
            }
            if (actionTargetType == ActionTargetType.TriggerUnit)
            {
                return TriggerUnit;
            }
            if (actionTargetType == ActionTargetType.TargetUnit)
            {
                return TargetUnit;
            }
            return null;
        }

        public SkillAbilityEntity mSkillAbilityEntity;

        public float GetNumber(NumberValue numberValue)
        {
            // Constants are returned as stored. Built-in formulas read the skill's parameters and
            // give 0 when there is no skill. Any other type also gives 0.
            if (numberValue.NumberValueType == NumberValueType.ConstantNumber)
            {
                return numberValue.ConstantNumber;
            }
            else if( numberValue.NumberValueType == NumberValueType.BuiltInFormula)
            {
                if (numberValue.BuiltInFormulaType == BuiltInFormulaType.S1)
                {
                    if (mSkillAbilityEntity == null)
                    {
                        return 0;
                    }
                    return mSkillAbilityEntity.mSkillData.SkillParameterList[0].Value;
                }
                else if (numberValue.BuiltInFormulaType == BuiltInFormulaType.S1Xa1_S2Xa2)
                {
                    if (mSkillAbilityEntity == null)
                    {
                        return 0;
                    }
                    // Example: skill parameters 10 and 20 with formula parameters 1.5 and 0.5 give
                    // 10*1.5 + 20*0.5 = 25. Both lists need at least two entries.
                    return mSkillAbilityEntity.mSkillData.SkillParameterList[0].Value*numberValue.FormulaParameterList[0]
                        + mSkillAbilityEntity.mSkillData.SkillParameterList[1].Value * numberValue.FormulaParameterList[1];
                }
            }
            return 0;
        }
        
    }
}
