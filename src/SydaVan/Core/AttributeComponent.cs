/*
 * Holds a unit's numeric attributes as integers keyed by AttributeType, with fractional values
 * stored scaled by 10000. Setup adds a zero entry for every enum value and copies the attack
 * interval from the owner's unit data. Writes go through the indexer, which ignores unchanged
 * values and otherwise has Update rebuild a derived total from five component keys. AddHP keeps
 * health within 0..MaxHP through Utils.CompareNumber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SydaVan.Core
{
    public class AttributeComponent : Component
    {
        /// <summary>
        /// Raw storage keyed by the enum's int value; writing it directly skips the indexer, so no
        /// derived total is recomputed.
        /// </summary>
        public readonly Dictionary<int, int> NumericDic = new Dictionary<int, int>();
        private UnitEntity mOwnerUnit;
        /// <summary>
        /// Starts at 2 and is replaced in Setup by the owner's unit data value.
        /// </summary>
        public float mAttackInterval { get; private set; } = 2;
        
        /// <summary>
        /// Expects the entity to be a UnitEntity; otherwise mOwnerUnit is null and reading its unit
        /// data below throws. A second call throws, because Dictionary.Add rejects keys already
        /// present.
        /// </summary>
        public override void Setup(object initData)
        {
            mOwnerUnit = Entity as UnitEntity;
            
            foreach (AttributeType type in Enum.GetValues(typeof(AttributeType)))
            {
                NumericDic.Add((int) type, 0);
            }
            
            mAttackInterval = mOwnerUnit.mUnitDataObject.AttackInterval;
        }
        
        /// <summary>
        /// Positive values heal. Zero or negative values count as damage and are dropped entirely
        /// while the owner has any ImmuneDamage status. The sum is clamped to 0..MaxHP: Hp 30,
        /// MaxHP 100 and hp -50 give -20, which is stored as 0.
        /// </summary>
        public void AddHP(int hp)
        {
            //伤害免疫
            if (hp <= 0 && mOwnerUnit.mBuffStatusCounts[StatusType.ImmuneDamage] > 0)
            {
                return;
            }
            
            this[AttributeType.Hp] = Utils.CompareNumber(0, this[AttributeType.MaxHP], GetAsInt(AttributeType.Hp) + hp);
            
            Log.Debug($"Hp={this[AttributeType.Hp]}");
        }
        
        /// <summary>
        /// Reads the stored integer as a fixed-point number: 15000 becomes 1.5.
        /// </summary>
        public float GetAsFloat(AttributeType numericType)
        {
            return GetByKey((int)numericType) / 10000f;
        }

        public int GetAsInt(AttributeType numericType)
        {
            return GetByKey((int)numericType);
        }

        /// <summary>
        /// Scales by 10000 and truncates toward zero, so 1.23456 is stored as 12345 and anything
        /// below 0.0001 is lost.
        /// </summary>
        public void Set(AttributeType nt, float value)
        {
            this[nt] = (int) (value * 10000);
        }

        public void Set(AttributeType nt, int value)
        {
            this[nt] = value;
        }

        public int this[AttributeType numericType]
        {
            get
            {
                return GetByKey((int)numericType);
            }
            // Returning early on an equal value also skips Update, so writing the same component
            // value again never recomputes its total.
            set
            {
                var oldValue = GetByKey((int)numericType);

                if (oldValue==value)
                {
                    return;
                }

                NumericDic[(int)numericType] = value;
                Update(numericType);
            }
        }
        
        /// <summary>
        /// A missing key reads as 0 instead of throwing.
        /// </summary>
        private int GetByKey(int key)
        {
            int value = 0;
            this.NumericDic.TryGetValue(key, out value);

            return value;
        }

        /// <summary>
        /// Only types numbered 10000 or above count as components. The total lives at the type
        /// divided by 10, and its components sit at total*10 plus 1 to 5 (base, add, pct, finalAdd,
        /// finalPct). For example, writing 10012 recomputes key 1001 from keys 10011 to 10015.
        /// </summary>
        public void Update(AttributeType numericType)
        {
            if ((int)numericType < 10000)
            {
                return;
            }
            
            // With base 100, add 20, pct 50, finalAdd 10 and finalPct 0, the total is (120*150/100
            // + 10)*100/100 = 190. Every division is integer division, so fractions are truncated.
            // The total is written straight into the dictionary, not through the indexer.
            int final = (int)numericType / 10;
            
            int bas = final * 10 + 1;
            int add = final * 10 + 2;
            int pct = final * 10 + 3;
            int finalAdd = final * 10 + 4;
            int finalPct = final * 10 + 5;

            // final = ((base + add) * (100 + pct) / 100 + finalAdd) * (100 + finalPct) / 100
            this.NumericDic[(int)final] = (((GetByKey(bas) + GetByKey(add)) * (100 + GetByKey(pct)) / 100) + GetByKey(finalAdd)) * (100 + GetByKey(finalPct)) / 100;
        }
    }
}
