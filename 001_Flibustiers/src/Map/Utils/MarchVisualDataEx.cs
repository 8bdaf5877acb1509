/*
 * Computes how far a march has progressed, from 0 to 1, by bending the linear timer at each speed
 * boost. The static fields carry the state of the current segment from the public GetProgress to
 * its private overload.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Map.Utils
{
	public static class MarchVisualDataEx
	{
		private static double _lastBoostProgress;
		private static double _remainTimeAfterBoost;
		private static long _lastBoostTime;
		
		public static double GetProgress(this MarchVisualData data, long currentTime)
		{
			var timerInfo = data.TimerInfo;
			var appliedBoosts = data.AppliedBoosts;

			_lastBoostProgress = 0;
			_remainTimeAfterBoost = timerInfo.FinishTime - timerInfo.StartTime;
			_lastBoostTime = timerInfo.StartTime;

			foreach (var boost in appliedBoosts)
			{
				if (boost.OccuredAt < timerInfo.StartTime)
				{
					continue;
				}
				// Progress at the boost is read from the previous segment before the remaining
				// time shrinks. With start 0 and finish 100, a 50% boost at 50 gives progress 0.5
				// and a remaining time of 25, so time 60 reads 0.5 + 0.5 × 10/25 = 0.7.
				_lastBoostProgress = GetProgress(boost.OccuredAt);
				_remainTimeAfterBoost -= boost.OccuredAt - _lastBoostTime;
				_lastBoostTime = boost.OccuredAt;
				_remainTimeAfterBoost -= _remainTimeAfterBoost * boost.SpeedUpPercent / 100d;
			}

			var progress = GetProgress(currentTime);

			return Clamp01(progress);
		}
		
		private static double Clamp01(double ratio)
		{
			if (ratio < 0)
			{
				return 0;
			}
			if (ratio > 1)
			{
				return 1;
			}
			return ratio;
		}

		private static double GetProgress(long currentTime)
		{
			return _lastBoostProgress + (1 - _lastBoostProgress) * ((currentTime - _lastBoostTime) / _remainTimeAfterBoost);
		}
	}
}
