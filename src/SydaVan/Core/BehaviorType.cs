/*
 * Declares BehaviorAttribute, which tags a behaviour data class with a label, a BehaviorType order
 * and the execution entity type that runs it. BehaviorBase reads that attribute to report its type
 * and to spawn the matching execution entity under the executing unit. BehaviorExecutionEntity
 * keeps the behaviour data passed to Awake. On EndExecute it clears the executor's current
 * behaviour execution before ending.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 行为特性
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	sealed class BehaviorAttribute : System.Attribute
	{
		public BehaviorAttribute(string type, int order, Type excutionType)
		{
			this.Type = type;
			this.Order = order;
			this.ExcutionType = excutionType;
		}
		/// <summary>
		/// Lets the attribute take the enum directly by casting it to the int order.
		/// </summary>
		public BehaviorAttribute(string type, BehaviorType order, Type excutionType) : this(type, (int)order, excutionType)
		{
		}
		public string Type { private set; get; }
		public int Order { private set; get; }
		public Type ExcutionType { private set; get; }
	}

	/// <summary>
	/// 全局行为
	/// </summary>
	public class BehaviorBase
	{
		private BehaviorType _behaviorType;

		public BehaviorType BehaviorType
		{
			get
			{
				// The type is read once and cached, with zero meaning not yet read, as in
				// ActionBase.
				if (_behaviorType == 0)
				{
					Type type = GetType();
					_behaviorType = (BehaviorType)type.GetCustomAttribute<BehaviorAttribute>().Order;
				}

				return _behaviorType;
			}
		}
		public BehaviorType ForbidBehaviorType;// 设置禁止的行为类型

		public virtual BehaviorType GetForbidBehaviorType()
		{
			return ForbidBehaviorType;
		}

		public BehaviorExecutionEntity CreateExecution(UnitEntity excutor, System.Object initData)
		{
			// ExcutionType must derive from BehaviorExecutionEntity, because the as cast yields
			// null otherwise; initData is handed to the new entity, which is parented to the
			// executor.
			var execution = Entity.CreateWithParent(
				GetType().GetCustomAttribute<BehaviorAttribute>().ExcutionType,
				excutor, initData) as BehaviorExecutionEntity;
			// mExecutor is assigned only after the entity has been created.
			execution.mExecutor = excutor;
			return execution;
		}
	}

	/// <summary>
	/// 行为执行实体
	/// </summary>
	public class BehaviorExecutionEntity : ExecutionEntity
	{
		public BehaviorBase mBehaviorBase;
		public override void Awake(object initData = null)
		{
			base.Awake(initData);
			mBehaviorBase = initData as BehaviorBase;
		}

		public override void EndExecute()
		{
			// Clearing the executor's current execution marks the unit as running no behaviour.
			mExecutor.mBehaviorComponent.mCurBehaviorExecution = null;
			base.EndExecute();
		}
	}
}
