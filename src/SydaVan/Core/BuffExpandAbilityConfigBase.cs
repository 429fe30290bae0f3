/*
 * Base for buff expand configs. CreateExecution reads the BuffAttribute on the concrete config
 * type and creates its ExcutionType entity under the given executor, passing initData.
 */
using System.Reflection;
using ET;

namespace SydaVan.Core
{
    /// <summary>
    /// Buff拓展技能基类
    /// </summary>
    public abstract class BuffExpandAbilityConfigBase
    {
        public BuffExpandAbilityEntity CreateExecution(UnitEntity excutor, object initData)
        {
            return Entity.CreateWithParent(this.GetType().GetCustomAttribute<BuffAttribute>().ExcutionType, excutor, initData) as BuffExpandAbilityEntity;
        }
    }
}
