namespace ET
{
    public static class TimeHelper
    {
        /// <summary>
        /// Takes float milliseconds, as callers pass seconds * 1000f.
        /// </summary>
        public static ETTask WaitAsync(float ms)
        {
            return TimerComponent.Instance.WaitAsync((long)ms);
        }
    }
}
