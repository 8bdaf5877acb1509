/*
 * Extension helpers for the cropped alliance record: display strings built from its tag and name,
 * the localized kingdom name, a check against the player's own alliance, and a conversion into a
 * full AllianceInfo for code that needs that type.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class AllianceInfoCroppedEx
    {
        public static string GetTag(this AllianceInfoCropped info)
        {
            // The tag alone in square brackets, e.g. tag "ABC" gives "[ABC]".
            return string.Format("[{0}]", info.AllianceTag);
        }

        public static string GetNameWithTag(this AllianceInfoCropped info)
        {
            // Reuses GetTag, so tag "ABC" and name "Rovers" give "[ABC] Rovers".
            return string.Format("{0} {1}", info.GetTag(), info.AllianceName);
        }

        public static string GetKingdomName(this AllianceInfoCropped info)
        {
            return info.ActualKingdom.GetKingdomLocalizedName();
        }

        public static bool IsMyAlliance(this AllianceInfoCropped info)
        {
            // The decision belongs to the alliances manager in the game state; this only forwards
            // the record.
            return Game.State.AlliancesManager.IsMyAlliance(info);
        }

        public static AllianceInfo ToAllianceInfo(this AllianceInfoCropped info)
        {
            // Only these six fields are copied; any other AllianceInfo field keeps its default
            // value.
            return new AllianceInfo
            {
                AllianceId = info.AllianceId,
                AllianceName = info.AllianceName,
                AllianceTag = info.AllianceTag,
                AllianceBanner = info.AllianceBanner,
                Language = info.Language,
                ActualKingdom = info.ActualKingdom
            };
        }
    }
}
