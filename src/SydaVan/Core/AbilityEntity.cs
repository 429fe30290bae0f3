/*
 * Base for abilities bound to a unit. The owner is the parent entity cast to UnitEntity, and is
 * null when the parent is anything else. Awake stores the init data, and ending an ability
 * destroys the entity.
 */
using UnityEngine;

namespace SydaVan.Core
{
	/// <summary>
	/// 能力实体，与一个位置所属的单位绑定
	/// </summary>
	public abstract class AbilityEntity : Entity
	{
		public UnitEntity mOwnerEntity => Parent as UnitEntity;

		public object mInitData { get; set; }
		public bool mEnable { get; set; } = true;

		public override void Awake(object initData)
		{
			mInitData = initData;
		}

		/// <summary>
		/// 激活技能
		/// </summary>
		public virtual void ActivateAbility()
		{

		}

		/// <summary>
		/// 结束技能
		/// </summary>
		protected virtual void EndAbility()
		{
			Entity.Destroy(this);
		}
	}
}
