/*
 * Display helpers for a full alliance record: name with tag and localized kingdom name.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class AllianceInfoEx
    {
        public static string GetNameWithTag(this AllianceInfo info)
        {
            // Builds the same "[ABC] Rovers" form as the cropped record's GetNameWithTag, but
            // directly.
            return string.Format("[{0}] {1}", info.AllianceTag, info.AllianceName);
        }

        public static string GetKingdomName(this AllianceInfo info)
        {
            return info.ActualKingdom.GetKingdomLocalizedName();
        }
    }
}
