/*
 * Declares serializable action data classes. Each is tagged with an ActionAttribute that gives a
 * display label and an order number mapping to ActionType. ActionBase reads that attribute by
 * reflection to supply Label and ActionType. Executors receive these objects as init data and cast
 * them to the concrete class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 行为特性
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	sealed class ActionAttribute : System.Attribute
	{
		public ActionAttribute(string type, int order)
		{
			this.Type = type;
			this.Order = order;
		}
		public string Type { private set; get; }
		public int Order { private set; get; }

	}
	#region 行为定义

	public abstract class ActionBase
	{
		private ActionType _actionType;

		[HideInInspector]
		public virtual string Label => GetType().GetCustomAttribute<ActionAttribute>().Type;
		[HideInInspector]
		public ActionType ActionType
		{
			get
			{
				// The type is read once and cached, with zero meaning not yet read; an attribute
				// whose order is 0 would therefore be looked up on every access.
				if (_actionType == 0)
				{
					Type type = GetType();
					_actionType = (ActionType)type.GetCustomAttribute<ActionAttribute>().Order;
				}

				return _actionType;
			}
		}

		[HideInInspector]
		public long UniqueId = IdFactory.NewInstanceId();
		public bool Enabled = true;

		[Range(0, 1)]
		public float TriggerProbability = 1f;
	}

	[System.Serializable]
	[Action("添加标签", (int)ActionType.Tag)]
	public class ActionTag : ActionBase
	{
		public string Tag;
	}

	[System.Serializable]
	[Action("跳转标签", (int)ActionType.GotoTag)]
	public class ActionGotoTag : ActionTag
	{
	}

	[System.Serializable]
	[Action("延迟时间", (int)ActionType.DelayTime)]
	public class ActionDelayTime : ActionBase
	{
		public float DelayTime;
		/// <summary>
		/// For example, a DelayTime of 1.5 shows as the label text with [1.5] inside.
		/// </summary>
		public override string Label => $"延迟时间：[{DelayTime}]秒";
	}

	[System.Serializable]
	[Action("造成伤害", (int)ActionType.UnitDamage)]
	public class ActionUnitDamage : ActionBase
	{
		public ActionTargetType TargetType;
		public DamageType DamageType;
		public NumberValue DamageValue;
		public bool CanCrit;
	}

	[System.Serializable]
	[Action("治疗单位", (int)ActionType.UnitCure)]
	public class ActionUnitCure : ActionBase
	{
		public ActionTargetType TargetType;
		public int CureFormula;
	}

	/// <summary>
	/// Unit添加Buff
	/// </summary>
	[System.Serializable]
	[Action("添加Buff", (int)ActionType.UnitAddBuff)]
	public class ActionUnitAddBuff : ActionBase
	{
		public ActionTargetType TargetType;
		public BuffDataObject BuffData;
		public float Duration;
		/// <summary>
		/// Shows the assigned buff's name, or a fixed placeholder when no BuffData is set.
		/// </summary>
		public override string Label => BuffData != null ? $"添加Buff[{BuffData.Name}]" : "添加Buff[未指定]";
	}

	/// <summary>
	/// Unit移除Buff
	/// </summary>
	[System.Serializable]
	[Action("移除Buff", (int)ActionType.UnitRemoveBuff)]
	public class ActionUnitRemoveBuff : ActionBase
	{
		public ActionTargetType TargetType;
		public List<BuffDataObject> BuffDatas = new List<BuffDataObject>();
	}

	/// <summary>
	///  让Unit播放动画
	/// </summary>
	[System.Serializable]
	[Action("播放动画", (int)ActionType.PlayAnimation)]
	public class ActionPlayAnimation : ActionBase
	{
		public ActionTargetType TargetType;
		public AnimationType AnimationType;
		public bool WaitKeyPoint;
	}

	#endregion
}
