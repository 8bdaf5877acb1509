/*
 * Why a city may not move to another kingdom.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CantMigrateReason
    {
        None = 0,
    }
}
