/*
 * Gives an entity one GameObject as its view and offers position, rotation, bind point and radius
 * access on it, with defaults that subclasses such as unit views override. Setup must receive the
 * GameObject, and destroying the component destroys that object unless the owner is Master.
 */
using ET;
using System;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 实体视图可绑定的组件：使得实体可拥挤一个渲染视图
    /// </summary>
    public class ViewComponent : Component
    {
        public GameObject mGameObject;

        public override void OnDestroy()
        {
            // The Master entity's object is left alive; free effects are parented under it.
            if (mGameObject != null && Entity != Entity.Master)
            {
                UnityEngine.Object.Destroy(mGameObject);
                mGameObject = null;
            }
        }

        public override void Setup(object initData)
        {
            if (initData == null)
            {
                Log.Error("ViewComponent必须设置GameObject");
                return;
            }
            // A non-null value that is not a GameObject leaves mGameObject null without any error.
            mGameObject = initData as GameObject;
        }

        /// <summary>
        /// 获取骨骼上的点位
        /// </summary>
        /// <param name="viewPointType"></param>
        /// <returns></returns>
        public virtual GameObject GetPointGameObject(ViewPointType viewPointType)
        {
            return mGameObject;
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="position"></param>
        public virtual void SetPosition(Vector3 position)
        {
            mGameObject.transform.position = position;
        }

        public virtual void SetRigidbodyPosition(Vector3 position)
        {
            SetPosition(position);
        }

        public Vector3 GetPosition()
        {
            return mGameObject.transform.position;
        }

        public virtual void SetRotation(float eulerAngel)
        {
            MathHelper.SetRotation(mGameObject, eulerAngel);
        }

        public virtual float GetRotation()
        {
            return MathHelper.GetRotation(mGameObject);
        }

        public virtual float GetRaduis()
        {
            // Fixed default of 0.5, which unit views replace with their configured model radius.
            return 0.5f;
        }
    }
}
