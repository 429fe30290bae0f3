using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 实体：挂在父实体下，拥有子实体、组件和按战斗时间运行的定时器。
    /// Destroying an entity destroys its children and components with it.
    /// </summary>
    public class Entity
    {
        /// <summary>
        /// Static, so scheduler ids are unique across all entities, as in CustomBehaviour.
        /// </summary>
        private static long UniqueID = 1;

        class SchedulerItem
        {
            public float mIntervalTime;
            public float mTime;
            public int mLoopTimes;
            public Action mAction;
            public SchedulerItem(float intervalTime, int loopTimes, Action action)
            {
                mIntervalTime = intervalTime;
                mTime = 0;
                mLoopTimes = loopTimes;
                mAction = action;
            }
        }

        public static Entity Master
        {
            get { return MasterEntity.Instance; }
        }

        public Entity Parent { get; private set; }

        public bool IsDisposed { get; private set; }

        private List<Entity> mChildren = new List<Entity>();
        private List<Component> mComponents = new List<Component>();
        private Dictionary<long, SchedulerItem> mSchedulerList = new Dictionary<long, SchedulerItem>();

        /// <summary>
        /// 创建实体，挂在Master下，随战斗一起销毁
        /// </summary>
        public static T Create<T>(object initData = null) where T : Entity
        {
            return CreateWithParent<T>(Master, initData);
        }

        public static T CreateWithParent<T>(Entity parent, object initData = null) where T : Entity
        {
            return CreateWithParent(typeof(T), parent, initData) as T;
        }

        /// <summary>
        /// Awake runs before this returns, so the caller sees a set-up entity.
        /// </summary>
        public static Entity CreateWithParent(Type type, Entity parent, object initData)
        {
            var entity = Activator.CreateInstance(type) as Entity;
            entity.Parent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(entity);
            }
            entity.Awake(initData);
            return entity;
        }

        /// <summary>
        /// Children first, then components, then the entity's own OnDestroy. IsDisposed is set at
        /// the start, so a second call during the teardown does nothing.
        /// </summary>
        public static void Destroy(Entity entity)
        {
            if (entity == null || entity.IsDisposed)
            {
                return;
            }
            entity.IsDisposed = true;

            foreach (var child in new List<Entity>(entity.mChildren))
            {
                Destroy(child);
            }
            entity.mChildren.Clear();

            // Disposed components are dropped from MasterEntity.AllComponents on its next update.
            foreach (var component in entity.mComponents)
            {
                component.OnDestroy();
                component.Dispose();
            }
            entity.mComponents.Clear();
            entity.mSchedulerList.Clear();

            entity.OnDestroy();

            if (entity.Parent != null)
            {
                entity.Parent.mChildren.Remove(entity);
            }
        }

        /// <summary>
        /// Setup runs before this returns. The component is ticked by MasterEntity from the next
        /// update on.
        /// </summary>
        public T AddComponent<T>(object initData = null) where T : Component, new()
        {
            var component = new T();
            component.Entity = this;
            mComponents.Add(component);
            MasterEntity.Instance.AllComponents.Add(component);
            component.Setup(initData);
            return component;
        }

        /// <summary>
        /// The first component of type T, or null.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (var component in mComponents)
            {
                if (component is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public virtual void Awake(object initData = null)
        {
        }

        /// <summary>
        /// Called through an UpdateComponent; without one the entity and its schedulers never tick.
        /// </summary>
        public virtual void Update(float dt)
        {
            if (mSchedulerList.Count == 0)
                return;
            // Iterates a copy, so callbacks can add schedulers or destroy this entity.
            var schedulerList = new Dictionary<long, SchedulerItem>(mSchedulerList);
            foreach (var item in schedulerList)
            {
                if (IsDisposed)
                {
                    return;
                }

                // Battle time: dt is the scaled frame time passed down from MasterEntity.Update.
                item.Value.mTime += dt;

                if (item.Value.mTime >= item.Value.mIntervalTime)
                {
                    if (item.Value.mLoopTimes == 0)
                    {
                        // 执行完毕移除
                        this.mSchedulerList.Remove(item.Key);
                    }
                    else if (item.Value.mLoopTimes > 0)
                    {
                        // 执行loopTimes次后移除
                        item.Value.mLoopTimes--;
                        item.Value.mTime = 0;
                    }
                    else
                    {
                        // 一直执行
                        item.Value.mTime = 0;
                    }
                    try
                    {
                        item.Value.mAction?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        Debug.LogWarning("Update:" + ex);
                    }
                }
            }
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// loopTimes -1 repeats forever. 0 runs once. n &gt; 0 runs n + 1 times.
        /// </summary>
        protected long StartScheduler(Action callback, float intervalTime, int loopTimes = -1)
        {
            var id = ++UniqueID;
            this.mSchedulerList.Add(id, new SchedulerItem(intervalTime, loopTimes, callback));
            return id;
        }

        /// <summary>
        /// 等同于在延迟intervalTime秒后，执行callback定义中的逻辑
        /// </summary>
        protected long StartSchedulerOnce(Action callback, float intervalTime)
        {
            return this.StartScheduler(callback, intervalTime, 0);
        }
    }
}
