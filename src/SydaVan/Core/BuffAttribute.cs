/*
 * Class-level attribute that tags a buff expand config type with a display name, an order and the
 * entity type to execute. BuffExpandAbilityConfigBase.CreateExecution reads ExcutionType by
 * reflection to build the matching ability. A class can carry it only once, and subclasses do not
 * inherit it.
 */
using System;

namespace SydaVan.Core
{
    /// <summary>
    /// 技能属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    sealed class BuffAttribute : Attribute
    {
        public BuffAttribute(string type, int order, Type excutionType)
        {
            Type = type;
            Order = order;
            ExcutionType = excutionType;
        }
        
        /// <summary>
        /// 获取技能名称
        /// </summary>
        /// <value></value>
        public string Type { get; private set; }

        /// <summary>
        /// 排序
        /// </summary>
        /// <value></value>
        public int Order { get; private set; }
        
        /// <summary>
        /// 动作执行类型
        /// </summary>
        /// <value></value>
        public Type ExcutionType { get; private set; }
    }
}
