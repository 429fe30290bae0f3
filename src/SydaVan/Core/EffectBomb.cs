/*
 * Shows a countdown ring that empties over mBombTime seconds and then swaps it for the explosion
 * object.
 */
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 有冷却时间的爆炸效果
    /// </summary>
    public class EffectBomb : EffectBase
    {
        /// <summary>
        /// 爆炸时间
        /// </summary>
        public float mBombTime = 4;

        /// <summary>
        /// 背景
        /// </summary>
        public GameObject mBgObj;

        /// <summary>
        /// 进度条图片
        /// </summary>
        public SpriteRenderer mProgressSprite;

        /// <summary>
        /// 爆炸特效
        /// </summary>
        public GameObject mBombEffect;

        /// <summary>
        /// 当前的角度
        /// </summary>
        private float mAngel = 360;

        private void Start()
        {

        }

        protected override void Update()
        {
            base.Update();
            if (mAngel > 0)
            {
                // The ring loses 360 / mBombTime degrees per second, so it empties in mBombTime
                // seconds; with the default 4 it drops 90 degrees each second.
                mAngel -= 360 / mBombTime * Time.deltaTime;
                if(mAngel <= 0)
                {
                    // Clamped to 0 so the shader receives a fully closed arc; with mAngel now 0,
                    // this block never runs again.
                    mAngel = 0;
                    mProgressSprite.material.SetFloat("_Arc1", mAngel);
                    mBombEffect.SetActive(true);
                    mBgObj.SetActive(false);
                    mProgressSprite.gameObject.SetActive(false);
                    return;
                }
                mProgressSprite.material.SetFloat("_Arc1", mAngel);
            }
        }
    }
}
