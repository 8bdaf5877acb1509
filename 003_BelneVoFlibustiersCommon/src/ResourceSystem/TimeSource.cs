/*
 * Game clock kept as a fixed offset from the machine's UTC clock. The constructors store how far
 * startTicks lies behind UtcNow, so Now begins at startTicks and then advances in step with real
 * time.
 */
using System;
using BelneVo.Shared;
using BelneVo.Shared.Utils;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
	public class TimeSource : ITimeSource
    {
        private long _ticksDelta;

        public TimeSource(long startTicks)
        {
            var utcNow = DateTime.UtcNow.Ticks;
            _ticksDelta = utcNow - startTicks;
        }

        public TimeSource(LocalTicks localTicks)
            : this(localTicks.Ticks)
        {
        }

        public void Set(LocalTicks newTicks)
        {
            _ticksDelta = DateTime.UtcNow.Ticks - newTicks.Ticks;
        }

        public LocalTicks Now
        {
            get
            {
                return new LocalTicks(DateTime.UtcNow.Ticks - _ticksDelta);
            }
        }
    }
}
