/*
 * Defines AI conditions that each test one fact about a unit's situation. Each condition carries
 * an attribute whose order number maps to an AIConditionType value. AIBehaviorConfig pairs a
 * behaviour with a list of such conditions, a priority and a random weight. Each condition's
 * IsTrue takes its own parameter type, so callers must work with the concrete class.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 条件特性
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	sealed class AIConditionAttribute : System.Attribute
	{
		public AIConditionAttribute(string type, int order)
		{
			this.Type = type;
			this.Order = order;
		}
		public string Type { private set; get; }
		public int Order { private set; get; }
	}
	#region 条件&操作定义
	public abstract class AIConditionBase
	{
		[HideInInspector]
		public AIConditionType AIConditionType
		{
			get
			{
				// Every concrete subclass must carry AIConditionAttribute, because
				// GetCustomAttribute returns null without it and reading Order then throws; the
				// lookup runs again on each access.
				return (AIConditionType)GetType()
				.GetCustomAttribute<AIConditionAttribute>()
				.Order;
			}
		}

		protected AIConditionBase()
		{
		}

	}
	[AICondition("目标是否为空", (int)AIConditionType.TargetNull)]
	public class AICondition_TargetNull : AIConditionBase
	{
		public bool IsTrue(UnitEntity targetUnit)
		{
			// Passes when the target's nullness matches the flag: with IsNull true it passes when
			// there is no target, and with IsNull false it passes when a target exists.
			return (targetUnit == null) == IsNull;
		}
		public bool IsNull = true;
	}
	[AICondition("目标距离", (int)AIConditionType.TargetDist)]
	public class AICondition_TargetDist : AIConditionBase
	{
		public bool IsTrue(float targetDist)
		{
			// Hands MathHelper the measured distance, the threshold Dist and the comparison
			// JudgeType, in that order.
			return MathHelper.IsJudgeTrue(targetDist, Dist, JudgeType);
		}
		public float Dist = 4f;
		public JudgeType JudgeType = JudgeType.LTE;
	}
	[AICondition("敌人距离", (int)AIConditionType.EnnemyDist)]
	public class AICondition_EnnemyDist : AIConditionBase
	{
		public bool IsTrue(float enemyDist)
		{
			return MathHelper.IsJudgeTrue(enemyDist, Dist, JudgeType);
		}
		public float Dist = 4f;
		public JudgeType JudgeType = JudgeType.LTE;
	}
	#endregion
	public class AIBehaviorConfig
	{
		public BehaviorBase BehaviorBase;

		public bool CheckAll = true;
		public List<AIConditionBase> AIConditionList = new List<AIConditionBase>();

		/// <summary>
		/// Range only bounds the inspector slider, so values set from code can fall outside 0 to
		/// 100.
		/// </summary>
		[Range(0, 100)]
		public int Priority = 10;

		[Range(1, 100)]
		public int RandomWeights = 10;
	}
}
