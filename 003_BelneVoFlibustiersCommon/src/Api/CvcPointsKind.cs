/*
 * The categories of clan-wars points.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CvcPointsKind
    {
        None = 0,
        SYSTEM_UNKNOWN = 1,
    }
}
