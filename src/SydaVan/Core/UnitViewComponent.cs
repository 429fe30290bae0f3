/*
 * Links a unit entity to the UnitViewBase on its view GameObject and drives animation through it.
 * Setup must run first, since the other methods go through mUnitView and mOwnerUnit. PlayAnimation
 * starts a clip and, for an attack or skill, reports the key point through a callback after a
 * delay read from the animation config. Bind points, radius and rigidbody moves also come from the
 * view.
 */
using DG.Tweening;
using ET;
using System;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 单位（动画渲染）组件：要求每个实体（单位实体）具有一个动画渲染能力
    /// </summary>
    public class UnitViewComponent : ViewComponent
    {
        public UnitEntity mOwnerUnit;
        public UnitViewBase mUnitView;

        public override void Setup(object initData)
        {
            base.Setup(initData);
            // mUnitView is only looked up when base Setup stored a GameObject.
            if(mGameObject != null)
            {
                mUnitView = mGameObject.GetComponent<UnitViewBase>();
            }
            
            mOwnerUnit = Entity as UnitEntity;
        }

        public void PlayAnimation(AnimationType animationType, Action keyPointCallback = null)
        {
            mUnitView.SetSpeed(1);
            // A dead unit plays nothing but Dead; the callback still fires at once so callers
            // waiting on a hit point can continue.
            if (animationType != AnimationType.Dead && mOwnerUnit.mIsDead)
            {
                keyPointCallback?.Invoke();
                return;
            }

            switch (animationType)
            {
                // Idle takes no callback: one passed with Idle is never invoked.
                case AnimationType.Idle:
                    {
                        mUnitView.PlayIdleAnimation();
                    }
                    break;
                case AnimationType.Attack:
                    {
                        mUnitView.PlayAttackAnimation();
                        if (keyPointCallback != null)
                        {
                            // The wait is started without being awaited, so PlayAnimation returns
                            // at once and the callback comes later.
                            WaitKeyPint(animationType, keyPointCallback).Coroutine();
                        }
                    }
                    break;
                case AnimationType.ReleaseSkill:
                    {
                        mUnitView.PlayReleaseSkillAnimation();
                        if (keyPointCallback != null)
                        {
                            WaitKeyPint(animationType, keyPointCallback).Coroutine();
                        }
                    }
                    break;
                case AnimationType.Move:
                    {
                        mUnitView.PlayMoveAnimation();
                        keyPointCallback?.Invoke();
                    }
                    break;
                case AnimationType.Dead:
                    {
                        mUnitView.PlayDeadAnimation();
                        keyPointCallback?.Invoke();
                    }
                    break;
            }
        }


        public void PlayAnimation(string stateName)
        {
            mUnitView.SetSpeed(1);
            mUnitView.PlayAnimation(stateName);
        }

        private async ETTask WaitKeyPint(AnimationType animationType, Action keyPointCallback)
        {
            switch (animationType)
            {
                case AnimationType.Attack:
                    {
                        // The config time is multiplied by 1000 before the wait. Example: an
                        // mAttackPointTime of 0.3 becomes a wait of 300.
                        await TimeHelper.WaitAsync(mUnitView.mAnimationConfig.mAttackPointTime * 1000);
                        keyPointCallback?.Invoke();
                    }
                    break;
                case AnimationType.ReleaseSkill:
                    {
                        await TimeHelper.WaitAsync(mUnitView.mAnimationConfig.mSkillPointTime * 1000);
                        keyPointCallback?.Invoke();
                    }
                    break;
            }
        }

        public override GameObject GetPointGameObject(ViewPointType viewPointType)
        {
            switch (viewPointType)
            {
                case ViewPointType.BulletLaunch:
                    return mUnitView.mAnimationConfig.mPointBulletLaunch;
                case ViewPointType.Attack:
                    return mUnitView.mAnimationConfig.mPointAttack;
                // Any other point type falls back to the root view object.
                default:
                    return mGameObject;
            }
        }

        public override float GetRaduis()
        {
            return mUnitView.mAnimationConfig.mModeRadius;
        }

        public override void SetRigidbodyPosition(Vector3 position)
        {
            // Moves through the view's rigidbody instead of the transform, unlike the base
            // version, so physics carries out the step.
            mUnitView.mRigidbody.MovePosition(position);
        }
    }
}
