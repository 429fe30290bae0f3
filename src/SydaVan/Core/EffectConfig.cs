using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 特效配置
    /// </summary>
    public class EffectConfig
    {
        /// <summary>
        /// 特效资源
        /// </summary>
        public GameObject EffectRes;

        /// <summary>
        /// 是否附加在角色上
        /// </summary>
        public bool IsAttachUnit;

        /// <summary>
        /// 绑点类型
        /// </summary>
        public ViewPointType ViewPointType;
        /// <summary>
        /// 层级
        /// </summary>
        public LayerOrder LayerOrder;

        /// <summary>
        /// 是否面向
        /// </summary>
        public bool IsDirection;

        /// <summary>
        /// 面向类型
        /// </summary>
        public EffectDirectionType DirectionType;

        /// <summary>
        /// 偏移角度
        /// </summary>
        public float OffsetAngel;

        /// <summary>
        /// 大小缩放
        /// </summary>
        public float Scale = 1;

        /// <summary>
        /// 是否自动销毁
        /// </summary>
        public bool IsAutoDestory = true;

        /// <summary>
        /// 自动销毁时间
        /// </summary>
        public float AutoDestoryTime = 2;
    }

}
