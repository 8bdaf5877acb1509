/*
 * A member's roles in an alliance; zero is the undefined role, which no member can be given.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceMemberRole
    {
        UndefinedRole = 0,
        AllianceMemberRole_Recruiter = 1,
        AllianceWarrior = 2,
        ChiefRole = 3,
        IsPunished = 4,
        KrakenShark = 5,
        Newbie = 6,
        NoRole = 7,
        Punished = 8,
        PunishedRole = 9,
        Required = 10,
    }
}
