/*
 * Runs a cure action by adding the action's CureFormula value directly to the executing unit's HP,
 * then ends execution.
 */
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 执行单位治疗
	/// </summary>
	public class ActionUnitCureExecutor : ActionExecutionEntity
	{
		public ActionUnitCure mActionUnitCure;
		public override void Executing()
		{
			mActionUnitCure = mInitData as ActionUnitCure;

			PreProcess();
			// The integer is used as the heal amount as it stands, with no further evaluation.
			mExecutor.mAttributeComponent.AddHP(mActionUnitCure.CureFormula);
			PostProcess();
			EndExecute();
		}

		private void PreProcess()
		{
		}

		private void PostProcess()
		{

		}
	}
}
