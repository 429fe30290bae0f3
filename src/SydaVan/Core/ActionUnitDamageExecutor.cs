/*
 * Runs a damage action. It resolves the damage number from the trigger data and fires pre-damage
 * events on the trigger unit and the receiver. It then lowers the receiver's HP, fires the
 * matching post-damage events and ends execution.
 */
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 执行单位造成伤害
	/// </summary>
	public class ActionUnitDamageExecutor : ActionExecutionEntity
	{
		public ActionUnitDamage mActionUnitDamage;
		public override void Executing()
		{
			mActionUnitDamage = mInitData as ActionUnitDamage;
			// The amount is resolved before the pre-damage events run and is truncated toward zero
			// by the cast, so 12.8 becomes 12.
			var damageValue = (int)mTriggerData.GetNumber(mActionUnitDamage.DamageValue);

			PreProcess();
			mExecutor.mAttributeComponent.AddHP(-damageValue);
			PostProcess();
			EndExecute();
		}

		private void PreProcess()
		{
			// Both events in a phase receive one shared copy rather than mTriggerData itself.
			var triggerData = mTriggerData.Copy();
			mTriggerData.TriggerUnit.TriggerEvent(EventTriggerType.PreCauseDamage.ToString(), triggerData);
			mExecutor.TriggerEvent(EventTriggerType.PreReceiveDamage.ToString(), triggerData);
		}

		private void PostProcess()
		{
			var triggerData = mTriggerData.Copy();
			mTriggerData.TriggerUnit.TriggerEvent(EventTriggerType.PostCauseDamage.ToString(), triggerData);
			mExecutor.TriggerEvent(EventTriggerType.PostReceiveDamage.ToString(), triggerData);
		}
	}
}
