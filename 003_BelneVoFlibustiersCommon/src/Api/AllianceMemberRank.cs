/*
 * A member's rank in an alliance; zero is the undefined rank. The callers name the same five steps
 * under several names (the member list, the market aid list and the hall aid list each name the four
 * ranks of members their own way), so each step is one value and its other names are aliases of it.
 * Higher ranks have higher values: callers compare ranks (a recruiter changes only ranks not above
 * their own, joining is a move above NoAllianceRank, the rank popup offers the ranks below the viewer's).
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceMemberRank
    {
        UndefinedRank = 0,
        NoAllianceRank = 1,
        None = NoAllianceRank,
        NotAMember = NoAllianceRank,
        Minion = NoAllianceRank,
        Newbie = NoAllianceRank,
        BUCCANEER = 2,
        Midshipman = BUCCANEER,
        Member = BUCCANEER,
        CAPTAIN = 3,
        Lieutenant = CAPTAIN,
        Officer = CAPTAIN,
        MERCHANT_BARON = 4,
        Admiral = MERCHANT_BARON,
        CoLeader = MERCHANT_BARON,
        AdminRank = MERCHANT_BARON,
        ALLIANCE_OWNER = 5,
        Superadmin = ALLIANCE_OWNER,
        Leader = ALLIANCE_OWNER,
        Chairman = ALLIANCE_OWNER,
        Chief = ALLIANCE_OWNER,
        ChiefRank = ALLIANCE_OWNER,
    }
}
