using System.Collections.Generic;
using SydaVan.Core;

namespace ET
{
    /// <summary>
    /// Waits on battle time: the clock only moves by the dt that MasterEntity.Update passes down,
    /// so waits follow the battle's time scale and stop while the battle is not updated.
    /// </summary>
    public class TimerComponent : Entity
    {
        public static TimerComponent Instance { get; private set; }

        class TimerItem
        {
            public double mTillTime;
            public ETTask mTask;
        }

        /// <summary>
        /// 战斗时间（毫秒）
        /// </summary>
        private double mNowTime;

        /// <summary>
        /// Kept sorted by mTillTime; equal times keep the order they were added in.
        /// </summary>
        private List<TimerItem> mTimerList = new List<TimerItem>();

        /// <summary>
        /// The newest timer becomes Instance. A destroyed one stays reachable but is no longer
        /// updated, so waits left on it never resume.
        /// </summary>
        public override void Awake(object initData = null)
        {
            Instance = this;
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            mNowTime += dt * 1000d;
            // A wait started by a resumed method ends later than now, so this loop always ends.
            while (mTimerList.Count > 0 && mTimerList[0].mTillTime <= mNowTime)
            {
                var timer = mTimerList[0];
                mTimerList.RemoveAt(0);
                timer.mTask.SetResult();
            }
        }

        /// <summary>
        /// 等待ms毫秒的战斗时间。0 or less completes at once.
        /// </summary>
        public ETTask WaitAsync(long ms)
        {
            var task = new ETTask();
            if (ms <= 0)
            {
                task.SetResult();
                return task;
            }

            var timer = new TimerItem() { mTillTime = mNowTime + ms, mTask = task };
            int index = mTimerList.Count;
            while (index > 0 && mTimerList[index - 1].mTillTime > timer.mTillTime)
            {
                index--;
            }
            mTimerList.Insert(index, timer);
            return task;
        }
    }
}
