using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class AllianceHallInfoCroppedEx
    {
        /// <summary>
        /// The boosts of the hall's kind from the game data; empty when the data has no such kind.
        /// </summary>
        public static List<SimpleBoostValue> GetAllianceHallBoost(this AllianceHallInfoCropped info)
        {
            var descriptor = Game.Data.GetAllianceHallKind(info.HallId);
            return descriptor == null ? new List<SimpleBoostValue>() : descriptor.Boosts;
        }

        public static void ShowInfo(this AllianceHallInfoCropped info)
        {
            Game.UI.GetTab<AllianceHallInfoTab>(WindowId.AllianceHallInfo, 0).Open(info);
        }
    }
}
