/*
 * Plain settings for a bullet: its prefab, its travel speed per second, an auto-aim flag and a
 * curvature value.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class BulletConfig
    {
        public GameObject mBulletRes;

        public float mBulletSpeed = 4.0f;

        public bool mBulletAutoAim = true;

        public float mBulletCurvature;
    }
}
