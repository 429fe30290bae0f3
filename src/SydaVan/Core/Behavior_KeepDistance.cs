/*
 * Behaviour data for keeping distance, run by BehaviorExecution_KeepDistance, with a default
 * distance of 10.
 */
using UnityEngine;
using SydaVan.Core;

namespace SydaVan.Core
{
	[Behavior("保持距离", (int)BehaviorType.KeepDistance, typeof(BehaviorExecution_KeepDistance))]
	public class Behavior_KeepDistance : BehaviorBase
	{
		public float mDistance = 10f;
	}
}
