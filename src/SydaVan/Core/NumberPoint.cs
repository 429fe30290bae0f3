/*
 * Tracks a bounded counter: Minus floors Value at 0 and Add caps it at MaxValue. Value stays 0
 * until Reset fills it, and SetMaxValue leaves the current Value untouched.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public sealed class NumberPoint
    {
        public int Value { get; private set; }
        public int MaxValue { get; private set; }

        public void Reset()
        {
            Value = MaxValue;
        }

        public void SetMaxValue(int value)
        {
            MaxValue = value;
        }

        public void Minus(int value)
        {
            Value = Mathf.Max(0, Value - value);
        }

        public void Add(int value)
        {
            Value = Mathf.Min(MaxValue, Value + value);
        }

        /// <summary>
        /// Value 50 with MaxValue 200 gives 0.25.
        /// </summary>
        public float Percent()
        {
            return (float)Value / MaxValue;
        }
        
        public bool IsFull()
        {
            return Value == MaxValue;
        }
    }
}
