/*
 * Per-unit AI settings: behaviour configs with their conditions and weights, a forbidden status
 * type, flags for special and normal behaviour, patrol type and active attack. Warning and
 * out-of-combat ranges default to -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
	public class UnitAIDataConfig
	{
		public List<AIBehaviorConfig> AIBehaviorConfigList = new List<AIBehaviorConfig>();
		public StatusType FrobidType;

		public bool SpecialAIBehavior;
		public bool NormalAIBehavior = true;

		public PatrolType PatrolType = PatrolType.Auto;
		public bool IsActiveAttack = true;
		public float WarningRange = -1f;
		// 脱战距离
		public float OutOfRange = -1f;
	}
}
