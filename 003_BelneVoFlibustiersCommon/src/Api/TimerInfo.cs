/*
 * Defines timers that are keyed by a string TimerId and stored as raw start and finish ticks plus
 * accumulated boost seconds. A boost never moves FinishTime. TimerInfoEx subtracts BoostSeconds
 * when it derives the real finish, the remaining seconds and the progress. OverallTime spans the
 * unboosted start to finish, so boosting makes the progress jump ahead.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using BelneVo.Shared;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TimerId : IExtensible
    {
        private IExtension __pbn__extensionData;

        public TimerId()
        {
        }

        public TimerId(string id) => Id = id;

        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Value equality on the string id. Equals(object) also requires the exact same runtime
        /// type, so an instance of a subclass never equals a base TimerId.
        /// </summary>
        protected bool Equals(TimerId other) => string.Equals(Id, other.Id);

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((TimerId)obj);
        }

        /// <summary>
        /// A null Id hashes to 0, which is consistent with two null ids comparing equal.
        /// </summary>
        public override int GetHashCode() => Id == null ? 0 : Id.GetHashCode();
        public override string ToString() => $"TimerId:{Id}";
    }

    [ProtoContract]
    public class TimerInfo : ITimerInfo, IExtensible
    {
        private IExtension __pbn__extensionData;

        public TimerInfo()
        {
        }

        /// <summary>
        /// All the other constructors funnel into this one, and the LocalTicks overloads pass their
        /// Ticks value. BoostSeconds starts at 0.
        /// </summary>
        public TimerInfo(TimerId id, long startTime, long finishTime, TimerKind timerKind)
        {
            Id = id;
            StartTime = startTime;
            FinishTime = finishTime;
            TimerKind = timerKind;
        }

        public TimerInfo(string id, long startTime, long finishTime, TimerKind timerKind) : this(new TimerId(id), startTime, finishTime, timerKind)
        {
        }

        public TimerInfo(TimerId id, LocalTicks startTime, LocalTicks finishTime, TimerKind timerKind) : this(id, startTime.Ticks, finishTime.Ticks, timerKind)
        {
        }

        public TimerInfo(string id, LocalTicks startTime, LocalTicks finishTime, TimerKind timerKind) : this(new TimerId(id), startTime.Ticks, finishTime.Ticks, timerKind)
        {
        }

        [ProtoMember(1, IsRequired = true)]
        public TimerId Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long StartTime { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public long FinishTime { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public ulong BoostSeconds { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public TimerKind TimerKind { get; set; }

        /// <summary>
        /// Every kind in FreeBoostableTimers is also in this set.
        /// </summary>
        public static readonly HashSet<TimerKind> BoostableTimers = new HashSet<TimerKind>
        {
            TimerKind.BuildTimer,
            TimerKind.TrainTimer,
            TimerKind.ResearchTimer,
            TimerKind.MarchTimer,
            TimerKind.CraftTimer,
            TimerKind.HealTimer,
            TimerKind.FuseTimer,
            TimerKind.DailyQuestTimer,
            TimerKind.BeastsTrainTimer
        };

        public static readonly HashSet<TimerKind> FreeBoostableTimers = new HashSet<TimerKind>
        {
            TimerKind.BuildTimer,
            TimerKind.ResearchTimer,
            TimerKind.CraftTimer,
            TimerKind.HealTimer,
            TimerKind.FuseTimer
        };

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public override string ToString() => $"{nameof(Id)}: {Id}, {nameof(StartTime)}: {StartTime}, {nameof(FinishTime)}: {FinishTime}, {nameof(BoostSeconds)}: {BoostSeconds}, {nameof(TimerKind)}: {TimerKind}";
    }

    public static class TimerInfoEx
    {
        /// <summary>
        /// Counts down to the boosted finish and clamps past-due timers to 0.
        /// </summary>
        public static ulong SecondsToFinish<T>(this T timerInfo, LocalTicks currentTicks) where T : ITimerInfo
        {
            var totalSeconds = timerInfo.RealFinishTime().Subtract(currentTicks).TotalSeconds;
            return totalSeconds >= 0L ? (ulong)totalSeconds : 0UL;
        }

        public static LocalTicks RealFinishTime<T>(this T timerInfo) where T : ITimerInfo => new LocalTicks(timerInfo.FinishTime).SubtractSeconds(timerInfo.BoostSeconds);

        public static long PercentsCompleted<T>(this T timerInfo, TimeSource timeSource) where T : ITimerInfo
        {
            var secs = timerInfo.SecondsToFinish(timeSource.Now);
            if (secs < 0UL)
            {
                secs = 0UL;
            }
            // Example: start 0 s, finish 600 s, boost 120 s, now 300 s. The real finish is 480 s,
            // so 180 seconds remain, and 180/600 gives 30 percent left, which returns 70.
            return (long)(100.0 - (secs / timerInfo.OverallTime() * 100.0));
        }

        /// <summary>
        /// Repeats the RealFinishTime arithmetic inline and returns a fraction. The example above
        /// gives 1 − 180/600 = 0.7.
        /// </summary>
        public static double Progress<T>(this T timerInfo, TimeSource timeSource) where T : ITimerInfo
        {
            var localTicks = new LocalTicks(timerInfo.FinishTime).SubtractSeconds(timerInfo.BoostSeconds);
            var span = localTicks.Subtract(timeSource.Now);
            var remainingSeconds = span.TotalSeconds < 0L ? 0L : span.TotalSeconds;
            return 1.0 - (remainingSeconds / timerInfo.OverallTime());
        }

        /// <summary>
        /// Measured from the raw FinishTime, so the boost does not shorten it. That is what lets
        /// the progress reach 1.0 at the boosted finish.
        /// </summary>
        public static double OverallTime<T>(this T timerInfo) where T : ITimerInfo => new LocalTicks(timerInfo.FinishTime).Subtract(new LocalTicks(timerInfo.StartTime)).TotalSeconds;

        /// <summary>
        /// With the example above this gives 600 − 120 = 480. It is limited to TimerInfo because
        /// BoostSeconds is read from the concrete type.
        /// </summary>
        public static double OverallTimeExcludingBoostSeconds<T>(this T timerInfo) where T : TimerInfo => new LocalTicks(timerInfo.FinishTime).Subtract(new LocalTicks(timerInfo.StartTime)).Subtract(TimeSpan.FromSeconds(timerInfo.BoostSeconds)).TotalSeconds;

        /// <summary>
        /// Boosts accumulate. Two calls with 60 each leave BoostSeconds 120 higher.
        /// </summary>
        public static void ApplyBoost(this TimerInfo timerInfo, ulong boostSeconds) => timerInfo.BoostSeconds += boostSeconds;
    }
}
