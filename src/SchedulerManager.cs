/*
 * Frame-driven timer service: each callback is registered with an interval and a loop count.
 * Update adds Time.deltaTime to each callback's elapsed time and invokes the callback when the
 * interval is reached. The delegate itself is the key, so RemoveScheduler needs the same delegate
 * that Scheduler returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


internal class SchedulerItem
{
    public float mIntervalTime;
    public float mTime;
    public int mLoopTimes;

    public SchedulerItem(float intervalTime, int loopTimes)
    {
        mIntervalTime = intervalTime;
        mTime = 0;
        mLoopTimes = loopTimes;
    }
}

public class SchedulerManager : SydaVan.Core.CustomBehaviour
{
    //可以同时管理针对活动的事件操作（如倒计时）

    public static SchedulerManager Instance;

    private Dictionary<Action, SchedulerItem> schedulerList = new Dictionary<Action, SchedulerItem>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool Init()
    {
        return true;
    }

    public void DeInit()
    {
        schedulerList.Clear();
    }

    //intervalTime是以秒为单位
    //loopTimes是循环的次数，-1表示无限循环，0是只执行一次
    public Action Scheduler(Action callback, float intervalTime, int loopTimes = -1)
    {
        // Dictionary.Add throws if an equal delegate is already scheduled.
        schedulerList.Add(callback, new SchedulerItem(intervalTime, loopTimes));

        return callback;
    }

    public Action SchedulerOnce(Action callback, float intervalTime)
    {
        return Scheduler(callback, intervalTime, 0);
    }

    //通过调度对象，移除调度
    public void RemoveScheduler(Action callback)
    {
        if (callback == null)
        {
            Debug.LogWarning("RemoveScheduler Action: null");
            return;
        }

        schedulerList.Remove(callback);
    }

    protected override void Update()
    {
        if (schedulerList.Count == 0)
        {
            return;
        }

        // Iterates a copy so callbacks can add or remove schedules during the loop.
        foreach (var kv in new Dictionary<Action, SchedulerItem>(schedulerList))
        {
            kv.Value.mTime += Time.deltaTime;
            // Fires at most once per frame, and the reset to 0 below drops any overshoot past the
            // interval.
            if (kv.Value.mTime >= kv.Value.mIntervalTime)
            {
                // The item is updated before the callback runs. With loopTimes 2 the callback
                // fires three times: the count drops to 1, then to 0, and on the third firing the
                // entry is removed. A count of -1 never ends.
                if (kv.Value.mLoopTimes == 0)
                {
                    schedulerList.Remove(kv.Key);
                }
                else if (kv.Value.mLoopTimes > 0)
                {
                    kv.Value.mLoopTimes--;
                    kv.Value.mTime = 0;
                }
                else
                {
                    kv.Value.mTime = 0;
                }
                try
                {
                    kv.Key?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Update:" + e);
                }
            }
        }
    }
}
