using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 单位数据配置
    /// </summary>
    [CreateAssetMenu(fileName = "Unit_Unknow", menuName = "数据配置/单位配置")]
    [ConfigTypeAttribute("Unit")]
    public class UnitDataObject : CustomSerializedScriptableObject
    {
        /// <summary>
        /// 单位模型
        /// </summary>
        public GameObject UnitMode;

        /// <summary>
        /// 单位模型大小
        /// </summary>
        public float UnitModeScale = 1;

        /// <summary>
        /// 移动速度
        /// </summary>
        public int MoveSpeed = 5;
        /// <summary>
        /// 攻击间隔（回合）
        /// </summary>
        public int AttackInterval = 5;
        /// <summary>
        /// 起始攻击间隔（回合）
        /// </summary>
        public int StartAttackInterval = 3;
        /// <summary>
        /// 释放技能的间隔（回合）
        /// </summary>
        public int SkillInterval = 3;
        /// <summary>
        /// 释放技能的起始间隔（回合）
        /// </summary>
        public int StartSkillInterval = 2;

        /// <summary>
        /// 默认普通攻击的距离
        /// </summary>
        public float DefaultAttackRange = 1;

        /// <summary>
        /// 默认的普通攻击
        /// </summary>
        public SkillDataObject DefaultNormalAttack;

        /// <summary>
        /// 单位拥有的技能
        /// </summary>
        [Space(20)]
        public List<SkillDataObject> SkillList = new List<SkillDataObject>();

        /// <summary>
        /// Adds a null slot that stays null until a skill asset is assigned, so code reading
        /// SkillList must expect null entries.
        /// </summary>
        private void AddSkill()
        {
            SkillList.Add(null);
        }

        /// <summary>
        /// 是否开启AI
        /// </summary>
        public bool IsAIEnable;

        /// <summary>
        /// AI配置
        /// </summary>
        public UnitAIDataConfig AIData = new UnitAIDataConfig();
    }
}
