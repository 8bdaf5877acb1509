/*
 * Names two id kinds, with implicit values 0 and 1.
 */
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.Utils
{
    public enum PrefixBasedIdKind
    {
        SuggestedQuest,
        Booster
    }
}
