/*
 * Leaves a trail of fading copies of mCopyNode behind the creator unit as it moves. Update adds up
 * the distance the creator travels each frame and, once the total reaches mOffsetInterval, calls
 * CreateAfterimage, which places a copy at the unit's position and rotation and tweens it out.
 * Tweens stay in mTweenList until they finish, so OnDestroy can kill any still running.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 残影特效
    /// </summary>
    public class EffectAfterimage : EffectBase
    {
        /// <summary>
        /// 复制的节点
        /// </summary>
        public GameObject mCopyNode;

        /// <summary>
        /// 偏移间隔
        /// </summary>
        public float mOffsetInterval = 0.05f;

        private Vector3 mLastPosition = Vector3.zero;
        private float mCurOffset = 0;
        private List<Tweener> mTweenList = new List<Tweener>();

        /// <summary>
        /// Seeds the last position so the first Update measures movement from the creator's real
        /// start rather than from the origin.
        /// </summary>
        private void Start()
        {
            mLastPosition = mCreatorUnit.mPosition;
        }

        private void OnDestroy()
        {
            foreach (var item in mTweenList)
            {
                item.Kill();
            }
        }

        protected override void Update()
        {
            base.Update();
            var curOffset = (mCreatorUnit.mPosition - mLastPosition).magnitude;
            mCurOffset += curOffset;

            if (mCurOffset >= mOffsetInterval)
            {
                CreateAfterimage();
                // Only one copy is made per frame however far the unit moved; the modulo keeps the
                // leftover distance. Example: moving 0.12 with an interval of 0.05 makes one copy
                // and carries 0.02.
                mCurOffset %= mOffsetInterval;
            }
            mLastPosition = mCreatorUnit.mPosition;
        }

        /// <summary>
        /// 创建残影
        /// </summary>
        private void CreateAfterimage()
        {
            var copy = Instantiate(mCopyNode);
            copy.SetActive(true);
            copy.transform.SetParent(transform);
            copy.transform.localScale = mCopyNode.transform.localScale;
            copy.transform.position = mCreatorUnit.mPosition;
            copy.transform.rotation = mCreatorUnit.mUnitViewComponent.mGameObject.transform.rotation;

            // Each copy fades out and shrinks to scale 0.5 over 0.5 s, then goes; its tweens are
            // kept until then so OnDestroy can kill them.
            var fadeTween = copy.GetComponentInChildren<SpriteRenderer>().DOFade(0, 0.5f);
            var scaleTween = copy.transform.DOScale(0.5f, 0.5f);

            mTweenList.Add(fadeTween);
            mTweenList.Add(scaleTween);
            scaleTween.OnComplete(() =>
            {
                mTweenList.Remove(fadeTween);
                mTweenList.Remove(scaleTween);
                Destroy(copy);
            });
        }
    }
}
