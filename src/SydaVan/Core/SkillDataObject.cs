using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 技能配置数据
    /// </summary>
    [CreateAssetMenu(fileName = "Skill_Unknow", menuName = "数据配置/技能配置")]
    [ConfigType("Skill")]
    public class SkillDataObject : CustomSerializedScriptableObject
    {
        /// <summary>
        /// 释放类型
        /// </summary>
        public SkillSpellType SkillSpellType;

        /// <summary>
        /// 是否普通攻击
        /// </summary>
        public bool IsNormalAttack;

        /// <summary>
        /// 冷却时间（秒）
        /// </summary>
        public float ColdTime;

        /// <summary>
        /// AI释放前是否检查范围内有可影响的目标
        /// </summary>
        public bool IsAICheckAffectTarget;

        /// <summary>
        /// 特殊AI释放条件
        /// </summary>
        public bool SpecialAICondition;

        /// <summary>
        /// Read only when SpecialAICondition is set.
        /// </summary>
        public List<AIConditionBase> AIConditionBaseList = new List<AIConditionBase>();

        /// <summary>
        /// 技能参数
        /// </summary>
        public List<SkillParameter> SkillParameterList = new List<SkillParameter>();

        /// <summary>
        /// 技能附带的Buff
        /// </summary>
        public List<BuffDataObject> ChildBuffs = new List<BuffDataObject>();

        /// <summary>
        /// 技能模板配置
        /// </summary>
        public SkillConfigBase SkillTemplateConfig;
    }
}
