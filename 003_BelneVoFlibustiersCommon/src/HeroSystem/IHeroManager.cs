/*
 * Exposes a hero's data through one read-only IHeroInfo property.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.HeroSystem
{
    public interface IHeroManager
    {
        IHeroInfo HeroInfo { get; }
    }
}
