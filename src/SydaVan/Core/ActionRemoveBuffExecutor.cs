/*
 * Runs a remove-buff action: for each listed buff data, it looks for a buff with the same id on
 * the executing unit and destroys it, then ends execution.
 */
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 执行移除Buff
	/// </summary>
	public class ActionRemoveBuffExecutor : ActionExecutionEntity
	{
		public ActionUnitRemoveBuff mActionUnitRemoveBuff;
		public override void Executing()
		{
			mActionUnitRemoveBuff = mInitData as ActionUnitRemoveBuff;

			PreProcess();
			foreach (var buffData in mActionUnitRemoveBuff.BuffDatas)
			{
				// Find returns only the first match, so each listed entry removes at most one
				// buff; an id the unit does not hold is skipped.
				var buff = mExecutor.mBuffList.Find(e => { return e.mBuffData.Id == buffData.Id; });
				if (buff != null)
					Destroy(buff);
			}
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
