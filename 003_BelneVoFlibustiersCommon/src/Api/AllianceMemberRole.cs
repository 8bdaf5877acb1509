/*
 * A member's roles in an alliance; zero is the undefined role, which no member can be given.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceMemberRole
    {
        // Callers read roles as stored numbers too: 4 is the punished role, 1 and 6 may manage the
        // alliance store.
        UndefinedRole = 0,
        AllianceWarrior = 1,
        AllianceMemberRole_Recruiter = 2,
        ChiefRole = 3,
        PunishedRole = 4,
        KrakenShark = 5,
        Newbie = 6,
        NoRole = 7,
        Required = 8,
    }
}
