using System.Reflection;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 技能配置基类
    /// </summary>
    public abstract class SkillConfigBase
    {
        /// <summary>
        /// 技能说明
        /// </summary>
        protected virtual string InfoLabel { get; set; } = "";

        /// <summary>
        /// 是否固定目标选择类型
        /// </summary>
        protected virtual bool IsFixedTargetSelect
        {
            get { return false; }
        }

        /// <summary>
        /// 目标选择类型
        /// </summary>
        public SkillTargetSelectType SkillTargetSelectType;

        /// <summary>
        /// 释放距离
        /// </summary>
        public float ReleaseRange = 1;

        /// <summary>
        /// 影响的阵营
        /// </summary>
        public GroupType AffectUnitGroupType = GroupType.EnemyTeam;

        /// <summary>
        /// 选择目标的阵营
        /// </summary>
        public GroupType SelectUnitGroupType = GroupType.EnemyTeam;

        /// <summary>
        /// 技能音效
        /// </summary>
        public AudioClip mSkillAudioClip;

        public SkillExecution CreateExecution(UnitEntity excutor, SkillAbilityEntity skillAbility)
        {
            // The SkillAttribute on the concrete config names the execution type. The ability is
            // the initData, which SkillExecution reads back as mSkillAbility.
            return Entity.CreateWithParent(this.GetType().GetCustomAttribute<SkillAttribute>().ExcutionType, excutor, skillAbility) as SkillExecution;
        }
    }
}
