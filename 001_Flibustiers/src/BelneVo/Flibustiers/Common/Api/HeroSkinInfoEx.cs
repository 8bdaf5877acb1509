/*
 * Reports a hero skin as male when its Skin number is even.
 */
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.Api
{
    public static class HeroSkinInfoEx
    {
        public static bool IsMale(this HeroSkinInfo info)
        {
            return info.Skin % 2 == 0;
        }
    }
}
