/*
 * Hands out increasing long ids from one shared static counter.
 */
using System;
using System.Linq;

namespace SydaVan.Core
{
    public static class IdFactory
    {
        public static long BaseRevertTicks
        {
            get;set;
        }

        public static long NewInstanceId()
        {
            // The first call seeds the counter from the current UTC ticks with their decimal
            // digits reversed, so 1234 would become 4321. Each call then adds one.
            if (BaseRevertTicks == 0)
            {
                long timeTicks = DateTime.UtcNow.Ticks;
                BaseRevertTicks = long.Parse(new string(timeTicks.ToString().Reverse().ToArray()));
            }
            BaseRevertTicks += 1;
            return BaseRevertTicks;
        }
    }
}
