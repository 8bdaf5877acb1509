/*
 * The kinds of bank bundles.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum BankBundleType2
    {
        Daily = 0,
        DailyCrystals = 1,
        Special = 2,
        Start = 3,
    }
}
