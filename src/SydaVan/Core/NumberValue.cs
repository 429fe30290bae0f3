/*
 * A number given either as a constant or as a built-in formula, which TriggerData.GetNumber
 * evaluates.
 */
using System.Collections.Generic;

namespace SydaVan.Core
{
    public class NumberValue
    {
        public NumberValueType NumberValueType;

        public float ConstantNumber;

        public BuiltInFormulaType BuiltInFormulaType;

        private void AddFormulaParameter()
        {
            FormulaParameterList.Add(0f);
        }

        /// <summary>
        /// The two-term formula uses entries 0 and 1 as its multipliers.
        /// </summary>
        public List<float> FormulaParameterList = new List<float>();
    }
}
