/*
 * Base for action executors. It holds the trigger data, exposes the trigger's target unit as the
 * input unit, and carries an input point and direction.
 */
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 行为执行实体
	/// </summary>
	public class ActionExecutionEntity : ExecutionEntity
	{
		public TriggerData mTriggerData;

		public UnitEntity mInputUnit => mTriggerData.TargetUnit;
		public Vector3 mInputPoint;
		public Vector3 mInputDirection;


	}
}
