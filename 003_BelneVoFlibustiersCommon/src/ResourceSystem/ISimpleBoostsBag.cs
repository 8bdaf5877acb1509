/*
 * Reads the current ulong value of a single boost kind, with no extra options.
 */
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public interface ISimpleBoostsBag
    {
        ulong GetCurrentValue(BoostKind boostKind);
    }
}
