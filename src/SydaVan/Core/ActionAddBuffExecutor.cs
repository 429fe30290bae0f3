/*
 * Runs an add-buff action by reading the ActionUnitAddBuff from init data and attaching a buff
 * built from its data to the executing unit. It makes the trigger unit the caster, uses the
 * action's duration as the lifetime, activates the buff and ends execution.
 */
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 执行单位添加Buff
	/// </summary>
	public class ActionAddBuffExecutor : ActionExecutionEntity
	{
		public ActionUnitAddBuff mActionUnitAddBuff;
		public override void Executing()
		{
			mActionUnitAddBuff = mInitData as ActionUnitAddBuff;

			PreProcess();
			var buffAbilityEntity = mExecutor.AttachBuffAbility<BuffAbilityEntity>(mActionUnitAddBuff.BuffData);
			buffAbilityEntity.mCaster = mTriggerData.TriggerUnit;
			buffAbilityEntity.mLifeTime = mActionUnitAddBuff.Duration;
			// Caster and lifetime are assigned first, so they are already in place when
			// ActivateAbility runs.
			buffAbilityEntity.ActivateAbility();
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
