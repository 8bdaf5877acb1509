using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class LeagueTypeEx
    {
        /// <summary>
        /// League terms are the enum name alone: "League1".
        /// </summary>
        public static string GetLocalizedName(this LeagueType league)
        {
            return I2.Loc.ScriptLocalization.Get($"{league}");
        }
    }
}
