namespace SydaVan.Core
{
    /// <summary>
    /// 技能参数
    /// </summary>
    public class SkillParameter
    {
        /// <summary>
        /// 默认值
        /// </summary>
        public float Value;

        /// <summary>
        /// 成长值
        /// </summary>
        public float Grow;
    }
}
