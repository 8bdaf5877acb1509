/*
 * Reads a boost value, with a flag that forces hero boosts into the result.
 */
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public interface IExtendedBoostsBag
    {
        ulong GetCurrentValue(BoostKind boostKind, bool forceIncludeHeroBoosts);
    }
}
