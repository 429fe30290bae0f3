using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 属性变化
    /// </summary>
    public class AttributeModify
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public AttributeType NumericType;

        /// <summary>
        /// 运算符
        /// </summary>
        public OperatorType OperatorType;

        /// <summary>
        /// 变化的值
        /// </summary>
        public int Value;
    }

    /// <summary>
    /// Buff配置数据
    /// </summary>
    [CreateAssetMenu(fileName = "Buff_Unknow", menuName = "数据配置/Buff配置")]
    [ConfigType("Buff")]
    public class BuffDataObject : CustomSerializedScriptableObject
    {
        /// <summary>
        /// buff描述
        /// </summary>
        [TextArea]
        public string Description = "描述未设置";

        /// <summary>
        /// 持续时间-1为无限
        /// </summary>
        public float DefaultContinueTime = -1;

        /// <summary>
        /// 叠加buff
        /// </summary>
        public bool IsEnableHeap;

        /// <summary>
        /// 最大叠加buff
        /// </summary>
        [Range(1, 100)]
        public int MaxHeapCount = 5;

        /// <summary>
        /// 状态类型
        /// </summary>
        public StatusType StatusType;

        /// <summary>
        /// 子Buff
        /// </summary>
        public List<BuffDataObject> ChildBuffList = new List<BuffDataObject>();

        /// <summary>
        /// 可以修改属性的buff
        /// </summary>
        public List<AttributeModify> AttributeModifyList = new List<AttributeModify>();

        /// <summary>
        /// 事件数据
        /// </summary>
        public List<EventData> EventDataList = new List<EventData>();

        /// <summary>
        /// 被命中时的特效
        /// </summary>
        public EffectConfig mAttackedPointEffect = new EffectConfig();

        /// <summary>
        /// 是否会被命中时不显示特效
        /// </summary>
        public bool IsAttackedPointEffect;

        /// <summary>
        /// 扩展能力的buff
        /// </summary>
        public List<BuffExpandAbilityConfigBase> BuffExpandAbilityList = new List<BuffExpandAbilityConfigBase>();

        /// <summary>
        /// Buff扩展列表
        /// </summary>
        public bool BuffExpand;

        /// <summary>
        /// Each added child starts with default field values, including an infinite duration of -1
        /// and a maximum heap count of 5, until it is edited.
        /// </summary>
        private void AddChildBuff()
        {
            ChildBuffList.Add(CreateInstance<BuffDataObject>());
        }

        /// <summary>
        /// Each added modify entry starts with all fields at their defaults and a Value of 0 until
        /// it is edited.
        /// </summary>
        private void AddAttributeModify()
        {
            AttributeModifyList.Add(new AttributeModify());
        }

        /// <summary>
        /// Each added event entry starts with IsEventTrigger already set to true.
        /// </summary>
        private void AddEventData()
        {
            EventDataList.Add(new EventData() { IsEventTrigger = true });
        }
    }
}
