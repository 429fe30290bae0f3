using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 普通的特效
    /// </summary>
    public class EffectNormal : EffectBase
    {
    }
}
