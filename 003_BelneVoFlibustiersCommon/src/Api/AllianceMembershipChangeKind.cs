/*
 * How an alliance membership changed.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceMembershipChangeKind
    {
        UserJoined = 0,
    }
}
