/*
 * Runs per-object timed callbacks on Unity's frame loop. StartScheduler stores an action under a
 * new id, Update advances each stored timer by scaled frame time and fires those that reach their
 * interval, and RemoveScheduler or RemoveAllScheduler cancel them. A subclass that overrides
 * Update must call base.Update or its timers stop advancing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaVan.Core
{
    public class CustomBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Static, so ids are unique across every CustomBehaviour instance; the pre-increment means
        /// the first id handed out is 2.
        /// </summary>
        private static long UniqueID = 1;

        class SchedulerItem
        {
            public float mIntervalTime;
            public float mTime;
            /// <summary>
            /// 0 means the next firing is the last, a positive count is decremented on each firing,
            /// and a negative value repeats forever.
            /// </summary>
            public int mLoopTimes;
            public System.Action mAction;
            public SchedulerItem(float intervalTime, int loopTimes, System.Action action)
            {
                mIntervalTime = intervalTime;
                mTime = 0;
                mLoopTimes = loopTimes;
                mAction = action;
            }
        }

        private Dictionary<long, SchedulerItem> mSchedulerList = new Dictionary<long, SchedulerItem>();

        /// <summary>
        /// With loopTimes 2 the action fires three times: the count goes 2→1, then 1→0, and the
        /// firing at 0 removes the item.
        /// </summary>
        protected long StartScheduler(System.Action callback, float intervalTime, int loopTimes = -1)
        {
            var id = ++UniqueID;
            this.mSchedulerList.Add(id, new SchedulerItem(intervalTime, loopTimes, callback));
            return id;
        }

        /// <summary>
        /// 等同于在延迟intervalTime秒后，执行callback定义中的逻辑
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="intervalTime"></param>
        /// <returns></returns>
        protected long StartSchedulerOnce(System.Action callback, float intervalTime)
        {
            return this.StartScheduler(callback, intervalTime, 0);
        }

        protected void RemoveScheduler(long schedulerId)
        {
            this.mSchedulerList.Remove(schedulerId);
        }

        protected void RemoveAllScheduler()
        {
            this.mSchedulerList.Clear();
        }

        protected virtual void Update()
        {
            if (mSchedulerList.Count == 0)
                return;
            // Iterates over a copy so callbacks can add or remove schedulers without breaking the
            // enumeration; an item removed by an earlier callback in the same frame is still
            // ticked from the copy.
            var schedulerList = new Dictionary<long, SchedulerItem>(mSchedulerList);
            foreach (var item in schedulerList)
            {
                item.Value.mTime += Time.deltaTime;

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
                        // Resetting to zero instead of subtracting the interval drops any
                        // overshoot, so the next interval counts from the frame that fired.
                        item.Value.mTime = 0;
                    }
                    else
                    {
                        // 一直执行
                        item.Value.mTime = 0;
                    }
                    // A throwing callback is logged as a warning, and the remaining timers still
                    // run this frame.
                    try
                    {
                        item.Value.mAction?.Invoke();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogWarning("Update:" + ex);
                    }
                    
                }
            }

        }
    }
}
