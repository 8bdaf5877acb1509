/*
 * Copies a march's route, id, kind and timer into a new MarchVisualData for drawing on the map.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
	public static class MarchInfoEx
	{
		public static MarchVisualData ToVisualData(this MarchInfo marchInfo)
		{
			var marchVisualData = new MarchVisualData
			{
				From          = marchInfo.SourceLocation,
				To            = marchInfo.DestinationLocation,
				MarchId       = marchInfo.MarchId,
				MarchKind     = marchInfo.MarchKind,
				MarchAllianceId = Game.State.AlliancesManager.UserAllianceId,
				TimerInfo = new SharedTimerInfo(marchInfo.TimerInfo.StartTime, marchInfo.TimerInfo.FinishTime, marchInfo.TimerInfo.BoostSeconds)
			
			};

			return marchVisualData;
		}
	}
}
