/*
 * Where a clash took place, for unit survival rates.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum ClashOccuredAt
    {
        ClashNearPlayerCity = 0,
    }
}
