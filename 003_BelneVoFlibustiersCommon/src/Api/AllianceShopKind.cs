/*
 * The shops an alliance offers.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceShopKind
    {
        AllianceShop = 0,
        Store = 1,
        Shop = 2,
        Misc = 3,
        Options = 4,
    }
}
