/*
 * Computes a march's 0..1 progress, per-second speed and remaining time from its timer and
 * speed-up boosts. Set must be called first, because it stores the time source and folds every
 * boost into a single anchor: the progress reached at the last boost and the time left after it.
 * Progress then interpolates linearly from that anchor to completion, comparing timer values with
 * DateTime ticks from the time source.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace Map.Providers
{
    public class MarchProgressProvider : IMarchProgressProvider
    {
        private TimeSource _timeSource;

        private double _lastBoostProgress;
        private double _remainTimeAfterBoost;
        private long _lastBoostTime;
        private double _speed;
        private long _finishTime;

        public void Set(MarchVisualData data, TimeSource timeSource)
        {
            _timeSource = timeSource;

            _finishTime = data.TimerInfo.FinishTime;

            // Boosts are folded first, and the finish time is then recomputed from the last boost
            // moment plus the shortened remaining time.
            CalcBoosts(data.TimerInfo, data.AppliedBoosts);
            _finishTime = _lastBoostTime + (long)Math.Round(_remainTimeAfterBoost);
            var ratio = GetProgress(timeSource.Now.Ticks);
            // Speed is the progress gained over one second from now, clamped to 0..1.
            var ratioAfterDelay = GetProgress(timeSource.Now.AddSeconds(1).Ticks);
            var diff = ratioAfterDelay - ratio;
            _speed = Clamp01(diff);
        }

        public double Progress
        {
            get
            {
                var ratio = GetProgress(_timeSource.Now.Ticks);
                return Clamp01(ratio);
            }
        }

        public double Speed
        {
            get { return _speed; }
        }

        public double RemainingTime
        {
            // Converts the remaining ticks to milliseconds and floors them at zero once the finish
            // time has passed.
            get { return TimeSpan.FromTicks(Math.Max(0, _finishTime - _timeSource.Now.Ticks)).TotalMilliseconds; }
        }

        private double Clamp01(double ratio)
        {
            if (ratio < 0)
                return 0;
            if (ratio > 1)
                return 1;
            return ratio;
        }

        private double GetProgress(long currentTime)
        {
            // Linear from the anchor. Times before the anchor give values below the anchor
            // progress, and past the finish give above 1, which callers clamp.
            return _lastBoostProgress +
                   (1 - _lastBoostProgress) * ((currentTime - _lastBoostTime) / _remainTimeAfterBoost);
        }

        private void CalcBoosts(ITimerInfo timer, List<MarchBoostRecord> boosters)
        {
            _lastBoostProgress = 0;
            _remainTimeAfterBoost = timer.FinishTime - timer.StartTime;
            _lastBoostTime = timer.StartTime;

            // Boosts are applied in list order. Example: timer 0..100 with a 50% boost at 40 gives
            // progress 0.4 at the boost, remaining 60 cut to 30, and a finish at 70.
            foreach (var boost in boosters)
            {
                // Boosts recorded before the timer started are ignored.
                if (boost.OccuredAt < timer.StartTime)
                    continue;

                _lastBoostProgress = GetProgress(boost.OccuredAt);
                _remainTimeAfterBoost -= boost.OccuredAt - _lastBoostTime;
                _lastBoostTime = boost.OccuredAt;

                _remainTimeAfterBoost -= _remainTimeAfterBoost * boost.SpeedUpPercent / 100.0;
            }
        }
    }
}
