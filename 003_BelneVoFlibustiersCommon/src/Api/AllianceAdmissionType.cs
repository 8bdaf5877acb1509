/*
 * How players get into an alliance.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceAdmissionType
    {
        Open = 0,
        Closed = 1,
        InvitationOnly = 2,
        OpenEntry = 3,
        WithApproval = 4,
    }
}
