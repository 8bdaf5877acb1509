/*
 * A member's rank in an alliance; zero is the undefined rank.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceMemberRank
    {
        UndefinedRank = 0,
        ALLIANCE_OWNER = 1,
        AdminRank = 2,
        Admiral = 3,
        BUCCANEER = 4,
        CAPTAIN = 5,
        Chairman = 6,
        Chief = 7,
        ChiefRank = 8,
        CoLeader = 9,
        Indulgent = 10,
        Leader = 11,
        Lieutenant = 12,
        MERCHANT_BARON = 13,
        Member = 14,
        Midshipman = 15,
        Minion = 16,
        Newbie = 17,
        NoAllianceRank = 18,
        None = 19,
        NotAMember = 20,
        Officer = 21,
        Superadmin = 22,
    }
}
