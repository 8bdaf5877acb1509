/*
 * Builds a fresh HeroInfo from a UserStats by copying its hero level, name info and skin info,
 * while InMarch is always set to null.
 */
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.Scripts.Extensions;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions
{
    public static class UserStatsEx
    {
        public static HeroInfo GetHeroInfo(this UserStats _userStats)
        {
            return new HeroInfo()
            {
                InMarch = null,
                Level = _userStats.HeroLevel,
                NameInfo = _userStats.NameInfo,
                SkinInfo = _userStats.SkinInfo
            };
        }
    }
}
