/*
 * The bonus an alliance hall gives its holders.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceHallBonusKind
    {
        Construction = 1,
        Mining = 2,
        Research = 3,
        Training = 4,
    }
}
