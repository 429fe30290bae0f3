/*
 * Plain data holder with two float settings, named angle offset and delay time.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class BulletEmitConfig
    {
        public float mOffsetAngel;

        public float mDelayTime;
    }
}
