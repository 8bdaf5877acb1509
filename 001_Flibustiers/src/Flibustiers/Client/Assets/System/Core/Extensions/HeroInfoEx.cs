/*
 * Turns accumulated hero XP into level terms using the level descriptors in Game.Data. It computes
 * the XP gained inside the current level (total minus that level's TotalXP) and the span to the
 * next level (the next descriptor's XP). Their ratio gives progress, and a separate method finds
 * the level a total reaches. Some queries are offered both on a HeroInfo and on a bare level
 * number.
 */
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
    public static class HeroInfoEx
    {
        public static ulong GetXpToNextLevel(this HeroInfo heroInfo)
        {
            var nextHeroLevelInfo = Game.Data.TryGetHeroDescriptorByLevel(heroInfo.Level + 1);
            // At the top level there is no next descriptor, so ulong.MaxValue stands in and
            // progress works out to nearly zero instead of dividing by zero.
            return (ulong?)nextHeroLevelInfo?.XP ?? ulong.MaxValue;
        }

        public static ulong GetXpOnLevel(this HeroInfo heroInfo, ulong currentXp)
        {
            var currentHeroLevelInfo = Game.Data.GetHeroDescriptorByLevel(heroInfo.Level);
            // currentXp must be at least this level's TotalXP; below it the unsigned subtraction
            // wraps to a huge value.
            return currentXp - (ulong)currentHeroLevelInfo.TotalXP;
        }

        public static float GetXpProgress(this HeroInfo heroInfo, ulong currentXp)
        {
            // Example: TotalXP 1000 at this level, next descriptor XP 500 and currentXp 1250 give
            // 250 / 500 = 0.5.
            return heroInfo.GetXpOnLevel(currentXp) / (float)heroInfo.GetXpToNextLevel();
        }

        public static bool IsMaxLevelReached(this HeroInfo heroInfo)
        {
            return heroInfo.Level >= Game.Data.GetHeroMaxLevel();
        }

        public static int GetLevelByXP(this ulong currentXp)
        {
            // Picks the highest level whose TotalXP is at or below currentXp; First throws when
            // no level qualifies.
            var nextHeroLevelInfo = Game.Data.GetHeroDescriptorsList().OrderByDescending(d => d.Level).First(d => (long)currentXp >= d.TotalXP);
            return nextHeroLevelInfo.Level;
        }

        public static ulong GetXpToNextLevel(this uint level)
        {
            var nextHeroLevelInfo = Game.Data.TryGetHeroDescriptorByLevel(level + 1);
            return (ulong?)nextHeroLevelInfo?.XP ?? ulong.MaxValue;
        }

        public static ulong GetXpOnLevel(this uint level, ulong currentXp)
        {
            var currentHeroLevelInfo = Game.Data.GetHeroDescriptorByLevel(level);
            return currentXp - (ulong)currentHeroLevelInfo.TotalXP;
        }
    }
}
